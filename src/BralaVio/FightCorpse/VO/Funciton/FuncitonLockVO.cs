/*
 * Protobuf rows for a feature's unlock level and for one tutorial step's text, avatar, pointer,
 * highlight and click handling. isOpen and status carry no ProtoMember, so they are runtime state
 * only.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Funciton {

    /// <summary>
    /// 功能开放条件（openfunction.txt）
    /// </summary>
    [ProtoContract]
    public class FuncitonLockVO {
        [ProtoMember(1)]
        public int level;//开放等级
        public bool isOpen;
    }

    /// <summary>
    /// 新手引导的一步（newstep.txt）
    /// </summary>
    [ProtoContract]
    public class NewStepVO {
        [ProtoMember(1)]
        public string key = string.Empty;
        [ProtoMember(2)]
        public string message = string.Empty;//引导文字
        [ProtoMember(3)]
        public int avatarpos;//头像位置 1 左下
        [ProtoMember(4)]
        public int handside;//手指方向，-1 不显示
        [ProtoMember(5)]
        public string keyObject = string.Empty;//引导点击的物体
        /// <summary>
        /// Same "x,y,z" form that VectorUtils.String2Vet3 turns into a Vector3.
        /// </summary>
        [ProtoMember(6)]
        public string goPosition = string.Empty;//x,y,z
        [ProtoMember(7)]
        public string arrowPosition = string.Empty;//x,y,z
        [ProtoMember(8)]
        public float arrowRotation;
        [ProtoMember(9)]
        public string clickszie = string.Empty;//点击区域 x,y,z
        [ProtoMember(10)]
        public int mask;//1 显示遮罩
        [ProtoMember(11)]
        public int clickfunction;//点击后的处理，-1 无
        [ProtoMember(12)]
        public int updatestep;//完成后上报的步骤，0 不报
        public int status;//1 已显示
    }
}
