namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 参战好友的 AI：攻击怪物，没有怪物时跟随主角
    /// </summary>
    public class FriendAIController : BaseAIController
    {
    }
}
