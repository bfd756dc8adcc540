/*
 * Holds one drop entry: a code, drop id and item text.
 */
namespace BrateLix.Scene.VO {

    public class TDropVO {
        public string code;
        public int drop_id;
        public string itemStr;
    }
}
