using BrateLix.Scene.State;

namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 怪物攻击状态（攻击的表现由角色与技能处理）
    /// </summary>
    public class MonsterAttackState : BaseCharacterState
    {
    }
}
