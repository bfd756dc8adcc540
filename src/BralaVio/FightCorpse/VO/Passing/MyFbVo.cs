/*
 * Plain runtime holder, not a protobuf contract, for city and map ids.
 */
namespace BralaVio.FightCorpse.VO.Passing {

    /// <summary>
    /// 玩家最远的通关关卡
    /// </summary>
    public class MyFbVo {
        public int cityid;
        public int mapid;
    }
}
