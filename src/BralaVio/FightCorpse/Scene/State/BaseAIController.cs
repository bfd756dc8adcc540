/*
 * AI base shared by all sides. The static monsterList, playerList and isStop are common to every
 * instance. Each physics step, a living, fully spawned owner picks the nearest valid enemy. It
 * chases until within attackDistance, then halts, turns and attacks on cooldown. Without an enemy
 * it follows followTarget when farther than 3 units, otherwise halts.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.Characters;
using BrateLix.Scene.State;

namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// AI 控制基类：找最近的敌人，追到攻击距离内对准后按攻击间隔攻击，没有敌人时跟随
    /// </summary>
    public class BaseAIController : BaseCharacterState
    {
        /// <summary>怪物一方（玩家一方的攻击对象）</summary>
        public static List<Character> monsterList = new List<Character>();
        /// <summary>玩家一方（主角、好友、友方 NPC、炮台）</summary>
        public static List<Character> playerList = new List<Character>();
        /// <summary>暂停全部 AI</summary>
        public static bool isStop;

        /// <summary>
        /// Following starts only beyond 3 units, so a follower comes to rest near that distance.
        /// </summary>
        private const float FOLLOW_DISTANCE = 3f;

        public bool canMove = true;
        /// <summary>怪物 AI 攻击玩家一方，否则攻击怪物一方</summary>
        public bool isMonster = true;
        /// <summary>被激活（受击）后不受追踪距离限制</summary>
        public bool isActive;
        public float moveSpeed;
        /// <summary>
        /// Ignored while isActive is true.
        /// </summary>
        public float traceDistance = 1000f;
        public float attackDistance = 2f;
        public float miniAttackDistance;
        /// <summary>
        /// Seconds between attacks: with 1, an attack at time 5 allows the next one at time 6 or
        /// later.
        /// </summary>
        public float attackSpeed = 1f;
        public int EnmenyLayer;
        public string EnmenyTag;
        /// <summary>没有敌人时跟随的角色</summary>
        public Character followTarget;

        protected Character curTarget;
        private float _nextAttackTime;
        private bool _moving;

        private void FixedUpdate()
        {
            // isStop is static and pauses every AI at once.
            if (isStop || owner == null || owner.IsDeath || owner.IsBirth)
            {
                return;
            }
            DoAI();
        }

        public virtual void DoAI()
        {
            FindTarget();
            if (curTarget != null)
            {
                Attack(curTarget);
            }
            else if (followTarget != null && !followTarget.IsDeath
                     && Vector3.Distance(followTarget.transform.position, transform.position) > FOLLOW_DISTANCE)
            {
                MoveTo(followTarget.transform.position);
            }
            else
            {
                Halt();
            }
        }

        /// <summary>
        /// 找追踪距离内最近的敌人（登记在玩家一方的怪物如炮台，攻击怪物一方）
        /// </summary>
        public virtual void FindTarget()
        {
            // A monster AI registered in playerList (such as a turret) targets monsterList, as
            // does any non-monster AI. Only a monster outside playerList targets playerList.
            curTarget = FindNearest(isMonster && !playerList.Contains(owner) ? playerList : monsterList);
        }

        protected Character FindNearest(List<Character> list)
        {
            Character nearest = null;
            float min = float.PositiveInfinity;
            foreach (Character target in list)
            {
                if (target == null || target == owner || target.IsDeath || target.IsBirth)
                {
                    continue;
                }
                float distance = Vector3.Distance(target.transform.position, transform.position);
                // The strict < keeps the earlier entry on a tie. The result is null when nothing
                // qualifies.
                if ((isActive || distance <= traceDistance) && distance < min)
                {
                    min = distance;
                    nearest = target;
                }
            }
            return nearest;
        }

        /// <summary>
        /// 追击或攻击目标
        /// </summary>
        protected void Attack(Character target)
        {
            Vector3 pos = target.transform.position;
            if (Vector3.Distance(pos, transform.position) > attackDistance)
            {
                MoveTo(pos);
                return;
            }
            Halt();
            owner.RotateTo(pos, transform.position, 10f);
            // Attacks only when aimed, not casting a skill and past the cooldown. Failing any of
            // these just keeps turning.
            if (owner.IsAiming(pos) && !owner.isSkilling && Time.time >= _nextAttackTime)
            {
                _nextAttackTime = Time.time + attackSpeed;
                owner.DoAttack();
            }
        }

        protected void MoveTo(Vector3 pos)
        {
            if (!canMove)
            {
                return;
            }
            _moving = true;
            owner.DoMove(pos);
        }

        protected void Halt()
        {
            // StopMove is sent only after a MoveTo, so repeated halts issue it once. canMove false
            // never sets _moving.
            if (_moving)
            {
                _moving = false;
                owner.StopMove();
            }
        }
    }
}
