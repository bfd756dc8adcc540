using BrateLix.Scene.State;

namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 怪物受击状态（受击的表现由角色与技能处理）
    /// </summary>
    public class MonsterHurtState : BaseCharacterState
    {
    }
}
