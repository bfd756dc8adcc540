/*
 * The empty LockCharacter override leaves the hit effects but skips locking.
 */
namespace BralaVio.FightCorpse.Scene.Skill
{
    /// <summary>
    /// 场景道具（油桶、箱子）的受击：只播受击表现，不锁角色
    /// </summary>
    public class PropsHit : BaseHit
    {
        protected override void LockCharacter()
        {
        }
    }
}
