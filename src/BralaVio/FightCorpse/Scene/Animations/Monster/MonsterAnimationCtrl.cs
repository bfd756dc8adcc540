/*
 * Scales a monster's animation speed to the value passed with each move and sets it back to 1 when
 * movement stops.
 */
using BrateLix.Scene.Animations;

namespace BralaVio.FightCorpse.Scene.Animations.Monster
{
    /// <summary>
    /// 怪物动画：跑动动作按移动速度与粘滞系数之比加快或放慢
    /// </summary>
    public class MonsterAnimationCtrl : BaseAnimationCtrl
    {
        public override void Move(MOVE_TYPE type, float speed)
        {
            base.Move(type, speed);
            // Zero, negative and infinite speeds leave the animator speed as it was.
            if (_animator != null && speed > 0f && !float.IsInfinity(speed))
            {
                _animator.speed = speed;
            }
        }

        public override void StopMove()
        {
            base.StopMove();
            if (_animator != null)
            {
                _animator.speed = 1f;
            }
        }
    }
}
