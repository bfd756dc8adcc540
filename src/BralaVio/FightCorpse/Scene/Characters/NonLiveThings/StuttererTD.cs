/*
 * A stationary monster whose skin child turns toward targets while the root stays pinned at its
 * spawn position. Awake ensures a sphere collider, sets the Robot layer and registers it in
 * BaseAIController.playerList. Start turns off movement in the AI and fixes its speed, attack
 * range and attack rate. RotateTo only records a target rotation, Update slerps the skin toward it
 * every frame, and IsAiming tests the same direction within 5 degrees. OnDie fires a death hit and
 * sound, unregisters it and destroys the object a second later.
 */
using UnityEngine;
using BralaVio.FightCorpse.VO.Player;
using BrateLix.Scene.Skill;
using BralaVio.FightCorpse.Scene.Animations;
using BralaVio.FightCorpse.Scene.Animations.StuttererTD;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Scene.Characters.Monster;
using System.Collections.Generic;
using BralaVio.FightCorpse.Scene.Animations.Monster;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.Audio;

namespace BralaVio.FightCorpse.Scene.Characters.NonLiveThings
{
    public class StuttererTD : MonsterCharacter
    {

        private Transform updateGO;
        Vector3 pos;
        public Quaternion lookAtTarget;
        public override void Awake()
        {

            SphereCollider sc = GetComponent<SphereCollider>();
            if (sc == null)
            {
                sc = gameObject.AddComponent<SphereCollider>();
            }
            sc.radius = 0.5f;
            // Lifting the center by the radius puts the sphere's bottom at the object's origin:
            // center y 0.5 with radius 0.5.
            sc.center = new Vector3(0, sc.radius, 0);
            gameObject.layer = LayerMask.NameToLayer("Robot");
            // The named skin child is what turns. RotateTo, Update and IsAiming all use it, so it
            // must exist.
            updateGO = transform.FindChild("100801000001_a_skin");

            
            base.Awake();
            // Set again after base.Awake so the Robot layer is the one that stays.
            gameObject.layer = LayerMask.NameToLayer("Robot");
            // Spawn position captured here is written back every frame in Update, which keeps the
            // root from moving.
            pos = transform.position;
            BaseAIController.playerList.Add(this);
        }

        public override void DoAttack()
        {
            int fcount = _skillList.Count;
            if (fcount > 0)
            {
                int index = UnityEngine.Random.Range(0, fcount);
                if (index >= fcount)
                {
                    index = fcount - 1;
                }
                UserSkill(_skillList[index]);
            }
        }

        public override void Start()
        {
            // Movement is turned off before base.Start, and the other AI values are set after it
            // so they are the ones left in place.
            mEnemyMovementAI.canMove = false;
            base.Start();
            mEnemyMovementAI.moveSpeed = 8;
            mEnemyMovementAI.attackDistance = 10;
            mEnemyMovementAI.attackSpeed = .5f;
        }

        /// <summary>
        /// 设置动画角度,暂时放弃这种做法,一开始可以执行,但可能会离玩家有一定距离的,无法体现近战的优势
        /// </summary>
        public override void RotateTo(Vector3 targetPosition, Vector3 pos, float speed)
        {
            // The target is flattened to the skin's height so the turn is a pure yaw.
            targetPosition.y = updateGO.transform.position.y;
            // Skips equal positions, where the look direction would be a zero vector.
            if (updateGO.position != targetPosition)
            {
                // The look direction points from the target to the skin, the same direction
                // IsAiming compares against.
                lookAtTarget = Quaternion.LookRotation(updateGO.position - targetPosition, Vector3.up);
            }
        }

        public void Update()
        {
            if (updateGO.rotation != lookAtTarget)
            {
                // Closes a fraction 5 × deltaTime of the remaining angle each frame, e.g. about 8%
                // per frame at 60 fps.
                updateGO.rotation = Quaternion.Slerp(updateGO.rotation, lookAtTarget, 5 * Time.deltaTime);
            }
            if (transform != null)
            {
                transform.position = pos;
            }
        }

        /// <returns><c>true</c>, if aiming was ised, <c>false</c> otherwise.</returns>
        /// <param name="targetPosition">Target position.</param>

        public override bool IsAiming(Vector3 targetPosition)
        {
            // Aiming means the angle between the skin's forward axis and the target-to-skin
            // direction, taken on the ground plane, is under 5 degrees.
            Vector3 fw = updateGO.position - targetPosition;
            fw.y = 0;
            float deg = Vector3.Angle(fw.normalized, updateGO.forward);
            if (deg < 5)
            {
                return true;
            }

            return false;
        }

        public override void OnDie()
        {
            MonsterVo monsterVo = _dataVo as MonsterVo;
            // A nonzero dieHitId triggers that hit once at death.
            if (monsterVo.dieHitId != 0)
            {
                _skillHit.JustHit(monsterVo.dieHitId);
            }
            if (monsterVo.dieSound != 0)
            {
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(monsterVo.dieSound), gameObject);
            }

            BaseAIController.playerList.Remove(this);
            SceneManager.Instance.RemoveMonster(Id);
            // The GameObject is destroyed one second after death, giving the death hit and sound
            // time to play.
            Invoke("dispose", 1);
        }

        void dispose()
        {
            Destroy(gameObject);
        }
    }
}
