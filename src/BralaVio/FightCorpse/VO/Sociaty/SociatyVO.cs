using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Sociaty {

    /// <summary>
    /// 公会建筑（sociaty.txt）
    /// </summary>
    [ProtoContract]
    public class SociatySuperviseVO {
    }

    /// <summary>
    /// 公会成员
    /// </summary>
    public class MemberVO {
    }
}
