/*
 * Moves the owner each physics step by setting rigidbody velocity. The joystick direction comes
 * first; otherwise the character heads for movementTarget. While an attack angle is set, the
 * character faces it unless attackRote is on; otherwise it faces its movement. The run animation
 * starts once per move, and Halt zeroes velocity and reports the stop once. stopRun skips the
 * whole step.
 */
using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.Animations;
using BrateLix.Scene.State;

namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 角色移动状态：按摇杆方向或移动目标点走动，开火时转向攻击角度
    /// </summary>
    public class CharacterMoveState : BaseCharacterState
    {
        public bool isMoving;
        /// <summary>自动战斗时由寻路接管移动</summary>
        public bool stopRun;
        /// <summary>锁定目标时不按摇杆角度转向</summary>
        public bool attackRote;
        /// <summary>没有摇杆输入时走向的点，零向量为无</summary>
        public Vector3 movementTarget;

        private float _speed;
        private Vector3 _direction;
        /// <summary>
        /// Starts stopped, so the character faces its movement until an angle arrives.
        /// </summary>
        private float _attackAngle = TileUtil.STOP_ATTACK;

        public void SetSpeed(float speed)
        {
            _speed = speed;
        }

        public void DoMoveByJoy(Vector3 dir)
        {
            _direction = dir;
        }

        /// <summary>
        /// 开火角度（度），TileUtil.STOP_ATTACK 为停火
        /// </summary>
        public void AttackRoteTo(float rote)
        {
            _attackAngle = rote;
        }

        public void LookTo(Vector3 point)
        {
            Vector3 dir = point - transform.position;
            dir.y = 0f;
            // A zero direction is skipped, since LookRotation cannot build a rotation from it.
            if (dir != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(dir);
            }
        }

        public override void Lock()
        {
            base.Lock();
            _direction = Vector3.zero;
            Halt();
        }

        private void FixedUpdate()
        {
            if (owner == null || stopRun)
            {
                return;
            }
            // The angle is truncated to int before the comparison.
            bool attacking = (int)_attackAngle != TileUtil.STOP_ATTACK;
            if (attacking && !attackRote)
            {
                transform.rotation = Quaternion.Euler(0f, _attackAngle, 0f);
            }
            Vector3 dir = _direction;
            // Example: a target 0.05 units away counts as reached. It is cleared and the character
            // halts.
            if (dir == Vector3.zero && movementTarget != Vector3.zero)
            {
                dir = movementTarget - transform.position;
                dir.y = 0f;
                if (dir.magnitude < 0.1f)
                {
                    movementTarget = Vector3.zero;
                    dir = Vector3.zero;
                }
            }
            dir.y = 0f;
            if (dir == Vector3.zero)
            {
                Halt();
                return;
            }
            // Normalizing makes speed equal to _speed whatever the joystick magnitude. _speed is 0
            // until SetSpeed is called.
            dir.Normalize();
            owner.rigidbody.velocity = dir * _speed;
            if (!attacking)
            {
                transform.rotation = Quaternion.LookRotation(dir);
            }
            // isMoving makes the run animation start once per move, not every step.
            if (!isMoving)
            {
                isMoving = true;
                if (owner.AnimationCtrl != null)
                {
                    owner.AnimationCtrl.Move(MOVE_TYPE.RUN);
                }
            }
        }

        /// <summary>
        /// 停下
        /// </summary>
        private void Halt()
        {
            // Without the guard, OnStopMove would fire on every idle step.
            if (!isMoving)
            {
                return;
            }
            isMoving = false;
            if (owner != null)
            {
                if (owner.rigidbody != null)
                {
                    owner.rigidbody.velocity = Vector3.zero;
                }
                owner.OnStopMove();
            }
        }
    }
}
