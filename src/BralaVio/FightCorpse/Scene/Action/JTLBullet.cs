/*
 * A bullet flies straight as a kinematic trigger body. It is destroyed once it has travelled range
 * units, or when it touches anything that is not its owner, another bullet or a Death object. It
 * damages the object it touches only if that object has a Character.
 */
using BrateLix.Scene.VO.Fight;
using UnityEngine;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene.Flight;

namespace BralaVio.FightCorpse.Scene.Action
{
    /// <summary>
    /// 集体炸弹类
    /// </summary>
    public class JTLBullet : BaseActItem
    {
        protected Character character;
        private Vector3 startPos;
        private bool isTouch;

        protected override void OnStart()
        {
            // Start point for the range check; the rigidbody setup lets Unity send trigger events
            // to this object.
            startPos = transform.position;
            if (rigidbody == null)
            {
                gameObject.AddComponent<Rigidbody>();
            }
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
            base.OnStart();
        }
        void FixedUpdate()
        {

            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            // Destroyed without a hit once its straight-line distance from startPos reaches range.
            if (Vector3.Distance(startPos, transform.position) >= range)
            {
                Dispose();
            }
        }

        protected virtual void OnTriggerEnter(Collider other)
        {
            isTouch = true;
            OnTrigger(other);
        }

        protected virtual void OnTriggerExit(Collider other)
        {
            // Exits deal a hit only before the first enter, for example when the bullet is spawned
            // inside a collider.
            if (isTouch)
            {
                return;
            }
            OnTrigger(other);
        }

        protected virtual void OnTrigger(Collider other)
        {
            if (other.tag != ownerTag && other.tag != "Bullet" && other.tag != "Death")
            {
                 character = GetTargetCharacter(other.gameObject);
                if (character != null)
                {
                    HitedVo hit = FightCalculate.GetFlightResult(attacker, character.DataVo, _skillVO);
                    character.OnBeHiter(_skillVO, hit);
                }
                // Destroyed on the first qualifying contact, whether or not a Character was hit.
                Dispose();
            }
        }
        protected override void Dispose()
        {
            base.Dispose();
        }
    }
}
