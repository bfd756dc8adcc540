/*
 * A bullet that, after each hit, turns toward the nearest living enemy in range that it has not
 * yet hit and flies on, with its range counted again from the hit point. hitList records every
 * character hit, so no one takes damage twice and FindNext skips them.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene.Flight;

namespace BralaVio.FightCorpse.Scene.Action
{
    /// <summary>
    /// 弹跳子弹：打中后弹向射程内最近的另一个敌人，最多弹 number 次
    /// </summary>
    public class JumpBullet : SimpleBullet
    {
        private List<Character> hitList = new List<Character>();

        protected override void OnHit(Character character)
        {
            if (hitList.Contains(character))
            {
                return;
            }
            hitList.Add(character);
            character.OnBeHiter(_skillVO, FightCalculate.GetFlightResult(attacker, character.DataVo, _skillVO));
            // The count includes the hit just made, so with number 2 the bullet hits up to three
            // enemies: it searches after hits 1 and 2 but not after hit 3.
            Character next = hitList.Count <= number ? FindNext(character.transform.position) : null;
            if (next == null)
            {
                Dispose();
                return;
            }
            Vector3 pos = next.transform.position;
            // Aiming at the target's position at the bullet's own height keeps the flight level.
            pos.y = transform.position.y;
            transform.LookAt(pos);
            // Restarts the range check from here, so each leg can fly the full range.
            ResetStart();
        }

        private Character FindNext(Vector3 from)
        {
            Character next = null;
            float min = float.PositiveInfinity;
            // Searches a sphere around the last hit, using the bullet's range as the radius and
            // its layer mask.
            foreach (Collider col in Physics.OverlapSphere(from, range, layerMask.value))
            {
                Character target = GetTargetCharacter(col.gameObject);
                if (target == null || target.IsDeath || hitList.Contains(target))
                {
                    continue;
                }
                float distance = Vector3.Distance(from, target.transform.position);
                if (distance < min)
                {
                    min = distance;
                    next = target;
                }
            }
            return next;
        }
    }
}
