namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 友方 NPC 的 AI：攻击怪物，没有怪物时跟随主角
    /// </summary>
    public class NPCAIController : BaseAIController
    {
    }
}
