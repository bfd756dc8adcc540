/*
 * Turns character state into Animator parameters: an integer "move" taken from MOVE_TYPE, and the
 * booleans "attacking" and "die". Initialize must run first, because it finds the Animator among
 * the owner's children. Each parameter setter and SetController does nothing when no Animator was
 * found, so characters without one still work. OnDie calls StopMove and StopAttack before raising
 * "die". Subclasses can override the virtual members.
 */
using UnityEngine;
using BrateLix.Scene.Characters;

namespace BrateLix.Scene.Animations
{
    /// <summary>
    /// 角色动画控制基类：把移动、攻击、死亡换成 Animator 参数
    /// </summary>
    public class BaseAnimationCtrl
    {
        public bool moving;
        protected Character _owner;
        protected Animator _animator;
        private bool _attacking;

        public virtual void Initialize(Character owner)
        {
            _owner = owner;
            _animator = owner.GetComponentInChildren<Animator>();
        }

        public virtual bool Attacking
        {
            get { return _attacking; }
            set
            {
                // The field is stored even when there is no Animator, so game logic still reads
                // Attacking back correctly.
                _attacking = value;
                SetBool("attacking", value);
            }
        }

        public void Move(MOVE_TYPE type)
        {
            Move(type, 1f);
        }

        /// <summary>
        /// 移动动作，speed 为动作播放速度
        /// </summary>
        public virtual void Move(MOVE_TYPE type, float speed)
        {
            // The base version writes only the move type; the speed argument is left for overrides
            // to use.
            moving = true;
            SetInteger("move", (int)type);
        }

        public virtual void StopMove()
        {
            moving = false;
            SetInteger("move", (int)MOVE_TYPE.STOP);
        }

        public virtual void StopAttack()
        {
            Attacking = false;
        }

        public virtual void OnDie()
        {
            StopMove();
            StopAttack();
            // Stopping movement and attack first resets "move" to STOP and "attacking" to false,
            // so the Animator is left with only the die flag raised.
            SetBool("die", true);
        }

        /// <summary>
        /// 换动画控制器（换武器时）
        /// </summary>
        public void SetController(string name)
        {
            if (_animator != null)
            {
                // name is a full Resources path here, whereas
                // ResourcesManager.InstantiateAnimatorController adds the "Animator/" prefix
                // itself. A failed load assigns null, which clears the controller.
                _animator.runtimeAnimatorController = UnityEngine.Resources.Load<RuntimeAnimatorController>(name);
            }
        }

        public void SetInteger(string name, int value)
        {
            if (_animator != null)
            {
                _animator.SetInteger(name, value);
            }
        }

        public void SetBool(string name, bool value)
        {
            if (_animator != null)
            {
                _animator.SetBool(name, value);
            }
        }
    }
}
