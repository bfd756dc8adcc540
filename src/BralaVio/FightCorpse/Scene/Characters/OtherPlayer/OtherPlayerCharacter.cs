/*
 * Represents another player in the scene that moves with a NavMeshAgent and attacks with active
 * skills or weapon fire. Start splits the player's enabled skills into active entries, each with
 * its own cooldown, and passive ones. It also reads the weapon type, fire skill, reload action and
 * muzzle positions from the gun and muffler parts, then fills the clip. DoAttack prefers a random
 * active skill off cooldown and otherwise falls back to DoFire, which reloads on an empty clip and
 * spaces shots by weapon_speed. isInFire and isChangeClip carry firing and reload state between
 * calls, and StopAttack and ResetClip clear them.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO;
using BrateLix.Scene.Friend;
using BrateLix.Scene;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.Scene.Animations.Player;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Scene.VO.Fight;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.VO.Player;
using BralaVio.FightCorpse.VO.Goods;
namespace BralaVio.FightCorpse.Scene.Characters.OtherPlayer
{
    /* 玩家对象
     * */
    public class InUseSkill
    {
        public SkillVo skillVo;
        /// <summary>
        /// Time.time at which the skill may be used again; it starts at 0, so a new entry is ready
        /// at once.
        /// </summary>
        public float expriedTime;
    }
    public class OtherPlayerCharacter : Character
    {
        private PlayerBaseVo _playerVo;
        private NavMeshAgent navMeshAgent;





        public OtherPlayerCharacter() { }



        /// <summary>
        /// 玩家信息
        /// </summary>
        /// <value>The data vo.</value>
        override public LiveThingVo DataVo
        {
            set
            {
                base.DataVo = value;
                if (_dataVo != null)
                {
                    // The value must be a PlayerBaseVo. The setter adds the shared passive skills
                    // from SkillManager and copies the six per-weapon-class anti values into the
                    // generic slots.
                    PlayerBaseVo playVo = (PlayerBaseVo)_dataVo;
                    _dataVo.AddPassiveSkill(SkillManager.Instance.bdSkills());//被动技能
                    _dataVo.anti_1 = playVo.tjbq_anti;
                    _dataVo.anti_2 = playVo.wxcfq_anti;
                    _dataVo.anti_3 = playVo.sdq_anti;
                    _dataVo.anti_4 = playVo.qjq_anti;
                    _dataVo.anti_5 = playVo.jjbq_anti;
                    _dataVo.anti_6 = playVo.cfq_anti;
                }


            }
            get { return _dataVo; }
        }

        override public float moveSpeed { get { return ((PlayerBaseVo)DataVo).speed; } }

        /// <summary>
        /// OnDie calls Lock on this without a null check, so it must be assigned before the player
        /// can die.
        /// </summary>
        public BaseAIController playerAIController;

        public override void Awake()
        {
            // The animation controller is created and bound before base.Awake runs.
            _animationContrl = new PlayerAnimationCtrl();
            _animationContrl.Initialize(this);
            base.Awake();
        }

        public override void Start()
        {
            // Start requires DataVo to be set already.
            _playerVo = (PlayerBaseVo)_dataVo;
            _dataVo.LType = LiveThingType.Friend;
            navMeshAgent = GetComponent<NavMeshAgent>();
            if (navMeshAgent == null)
            {
                navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
                navMeshAgent.stoppingDistance = 0f;
                navMeshAgent.speed = moveSpeed;
                navMeshAgent.angularSpeed = 360f;
                navMeshAgent.acceleration = 80f;
            }

            // Clearing first means a repeated Start rebuilds the lists instead of appending
            // duplicates.
            ZDSkillList.Clear();
            BDSkillList.Clear();
            foreach (SkillVo skill in _playerVo.skillList)
            {
                // Only skills with status 1 are used; active ones go to the cooldown list and
                // passive ones to BDSkillList.
                if (skill.status == 1)
                {
                    if (skill.acttype == 1)//主动
                    {
                        InUseSkill uskill = new InUseSkill();
                        uskill.skillVo = skill;
                        ZDSkillList.Add(uskill);
                    }
                    else//被动 直接生效
                    {
                        BDSkillList.Add(skill);
                    }
                }

            }
            GoodsBasic goodBasic = GoodsListManage.Instance.getBasicGood(_playerVo.gunBodyId);
            weaponType = goodBasic.subtype;
            // The gun's subtype selects the fire skill and the reload action used by DoFire.
            WeaponTypeVO weaponTypeVO = Type2SkillIdManager.Instance.GetVOByType(weaponType);//获得武器的发射技能效果ID
            weaponSkillId = weaponTypeVO.skillid;
            changeActId = weaponTypeVO.changeClipId;
            _bulletSpeed = _playerVo.weapon_speed;
            //查找发射点
            PartVO partVo = goodBasic.GetPartById(_playerVo.gunBodyId);
            if (partVo != null)
            {
                weaponPos = partVo.holePos;
                firePos = partVo.firePos;
            }
            // When a muffler is fitted and found, its fire and hold points replace the gun body's.
            if (_playerVo.mufflerId != 0)
            {
                partVo = goodBasic.GetPartById(_playerVo.mufflerId);
                if (partVo != null)
                {
                    weaponPos = partVo.holePos;
                    firePos = partVo.firePos;
                }
            }
            

            gunTrans = transform.FindChild("B_root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/B_gun");
            // Clip size is the base bullet count plus the attribute bonus, e.g. 30 + 10 gives 40;
            // ResetClip then fills the clip to that.
            _currentWeapon.TotalBullet = _playerVo.bullet_num + _playerVo.attributeVo.bullet_num;
            ResetClip();
            base.Start();

            // Kinematic, so physics forces do not move the body and the NavMeshAgent drives its
            // position.
            rigidbody.isKinematic = true;
        }

        public override void DoMove(Vector3 target)
        {
            // Move commands are ignored while a skill or fire action is playing.
            if (!_skillAct.playing)
            {
                StopAttack();
                isInFire = false;
                _animationContrl.Move(BrateLix.Scene.Animations.MOVE_TYPE.RUN);
                navMeshAgent.SetDestination(target);
            }
        }
        public override void StopMove()
        {
            if (navMeshAgent != null && navMeshAgent.enabled)
            {
	                navMeshAgent.acceleration = 80f;
                    navMeshAgent.Stop();
                    _animationContrl.StopMove();
            }
        }

        /// <summary>
        /// 执行攻击动作
        /// </summary>
        public override void DoAttack()
        {
            if (!_skillAct.playing)
            {
                StopMove();            
                _animationContrl.Attacking = true;

                // tempList is reused across calls and refilled with active skills whose cooldown
                // has passed.
                tempList.Clear();
                foreach (InUseSkill uSkill in ZDSkillList)
                {
                    if (Time.time > uSkill.expriedTime)
                    {
                        tempList.Add(uSkill);
                    }
                }
                if (tempList.Count > 0)
                {

                    int index = Random.Range(0, tempList.Count);
                    if (index >= tempList.Count)
                    {
                        index = tempList.Count - 1;
                    }
                    InUseSkill inUseSkill = tempList[index];
                    StopAttack();
                    // Starts the cooldown, e.g. cd 5 used at time 12 makes the skill available
                    // again after 17.
                    inUseSkill.expriedTime = Time.time + inUseSkill.skillVo.levelVo().cd;
                    isInFire = true;
                    _skillAct.playing = true;
                    _skillAct.UseSkill(inUseSkill.skillVo.skill_id);
                    return;
                }
            }
            // Falls back to firing when nothing is playing or when the playing action is the
            // weapon's own fire skill.
            if (!_skillAct.playing || (_skillAct.SkillID == weaponSkillId))
            {
                DoFire();
            }

        }

        private List<InUseSkill> tempList = new List<InUseSkill>();

        private List<InUseSkill> ZDSkillList = new List<InUseSkill>();
        private List<SkillVo> BDSkillList = new List<SkillVo>();

        private int weaponSkillId;
        private Vector3 weaponPos;
        private Vector3 firePos;

        private bool isChangeClip = false;
        private int changeActId;
        /// <summary>
        /// Time of the last shot, compared against _bulletSpeed to space shots.
        /// </summary>
        private float _fireTime;
        private int weaponType;
        /// <summary>
        /// Minimum seconds between shots, from weapon_speed.
        /// </summary>
        private float _bulletSpeed;
        private bool shutting;
        private void DoFire()
        {
            // No shot is fired during a reload until ResetClip or StopAttack clears isChangeClip.
            if (isChangeClip)
            {
                return;
            }
            if (!_skillAct.playing || isInFire)
            {
                if (_currentWeapon.CurBullet == 0)
                {
                    _animationContrl.Attacking = true;
                    // An empty clip stops the current action and plays the reload action instead
                    // of firing.
                    isChangeClip = true;
                    _skillAct.Stop();
                    _skillAct.ChangeClip(changeActId);
                }
                else
                {
                    // Weapon type 101 may fire only when no action is playing, while other types
                    // may fire anyway. With weapon_speed 0.2 and a last shot at 3.0, the next shot
                    // is allowed from 3.2.
                    shutting = weaponType != 101 || !_skillAct.playing;
                    if (shutting && _bulletSpeed <= Time.time - _fireTime)
                    {
                        _fireTime = Time.time;
                        _animationContrl.Attacking = true;
                        isInFire = true;
                        _skillAct.UseAction(weaponSkillId, weaponPos, firePos, _animationContrl.moving);
                    }
                }
            }
        }

        public override void ResetClip()
        {
            base.ResetClip();
            // Refills the clip to its full size and clears the reload and firing flags.
            _currentWeapon.CurBullet = _currentWeapon.TotalBullet;
            isChangeClip = false;
            isInFire = false;
            _animationContrl.Attacking = false;
        }

        public override void StopAttack()
        {
            // Stopping during a reload still refills the clip, because ResetClip runs before
            // StopFire.
            if (isChangeClip)
            {
                ResetClip();
            }
            StopFire();
        }
        public override void CurBullet()
        {
            // Each call uses one round; DoFire starts a reload when the count reaches 0.
            _currentWeapon.CurBullet -= 1;
        }

        public override void StopFire()
        {
            base.StopFire();
            isInFire = false;
            isChangeClip = false;

            _animationContrl.StopMove();
            _animationContrl.StopAttack();
        }

        public override bool isVip()
        {
            return _playerVo.isVip;
        }

        public override void OnDie()
        {
            CapsuleCollider capsule = GetComponent<CapsuleCollider>();
            if (capsule != null)
            {
                capsule.enabled = false;
            }
            // Attacks and the AI are stopped before the base death handling runs.
            StopAttack();
            playerAIController.Lock();
            base.OnDie();
            _animationContrl.OnDie();
            // The scene is told of the death by this player's Id.
            SceneManager.Instance.CurrentSence.OnPlayerDeath(Id);
        }

        public override void Destroy()
        {
            // Removing the character from BaseAIController.monsterList keeps the AI from choosing
            // a destroyed object as a target.
            BaseAIController.monsterList.Remove(this);
            base.Destroy();
        }



    }
}
