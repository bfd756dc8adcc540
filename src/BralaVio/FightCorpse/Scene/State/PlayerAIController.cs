/*
 * Steers an automatic player each tick. It picks the nearest living monster in range; failing
 * that, it walks toward the nearest drop; when neither exists and the scene allows it, it heads
 * for the next area. The fields dis and distance are scratch values shared by both searches, and
 * each search resets them when it starts.
 */
using BrateLix.Scene.Characters;
using BrateLix.Scene.SceneData;
using BrateLix.Scene.State;
using UnityEngine;
using BralaVio.FightCorpse.Common;

using BrateLix.Scene;

namespace BralaVio.FightCorpse.Scene.State
{
    public class PlayerAIController : BaseAIController
    {
        GameObject curPickUpDropObj;
        Vector3 nextAreaPos = Vector3.zero;
        float dis = float.PositiveInfinity;
        float distance = float.PositiveInfinity;

        public override void DoAI()
        {
            base.DoAI();

            FindTarget();
            if (curTarget == null)
            {
                PickUpDrop();
            }

            if (curPickUpDropObj == null && curTarget == null && SceneManager.Instance.CurrentSence.CanNextArea)
            {
                // Vector3.zero means no cached position, so the next-area point is fetched once
                // and reused; if the scene returns zero, no move is issued and it is asked for
                // again next tick.
                if (nextAreaPos == Vector3.zero)
                {
                    nextAreaPos = SceneManager.Instance.CurrentSence.GetNextAreaPos();
                }

                if (nextAreaPos != Vector3.zero)
                {
                    owner.DoMove(nextAreaPos);
                }
            }
            else
            {
                // Clearing the cache whenever a monster or drop takes over makes the next-area
                // point be fetched fresh once the player is idle again.
                nextAreaPos = Vector3.zero;
            }
        }

        public override void FindTarget()
        {
            dis = float.PositiveInfinity;
            distance = float.PositiveInfinity;
            curTarget = null;

            foreach(Character target in BaseAIController.monsterList)
            {
                if (target != null && target.transform != null && !target.IsDeath)
                {
                    distance = Vector3.Distance(target.transform.position, transform.position);
                    // A monster counts only between miniAttackDistance and traceDistance; with 2
                    // and 10, monsters at 1, 5 and 8 give the one at 5.
                    if (traceDistance >= distance && miniAttackDistance <= distance)
                    {
                        if (distance < dis)
                        {
                            dis = distance;
                            curTarget = target;
                            isActive = true;
                        }
                    }
                }
            }
        }

        void PickUpDrop()
        {
            dis = float.PositiveInfinity;
            distance = float.PositiveInfinity;
            curPickUpDropObj = null;

            foreach (GameObject target in DropManager.Instance.DropObjs.Values)
            {
                if (target != null && target.transform != null)
                {
                    distance = Vector3.Distance(target.transform.position, transform.position);
                    if (traceDistance >= distance)
                    {
                        if (distance < dis)
                        {
                            dis = distance;
                            curPickUpDropObj = target;
                        }
                    }
                }
            }

            if (curPickUpDropObj != null)
            {
                owner.DoMove(curPickUpDropObj.transform.position);
            }
        }
    }
}
