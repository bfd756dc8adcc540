/*
 * Moves a bullet straight ahead each physics step until it hits a living character or has flown
 * its range from the start point. Trigger hits call the virtual OnHit, which subclasses override,
 * and ResetStart lets them move the point the range is counted from.
 */
using UnityEngine;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Fight;
using BralaVio.FightCorpse.Scene.Flight;

namespace BralaVio.FightCorpse.Scene.Action
{
    /// <summary>
    /// 普通子弹：直线飞行，打中第一个角色或飞出射程后消失
    /// </summary>
    public class SimpleBullet : BaseActItem
    {
        private Vector3 startPos;

        protected override void OnStart()
        {
            startPos = transform.position;
            // Unity only raises trigger events when one of the colliders has a rigidbody; making
            // it kinematic and gravity-free keeps physics from moving the bullet.
            if (rigidbody == null)
            {
                gameObject.AddComponent<Rigidbody>();
            }
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
            if (range <= 0f)
            {
                // Defaults apply when no positive value was set: range 10 and speed 45, so a
                // default bullet vanishes after about 0.22 seconds.
                range = 10f;
            }
            if (speed <= 0f)
            {
                speed = 45f;
            }
            base.OnStart();
        }

        private void FixedUpdate()
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so speed is in units per
            // second.
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            if (Vector3.Distance(startPos, transform.position) >= range)
            {
                Dispose();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Ignores colliders once a hit has been taken, as well as the owner's side, other
            // bullets and dead objects.
            if (isEnter || other.tag == ownerTag || other.tag == "Bullet" || other.tag == "Death")
            {
                return;
            }
            Character character = GetTargetCharacter(other.gameObject);
            if (character == null || character.IsDeath)
            {
                return;
            }
            OnHit(character);
        }

        /// <summary>
        /// 打中角色
        /// </summary>
        protected virtual void OnHit(Character character)
        {
            // Set before the damage so any further triggers in the same step are ignored.
            isEnter = true;
            HitedVo hit = FightCalculate.GetFlightResult(attacker, character.DataVo, _skillVO);
            character.OnBeHiter(_skillVO, hit);
            Dispose();
        }

        /// <summary>
        /// 从当前位置重新计算射程
        /// </summary>
        protected void ResetStart()
        {
            startPos = transform.position;
        }
    }
}
