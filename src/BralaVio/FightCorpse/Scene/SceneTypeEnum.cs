namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// 场景类型（GameScene 的 SceneType）
    /// </summary>
    public class SceneTypeEnum
    {
        public const int CHALLENGE_SCENCE = 3;
    }
}
