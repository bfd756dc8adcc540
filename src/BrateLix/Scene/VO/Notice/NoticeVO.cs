/*
 * Holds one notice record: id, type, content text and goods info.
 */
namespace BrateLix.Scene.VO.Notice {

    public class NoticeVO {

        public int id;
        public int type;
        public string content;// 标题
        public string goodsinfo;

    }
}
