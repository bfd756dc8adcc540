using BrateLix.Scene.State;

namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 怪物死亡状态（死亡的表现由角色与技能处理）
    /// </summary>
    public class MonsterDieState : BaseCharacterState
    {
    }
}
