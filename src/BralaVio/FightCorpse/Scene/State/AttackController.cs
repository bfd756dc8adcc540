/*
 * Runs each physics step for a player character that is not in auto flight. It finds the attack
 * thumb from the first Joystick in the scene. While the thumb is pressed and ATTACK_MAIN is not
 * locked, it sends a fire angle every step. Otherwise it stops firing; _firing ensures STOP_ATTACK
 * goes out only once per stop.
 */
using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.State;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.Characters.Player;

namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 攻击控制：按住攻击摇杆时让主角朝瞄准方向开火，松开停火
    /// </summary>
    public class AttackController : BaseCharacterState
    {
        private AttackType _attackType;
        private InputType _lockInput;
        private JoystickThumb _attackThumb;
        private bool _firing;

        public AttackType AttackType
        {
            get { return _attackType; }
            set { _attackType = value; }
        }

        public void LockInput(InputType type)
        {
            // Locks are bit flags: after LockInput(A | B) and UnLockInput(A), B stays locked.
            _lockInput |= type;
            if ((type & InputType.ATTACK_MAIN) != 0)
            {
                StopFire();
            }
        }

        public void UnLockInput(InputType type)
        {
            _lockInput &= ~type;
        }

        /// <summary>
        /// 角色死亡，放开摇杆
        /// </summary>
        public void Unload()
        {
            StopFire();
            _attackThumb = null;
        }

        private void FixedUpdate()
        {
            PlayerCharacter player = owner as PlayerCharacter;
            if (player == null || player.isAutoFlight)
            {
                return;
            }
            // Looked up lazily, and retried every step until a Joystick exists. Unload clears it
            // so the next step looks it up again.
            if (_attackThumb == null)
            {
                Joystick joystick = GameObject.FindObjectOfType<Joystick>();
                if (joystick == null)
                {
                    return;
                }
                _attackThumb = joystick.joystickAttack;
            }
            if (_attackThumb != null && _attackThumb.mPressed && (_lockInput & InputType.ATTACK_MAIN) == 0)
            {
                _firing = true;
                player.SendFireStatus(GetAngle(player));
            }
            else
            {
                StopFire();
            }
        }

        /// <summary>
        /// 开火角度：半自动先转向最近的怪物，否则按摇杆方向
        /// </summary>
        private float GetAngle(PlayerCharacter player)
        {
            Vector3 dir = TileUtil.TranWorldVector(_attackThumb.position);
            // HalfAuto discards the joystick direction: RunFindTarget runs, then the player's
            // current forward is used.
            if (_attackType == AttackType.HalfAuto)
            {
                DelegateWeapon.Instance.RunFindTarget();
                dir = player.transform.forward;
            }
            if (dir == Vector3.zero)
            {
                dir = player.transform.forward;
            }
            // Yaw in degrees: a direction of (1,0,0) gives 90.
            return Quaternion.LookRotation(dir).eulerAngles.y;
        }

        private void StopFire()
        {
            // STOP_ATTACK is sent only on the change from firing to stopped, not on every step.
            if (!_firing)
            {
                return;
            }
            _firing = false;
            PlayerCharacter player = owner as PlayerCharacter;
            if (player != null)
            {
                player.SendFireStatus(TileUtil.STOP_ATTACK);
            }
        }
    }
}
