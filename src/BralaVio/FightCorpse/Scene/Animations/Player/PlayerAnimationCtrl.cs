/*
 * Turns the player's upper-body animation layer fully on while attacking and off otherwise.
 */
using BrateLix.Scene.Animations;

namespace BralaVio.FightCorpse.Scene.Animations.Player
{
    /// <summary>
    /// 玩家动画：开火时打开上半身动画层，可边跑边打
    /// </summary>
    public class PlayerAnimationCtrl : BaseAnimationCtrl
    {
        private const int UPPER_LAYER = 1;

        public override bool Attacking
        {
            get { return base.Attacking; }
            set
            {
                base.Attacking = value;
                // Controllers with only a base layer are left alone, because layer index 1 would
                // not exist.
                if (_animator != null && _animator.layerCount > UPPER_LAYER)
                {
                    _animator.SetLayerWeight(UPPER_LAYER, value ? 1f : 0f);
                }
            }
        }
    }
}
