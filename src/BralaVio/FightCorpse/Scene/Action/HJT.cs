/*
 * A projectile flies straight until it touches something or has travelled range units, then bursts
 * and damages everything within a sphere around it. OnStart makes the object a kinematic trigger
 * body and FixedUpdate moves it. OnTriggerEnter spawns the burst effect and calls Hit, which
 * applies the skill to each character inside the skill's area.
 */
using UnityEngine;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Scene.Flight;
using BrateLix.Scene.VO.Fight;

namespace BralaVio.FightCorpse.Scene.Action
{
    /// <summary>
    /// 环绕体类
    /// </summary>
    public class HJT : BaseActItem
    {
        private Character character;
        private Vector3 startPos;
        private GameObject HJTbz;
        protected override void OnStart()
        {
            // Start point for the range check in FixedUpdate.
            startPos = transform.position;
            // Unity sends trigger messages only when one of the colliders has a rigidbody. Making
            // it kinematic with no gravity keeps the physics engine from moving it.
            if (rigidbody == null)
            {
                gameObject.AddComponent<Rigidbody>();
            }
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
            base.OnStart();
        }
        private void FixedUpdate()
        {

            // Inside FixedUpdate, Time.deltaTime is the fixed step, so the object covers speed
            // units per second. Once its straight-line distance from startPos reaches range, it is
            // destroyed without a burst.
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            if (Vector3.Distance(startPos, transform.position) >= range)
            {
                Dispose();
            }
        }
        private void OnTriggerEnter(Collider other)
        {
            // Contacts with the owner tag, Player or another Bullet are ignored.
            if (other.tag != ownerTag && other.tag != "Player" && other.tag != "Bullet")
            {
                // Destroy is deferred to the end of the frame, so the position read below and the
                // sphere in Hit still use this object's transform.
                Dispose();
                Vector3 genPos = transform.position;
                // The burst effect is placed at ground height, facing the direction of travel.
                genPos.y = 0;
                if (effectName != "0")
                {

                    HJTbz = EffectManager.Instance.ShowEffect(genPos, effectName, transform.forward);
                    if (soundId != 0)
                    {
                        AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(soundId), HJTbz);
                    }
                }

                Hit();
            }
        }
        private void Hit()
        {
            Shake();
            Collider[] arr = Physics.OverlapSphere(transform.position,_skillVO.attarea, (int)layerMask);
            // Reset for each burst so only the first PLAYER character in the sphere is struck.
            isPlayer = false;
            foreach (Collider col in arr)
            {
                character = GetTargetCharacter(col.gameObject);
                if (character != null)
                {
                    if (character.CharacterType == CharacterType.PLAYER)
                    {
                        if (isPlayer)
                        {
                            continue;
                        }
                        isPlayer = true;
                    }
                    if (islook == 1)
                    {
                        character.LookTo(transform.position);
                    }
                    HitedVo hit = FightCalculate.GetFlightResult(attacker, character.DataVo, _skillVO);
                    character.OnBeHiter(_skillVO, hit);
                }
            }
        }

    }
}
