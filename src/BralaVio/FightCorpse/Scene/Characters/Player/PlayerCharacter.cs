/*
 * Runs the player-controlled fighter. Awake adds physics, controllers and states, then calls
 * UpdateEquipEvent, which equips the role's current gun and sets up the muzzle and charge effects;
 * SceneManager keeps that method so it can run it again when equipment changes. Shots arrive
 * through OnFire (joystick angle) or DoAttack (auto battle). Both are gated by the reload flag,
 * the magazine count and the minimum interval between shots. An empty magazine plays the reload
 * clip, and ResetClip refills the magazine and releases movement. Input locks are counted per
 * InputType, and SetAutoFlight switches movement between the NavMeshAgent and the joystick.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrateLix;
using BrateLix.Utils;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Animations;
using BrateLix.Scene.Skill;
using BrateLix.Scene.Weapon;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.Buff;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Effect;
using BrateLix.Scene.VO.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.CameraControll;
using BrateLix.Scene.VO.Fight;
using Welrinex.GameBase.SDK;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Attribute;
using BralaVio.FightCorpse.Global;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Scene.Drop;
using BralaVio.FightCorpse.Scene.Effect;
using BralaVio.FightCorpse.Scene.Animations.Player;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Manager;
using BralaVio.FightCorpse.Component;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Audio;
namespace BralaVio.FightCorpse.Scene.Characters.Player
{
    public class PlayerCharacter : Character
    {
        //武器骨骼
        const string weaponBone = "root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 R Clavicle/b_R_00/b_R_01/b_R_02/b_R_03/b_R_04/b_Rh/weapon_bone";
        const string zqBone = "root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 R Clavicle/b_R_00/b_R_01/b_R_02/b_R_03/b_R_04/b_Rh/weapon_bone";

        /// <summary>
        /// Found in the scene during Awake. Its reset-clip delegate is pointed at UseBigRecruit,
        /// and ShowBulletNum writes the ammo text to it only when it is not null.
        /// </summary>
        public Joystick attackPanel;
        KillBoldPanel killBold;
        CameraController cameraController;

        public CharacterMoveState mCharacterMoveState;
        public PlayerFaceState mPlayerFaceState;

        /// <summary>
        /// Subtype of the equipped gun, read from its goods data. Subtype 112 turns on charge mode.
        /// Subtype 101 changes the fire gate in OnFire and DoAttack so that it cannot fire while a
        /// skill action plays.
        /// </summary>
        int _weaponType;
        /// <summary>
        /// Per-weapon-type data. Its skillid is the action used for each shot and its changeClipId
        /// is the reload clip.
        /// </summary>
        WeaponTypeVO wtypeVo;
        /// <summary>
        /// CreateFireTran sets this and firePos to the same local position of the weapon's firePos
        /// node. Both are passed to every UseAction call.
        /// </summary>
        Vector3 weaponPos;
        Vector3 firePos;

        PlayerMoveController mMoveController;
        AttackController mAttackController;
        /// <summary>
        /// Lock counts per input flag, kept by AddLockValue and DelLockValue. A flag is only
        /// unlocked when its count returns to zero, so nested lock and unlock pairs from different
        /// callers do not release each other early.
        /// </summary>
        Dictionary<InputType, int> mInputLockDic;

        public int curDioLogNPC = 0;//当前交互NPC
        public int moveToTargetId = 0;//移动到目标进行交互

        float lastJinZhanTime = 0;

        float _moveSpeed;//目前移动速度
        /// <summary>
        /// Minimum seconds between shots, not a projectile speed. A shot is allowed only when
        /// Time.time - _fireTime is at least this value. Example: with 0.2 and a last shot at 10.0,
        /// a request at 10.15 is dropped and one at 10.2 fires.
        /// </summary>
        float _bulletSpeed;
        float _fireTime;
        /// <summary>
        /// Magazine size: base bullet_num plus the attribute bonus. It is copied to both CurBullet
        /// and TotalBullet of the current weapon.
        /// </summary>
        int _totalBullet;

        bool _isChangeGun;

        private Transform cEffect1;
        private Transform cEffect2;
        private Transform cEffect3;

        /// <summary>
        /// Power thresholds for CEffect tiers. Both are overwritten from Coefficient in
        /// UpdateEquipEvent. With 0.5 and 0.99, power 0.3 shows effect 1, power 0.7 shows effect 2,
        /// and power 0.99 or more (or below 0) shows effect 3.
        /// </summary>
        private float c2 = 0.5f;
        private float c3 = 0.99f;

        /// <summary>
        /// Id of the CEffect timer. OnFire stops it when a charged shot fires, and StopFire starts
        /// it again.
        /// </summary>
        private int _timerId;

        /// <summary>
        /// Copied into mCharacterMoveState.attackRote on every OnFire call, before the attack
        /// rotation is applied.
        /// </summary>
        public bool isLockTarget;
        protected Character curTarget;
        /// <summary>
        /// True while the reload clip plays, and it blocks every new shot. StopFire, ResetClip and
        /// UserSkill clear it. StopAttack calls ResetClip while it is set, so a stop finishes the
        /// reload at once.
        /// </summary>
        bool isChangeClip;
        /// <summary>
        /// Set when stop-attack input arrives and cleared when attacking resumes. ResetClip reads
        /// it: if the player let go during the reload, attacking ends once the clip is refilled.
        /// </summary>
        bool isStoped;
        /// <summary>
        /// Set to true each time a gun is equipped. On the next shot it is passed to
        /// _skillAct.ChangeWeapon, and the return value replaces it.
        /// </summary>
        bool _isChangeWeapon;
        /// <summary>
        /// Set once by OnDie. It makes OnDie run only once and ignores joystick moves afterwards.
        /// </summary>
        bool isdied;

        public PlayerCharacter()
        {
            nickNameColor = Color.blue;
        }

        public virtual PlayerAnimationCtrl AnimationContrl
        {
            get { return _animationContrl as PlayerAnimationCtrl; }
        }

        public int weaponType
        {
            get { return _weaponType; }
        }

        /// <summary>
        /// Both this and baseSpeed return the role's speed stat captured in UpdateEquipEvent, so
        /// buffs applied by the base class do not change them here.
        /// </summary>
        public override float moveSpeed
        {
            get { return _moveSpeed; }
        }

        public override float baseSpeed
        {
            get { return _moveSpeed; }
        }

        public bool isInSkill
        {
            get
            {
                return _skillAct.playing;
            }
        }

        public override void CreateFire()
        {
        }

        Transform _zqObj;
        BasicEffect _zqEffect;
        /// <summary>
        /// Replaces the muzzle anchor for the current gun model. It reads the local position of the
        /// weapon's firePos node into firePos and weaponPos, destroys any earlier fireTrans so a
        /// previous weapon's anchor does not remain, and creates a fresh empty child at zero
        /// offset. The gun model must contain weapon/firePos under the weapon bone.
        /// </summary>
        void CreateFireTran()
        {
            Transform spawner = transform.FindChild(weaponBone + "/weapon/firePos");
            firePos = spawner.localPosition;
            weaponPos = spawner.localPosition;
            if (fireTrans != null)
            {
                UnityEngine.Object.Destroy(fireTrans.gameObject);
            }
            fireTrans = new GameObject().transform;
            fireTrans.parent = spawner;
            fireTrans.localRotation = Quaternion.Euler(0, 0, 0);
            fireTrans.localScale = Vector3.one;
            fireTrans.localPosition = Vector3.zero;
            fireTrans.name = "fireTrans";
        }

        /// <summary>
        /// Equips the gun whose goods id is stored in the role's gunBodyId. It swaps the model,
        /// derives the weapon type and its data, sizes the magazine, rebuilds the muzzle anchor,
        /// and copies speed stats into the move state. It then prepares the charge effects when the
        /// type is 112, sets up the reload effect, and registers the CEffect timer.
        /// </summary>
        void UpdateEquipEvent()
        {
            //穿戴武器
            GoodsBasic gunBasic = GoodsListManage.Instance.getBasicGood(RoleManager.Instance.roleBaseInfo.gunBodyId);
            GoodsInfo GunInfo = GoodsListManage.Instance.MakeGoodsInfoByTypeId(gunBasic.goods_id);
            EquipVO gunVo = EquipManager.Instance.GetEquipByGoodsInfo(GunInfo);
            RoleUtils.ChangeRole(gunVo, gameObject);

            _weaponType = gunBasic.subtype;
            wtypeVo = Type2SkillIdManager.Instance.GetVOByType(_weaponType);

            // Example: base bullet_num 30 plus an attribute bonus of 10 gives a 40-round magazine,
            // shown as "40/40".
            _totalBullet = RoleManager.Instance.roleBaseInfo.bullet_num + RoleManager.Instance.roleBaseInfo.attributeVo.bullet_num;

            // During the first call from Awake no weapon may exist yet. In that case SwitchWeapon
            // applies _totalBullet later.
            if (_currentWeapon != null)
            {
                _currentWeapon.CurBullet = _totalBullet;
                _currentWeapon.TotalBullet = _totalBullet;
            }

            //创建枪口特效
            CreateFireTran();

            _moveSpeed = RoleManager.Instance.roleBaseInfo.speed;
            _bulletSpeed = RoleManager.Instance.roleBaseInfo.weapon_speed;


            // Lets the shared weapon delegate call FindAttackTarget. Destroy removes this
            // registration.
            DelegateWeapon.Instance.AddFindTarget(FindAttackTarget);
            // Needs mCharacterMoveState, which is why Awake calls this method only after
            // AddState<CharacterMoveState>.
            mCharacterMoveState.SetSpeed(_moveSpeed);

            // An agent already on the object is reused as-is. Only a newly added agent gets the
            // zero stopping distance, speed and steering values below.
            navMeshAgent = GetComponent<NavMeshAgent>();
            if (navMeshAgent == null)
            {
                navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
                navMeshAgent.stoppingDistance = 0;
                navMeshAgent.speed = moveSpeed;
                navMeshAgent.angularSpeed = 360;
                navMeshAgent.acceleration = 80;
            }

            c2 = Coefficient.Instance.GetCfct("cEffect2");
            c3 = Coefficient.Instance.GetCfct("cEffect3");

            // Charge mode. The static isCharged and cTime in FightCalculate are shared state that
            // FightCalculate.CPower and the fire code read. Each of the three tier effects is
            // created only if no child with its name exists yet.
            if (_weaponType == 112)
            {
                BralaVio.FightCorpse.Scene.Flight.FightCalculate.isCharged = true;
                BralaVio.FightCorpse.Scene.Flight.FightCalculate.cTime = Time.time;

                cEffect1 = gameObject.transform.FindChild(weaponBone + "/ceffect1");
                if (cEffect1 == null)
                {
                    string effectID = Type2SkillIdManager.Instance.GetEffectByType(_weaponType);
                    // The resource name is the type's effect id with the tier number appended by
                    // string concatenation. Example: id "E" gives "E1", "E2" and "E3".
                    GameObject obj = ResourcesManager.Instance.InstantiateEffect(effectID + 1, Vector3.zero);
                    Transform spawner = transform.FindChild(weaponBone);
                    obj.transform.parent = spawner;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.name = "ceffect1";
                }
                cEffect2 = gameObject.transform.FindChild(weaponBone + "/ceffect2");
                if (cEffect2 == null)
                {
                    string effectID = Type2SkillIdManager.Instance.GetEffectByType(_weaponType);
                    GameObject obj = ResourcesManager.Instance.InstantiateEffect(effectID + 2, Vector3.zero);
                    Transform spawner = transform.FindChild(weaponBone);
                    obj.transform.parent = spawner;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.name = "ceffect2";
                }
                cEffect3 = gameObject.transform.FindChild(weaponBone + "/ceffect3");
                if (cEffect3 == null)
                {
                    string effectID = Type2SkillIdManager.Instance.GetEffectByType(_weaponType);
                    GameObject obj = ResourcesManager.Instance.InstantiateEffect(effectID + 3, Vector3.zero);
                    Transform spawner = transform.FindChild(weaponBone);
                    obj.transform.parent = spawner;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.name = "ceffect3";
                }
                // Resets the firing state. Because isCharged is now true, StopFire also asks the
                // timer manager to start _timerId.
                StopFire();
            }
            else
            {
                BralaVio.FightCorpse.Scene.Flight.FightCalculate.isCharged = false;
            }

            // Looks the effects up again, because the ones created above were not stored in the
            // fields. For other weapon types this leaves the fields null unless the effect
            // children already exist.
            cEffect1 = gameObject.transform.FindChild(weaponBone + "/ceffect1");
            cEffect2 = gameObject.transform.FindChild(weaponBone + "/ceffect2");
            cEffect3 = gameObject.transform.FindChild(weaponBone + "/ceffect3");

            // The reload effect is reused if it already exists, otherwise it is created under the
            // weapon bone. It is stopped here and ChangeGun plays it.
            _zqObj = transform.FindChild(zqBone + "/zqEffect");
            if (_zqObj == null)
            {
                _zqObj = ResourcesManager.Instance.InstantiateEffect("zheqiangtexiao", Vector3.zero).transform;
                Transform spawner = transform.FindChild(weaponBone);
                _zqObj.parent = spawner;
                _zqObj.localPosition = Vector3.zero;
                _zqObj.localRotation = Quaternion.Euler(Vector3.zero);
                _zqObj.localScale = Vector3.one;
                _zqObj.name = "zqEffect";
            }

            _zqEffect = _zqObj.GetComponent<BasicEffect>();
            if (_zqEffect == null)
            {
                _zqEffect = _zqObj.gameObject.AddComponent<BasicEffect>();
            }
            _zqEffect.Stop();

            // The CEffect timer id is kept so OnFire can stop the tier display while shooting and
            // StopFire can restart it.
            _timerId = TimerManager.Instance.Add(CEffect, 1, false);
            // Makes the next shot pass through _skillAct.ChangeWeapon.
            _isChangeWeapon = true;
        }

        /// <summary>
        /// Setup order matters. The controllers and states must exist before UpdateEquipEvent runs,
        /// and the buffs are applied last, once the character is fully built.
        /// </summary>
        public override void Awake()
        {
            tr = transform;

            // The body uses gravity but has Y position and rotation frozen. SetAutoFlight later
            // switches between these constraints and FreezeAll.
            if (rigidbody == null)
            {
                gameObject.AddComponent<Rigidbody>();
            }
            rigidbody.useGravity = true;
            rigidbody.freezeRotation = true;
            rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
            rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;

            CapsuleCollider cc = gameObject.GetComponent<CapsuleCollider>();
            // Colliders are added only when none exists. In PvP a second, wider capsule is added
            // alongside the first. The size and material below are applied to the first capsule
            // whether it was found or added.
            if (cc == null)
            {
                cc = gameObject.AddComponent<CapsuleCollider>();

                if(FightCalculate.isPvP)
                {
                    CapsuleCollider cc2 = gameObject.AddComponent<CapsuleCollider>();
                    cc2.radius = 0.5f;
                    cc2.height = 1f;
                    cc2.center = new Vector3(0, 0.5f, 0);
                }
            }
            cc.radius = 0.2f;
            cc.height = 1.7f;
            cc.center = new Vector3(0f, 1f, 0.1f);
            cc.material = ResourcesManager.Instance.LoadPhysicMaterial("Frictionless");

            // Bitmask for the Monster layer, paired with the Monster tag as the enemy filter.
            _enmenyLayer = 1 << LayerMask.NameToLayer("Monster");
            _enmenyTag = "Monster";

            attackPanel = Joystick.FindObjectOfType<Joystick>();
            // The joystick's reset-clip action triggers UseBigRecruit, which starts a manual
            // reload.
            attackPanel.ResetClipDelegateEvent = UseBigRecruit;

            killBold = KillBoldPanel.FindObjectOfType<KillBoldPanel>();

            mInputLockDic = new Dictionary<InputType, int>();

            base.Awake();

			Camera.main.transform.position = gameObject.transform.position;
			Camera.main.GetComponent<CameraFollow>().target = gameObject.transform;

            //创建动画控制器
            _animationContrl = new PlayerAnimationCtrl();
            _animationContrl.Initialize(this);

            //创建角色移动控制器
            mMoveController = gameObject.AddComponent<PlayerMoveController>();
            mMoveController.owner = this;

            mCharacterMoveState = AddState<CharacterMoveState>();
            mCharacterMoveState.owner = this;

            //创建攻击控制器
            mAttackController = gameObject.AddComponent<AttackController>();
            mAttackController.owner = this;

            //表情
            mPlayerFaceState = AddState<PlayerFaceState>();
            mPlayerFaceState.career = RoleManager.Instance.roleBaseInfo.career;
            mPlayerFaceState.owner = this;
            // Expressions start stopped and are switched by the fire code through OnAttack and
            // StopAttack.
            mPlayerFaceState.StopFace();

            // Half-auto is the default attack mode. SetAttackType does nothing while
            // mAttackController is null.
            SetAttackType(AttackType.HalfAuto);

			Camera.main.GetComponent<CameraFollow>().SetPosition(tr);

            UpdateEquipEvent();

            //添加必杀BUFF
            InitAddBuff();
            // Stored so the scene can re-equip the player when equipment changes.
            SceneManager.Instance.UpdateEquip = UpdateEquipEvent;
        }

        /// <summary>
        /// 设置初始化BUFF
        /// </summary>
        void InitAddBuff()
        {
            Dictionary<int, List<AttributeVo>> addBuffs = SceneManager.Instance.PlayerAddBuff;
            if (addBuffs == null || !addBuffs.Any()) return;

            var validBuffs = from buffs in addBuffs where buffs.Value != null && buffs.Value.Any() select buffs;

            foreach(var buffs in validBuffs)
            {
                for (int i = 0, imax = buffs.Value.Count; i < imax; i++)
                {
                    AttributeVo buff = buffs.Value[i];
                    if (buff == null) continue;

                    SkillVo skillvo = SkillManager.Instance.GetSkillVOByTypeId(buff.Type);
                    if (skillvo == null) continue;

                    AddBuffer(skillvo);
                }
            }

            //清空临时BUFF数据
            SceneManager.Instance.PlayerAddBuff = null;
        }

        public override LiveThingVo DataVo
        {
            get
            {
                return _dataVo;
            }
            set
            {
                base.DataVo = value;
				if (_dataVo != null) 
                {
					_dataVo.AddPassiveSkill (SkillManager.Instance.bdSkills ());

                    //将角色身上的属性属性数据传入
                    _dataVo.anti_1 = RoleManager.Instance.roleBaseInfo.tjbq_anti;//弹夹扩容
                    _dataVo.anti_2 = RoleManager.Instance.roleBaseInfo.wxcfq_anti;//武器穿甲
                    _dataVo.anti_3 = RoleManager.Instance.roleBaseInfo.sdq_anti;//锁定器
                    _dataVo.anti_4 = RoleManager.Instance.roleBaseInfo.qjq_anti;//抢救器
                    _dataVo.anti_5 = RoleManager.Instance.roleBaseInfo.jjbq_anti;//击晕毒气
                    _dataVo.anti_6 = RoleManager.Instance.roleBaseInfo.cfq_anti;//穿防器
				}
            }
        }

        public virtual void Passive(SkillVo skillVo)
        {
        }

        /// <summary>
        /// 添加BUFF值
        /// </summary>
        /// <param name="skillVO"></param>
        public override void AddBuffer(SkillVo skillVO)
        {
            if (skillVO == null) return;

            base.AddBuffer(skillVO);
        }

        /// <summary>
        /// The id argument is not used. The controller name is the type's controller with the
        /// career appended, for example "C" and career 2 give "C_2". The magazine is then refilled
        /// to _totalBullet and shown.
        /// </summary>
        public override void SwitchWeapon(int id)
        {
            if (_currentWeapon == null)
            {
                _currentWeapon = new BaseWeapon();
            }

            string controller = string.Format("{0}_{1}", Type2SkillIdManager.Instance.GetControllerByType(_weaponType), RoleManager.Instance.roleBaseInfo.career);
            SwitchWeapon(controller);

            _currentWeapon.CurBullet = _totalBullet;
            _currentWeapon.TotalBullet = _totalBullet;

            ShowBulletNum();
        }

        /// <summary>
        /// 角色被攻击时
        /// </summary>
        /// <param name="skillvo"></param>
        /// <param name="hitedVo"></param>
        public override void OnBeHiter(SkillVo skillvo, HitedVo hitedVo)
        {
            if (SceneManager.Instance.CurrentSence.SceneType == 5)
            {
                if ((float)hitedVo.hitedhp / _dataVo.maxHp < 0.2f)
                {
                    hitedVo.damage = 0;
                    hitedVo.hitedhp = _dataVo.hp;
                }
            }

            base.OnBeHiter(skillvo, hitedVo);

            // The kill panel's health bar is refreshed only for hits that actually dealt damage.
            if (killBold && hitedVo.damage > 0)
            {
                killBold.ShowBlod(_dataVo.hp, _dataVo.maxHp);
            }
        }

        /// <summary>
        /// Starts in auto mode. OnFire ignores joystick shots while this is true.
        /// </summary>
        private bool _isAutoFlight = true;

        public bool isAutoFlight
        {
            get { return _isAutoFlight; }
        }

        /// <summary>
        /// Switching to auto unlocks the AI, freezes the body completely and enables the nav agent.
        /// Switching to manual stops movement and attack, locks the AI, restores the Y and rotation
        /// freeze and disables the agent. Calling it with the current value does nothing.
        /// </summary>
        public void SetAutoFlight(bool isAuto)
        {
            if (_isAutoFlight == isAuto)
            {
                return;
            }

            _isAutoFlight = isAuto;
            mCharacterMoveState.stopRun = isAuto;

            if (_isAutoFlight)
            {
                mPlayerAIController.UnLock();
                rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            }
            else
            {
                StopMove();
                StopAttack();

                mPlayerAIController.Lock();
                rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
            }

            navMeshAgent.enabled = isAutoFlight;
        }

        /// <summary>
        /// Unlocks the move state before each joystick move, so a joystick push releases a
        /// move-state lock. Dead characters ignore it.
        /// </summary>
        public void OnPlayerMoveByJoy(Vector3 dir)
        {
            if (isdied)
                return;
            mCharacterMoveState.UnLock();
            mCharacterMoveState.DoMoveByJoy(dir);
        }

        /// <summary>
        /// Picks the nearest living monster within 30 units. Colliders on the Monster layer must
        /// also carry the Monster tag, and dead or still-spawning ones are skipped without updating
        /// the best distance. Example: a dead monster at 12 and a live one at 20 gives the one at
        /// 20. When a target is found, the character turns to face it.
        /// </summary>
        void FindAttackTarget()
        {
            if (transform == null)
            {
                return;
            }

            //寻找攻击目标
            curTarget = null;
            LayerMask monsterLayerMask = 1 << LayerMask.NameToLayer("Monster");
            Collider[] colliders = Physics.OverlapSphere(transform.position, 30f, monsterLayerMask);
            float distance = 1000;
            GameObject targetObj = null;
            foreach (Collider collider_t in colliders)
            {
                float d_t = Vector3.Distance(collider_t.transform.position, transform.position);
                if (d_t < distance)
                {
                    targetObj = collider_t.transform.gameObject;
                    if (targetObj.tag == "Monster")
                    {
                        Character candidate = targetObj.GetComponent<CharacterTran>().character;

                        if (candidate.IsDeath || candidate.IsBirth)
                        {
                            continue;
                        }

                        curTarget = candidate;
                        distance = d_t;
                    }
                }
            }

            //转向目标
            if (curTarget != null)
            {
                LookTo(curTarget.transform.position);
            }
        }

        public override void LookTo(Vector3 point)
        {
            mCharacterMoveState.LookTo(point);
        }

        /// <summary>
        /// 释放大招
        /// </summary>
        public void UseBigRecruit()
        {
            StopFire();
            if (!_skillAct.playing)
            {
                isChangeClip = true;
                LockMove(true);
                _skillAct.ChangeClip(wtypeVo.changeClipId);
            }
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void UserSkill(int skillId, int level)
        {
            //特效动作攻击中，立即停止，切换到下一个镜头
            _skillAct.Stop();//立即停止当前技能
            isChangeClip = false;//是否换弹夹状态

            //自动寻找目标
            FindAttackTarget();

            isSkilling = true;

            base.UserSkill(skillId, level);

            if(_isAutoFlight)
                StopMove();
        }

        /// <summary>
        /// Handles joystick fire input. The angle aims the body. Any angle other than STOP_ATTACK
        /// tries to fire, gated by the reload flag, a skill already playing, the weapon type, the
        /// shot interval and the magazine count. STOP_ATTACK marks the stop and ends firing, unless
        /// a reload is running.
        /// </summary>
        public override void OnFire(float rote)
        {
            if (_skillHit == null || _skillHit.playing || _isAutoFlight)
            {
                return;
            }

            // The angle is truncated to an int only for the comparison with STOP_ATTACK. Rotation
            // uses the original float.
            int angle = (int)rote;
            mCharacterMoveState.attackRote = isLockTarget;
            mCharacterMoveState.AttackRoteTo(rote);

            //摇杆位置规定一个角度
            if (angle != TileUtil.STOP_ATTACK)
            {
                isStoped = false;
                _animationContrl.Attacking = true;

                if (isChangeClip)
                    return;

                // While a skill action plays, only an ongoing fire sequence may continue. Any
                // other action blocks shots.
                if (_skillAct.playing)
                {
                    if (!isInFire)
                        return;
                }
                
                //发射效率
                shutting = _weaponType != 101 || !_skillAct.playing;
                if(shutting)
                {
                    if (_bulletSpeed > Time.time - _fireTime)//射速
                        return;

                    //弹夹弹药不足
                    if (_currentWeapon.CurBullet <= 0)
                    {
                        if (!_skillAct.playing)
                        {
                            isChangeClip = true;
                            LockMove(true);
                            _skillAct.ChangeClip(wtypeVo.changeClipId);
                        }

                    }
                    else
                    {
                        _fireTime = Time.time;
                        isInFire = true;//攻击中（包括在换弹夹过程）

                        // Consumes the equip flag set by UpdateEquipEvent or leaves it as
                        // ChangeWeapon returns it.
                        _isChangeWeapon = _skillAct.ChangeWeapon(_isChangeWeapon);
                        _skillAct.UseAction(wtypeVo.skillid, weaponPos, firePos, _animationContrl.moving);

                        mPlayerFaceState.OnAttack();

                        BralaVio.FightCorpse.Scene.Flight.FightCalculate.cTime = Time.time;
                        // Firing a charged weapon hides all three tier effects and stops the tier
                        // timer. StopFire starts it again once shooting ends.
                        if (BralaVio.FightCorpse.Scene.Flight.FightCalculate.isCharged)
                        {
                            if (cEffect1 != null)
                            {
                                cEffect1.gameObject.SetActive(false);
                            }
                            if (cEffect2 != null)
                            {
                                cEffect2.gameObject.SetActive(false);
                            }
                            if (cEffect3 != null)
                            {
                                cEffect3.gameObject.SetActive(false);
                            }

                            TimerManager.Instance.Stop(_timerId);
                        }
                    }
                }
            }
            else
            {
                isStoped = true;

                if (isChangeClip)
                    return;

                StopFire();
            }
        }

        /// <summary>
        /// 子弹数量
        /// </summary>
        public override void CurBullet()
        {
            _currentWeapon.CurBullet -= 1;
            if (_currentWeapon.CurBullet == 0)
            {
                _skillAct.Stop();

                if (_isChangeGun)
                {
                }
            }
            ShowBulletNum();
        }

        /// <summary>
        /// Timer callback that shows the effect for the current charge tier and hides the others.
        /// It does nothing while firing, so the effects hidden by OnFire stay hidden.
        /// </summary>
        private void CEffect()
        {
            if (isInFire)
            {
                return;
            }

            float powerNum = FightCalculate.CPower();

            if (powerNum >= 0 && powerNum < c2)
            {
                if (cEffect1 != null)
                {
                    cEffect1.gameObject.SetActive(true);
                }
                if (cEffect2 != null)
                {
                    cEffect2.gameObject.SetActive(false);
                }
                if (cEffect3 != null)
                {
                    cEffect3.gameObject.SetActive(false);
                }
            }
            else if (powerNum >= c2 && powerNum < c3)
            {
                if (cEffect1 != null)
                {
                    cEffect1.gameObject.SetActive(false);
                }
                if (cEffect2 != null)
                {
                    cEffect2.gameObject.SetActive(true);
                }
                if (cEffect3 != null)
                {
                    cEffect3.gameObject.SetActive(false);
                }
            }
            else
            {
                if (cEffect1 != null)
                {
                    cEffect1.gameObject.SetActive(false);
                }
                if (cEffect2 != null)
                {
                    cEffect2.gameObject.SetActive(false);
                }
                if (cEffect3 != null)
                {
                    cEffect3.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Clears the fire and reload flags, stops move and attack animation and the attack
        /// expression, and resets the attack rotation. In charge mode it restarts the tier timer.
        /// </summary>
        public override void StopFire()
        {
            base.StopFire();

            isInFire = false;
            isChangeClip = false;

            _animationContrl.StopMove();
            _animationContrl.StopAttack();

            mPlayerFaceState.StopAttack();
            mCharacterMoveState.AttackRoteTo(TileUtil.STOP_ATTACK);

            if (BralaVio.FightCorpse.Scene.Flight.FightCalculate.isCharged)
            {
                TimerManager.Instance.Start(_timerId);
            }
        }

        public override void OnStopMove ()
		{
			base.OnStopMove();
		}


        /// <summary>
        /// Locks or unlocks both the move state and the counted MOVE input. A newPosition of
        /// Vector3.zero leaves the movement target unchanged.
        /// </summary>
        public override void LockMove(bool isLock, Vector3 newPosition)
        {
            base.LockMove(isLock, newPosition);

            if (isLock)
            {
                mCharacterMoveState.Lock();
                LockPlayerInput(InputType.MOVE);
            }
            else
            {
                //角色解锁时 BUFF 可继续运行
                UnLockPlayerInput(InputType.MOVE);
                mCharacterMoveState.UnLock();
            }

            if (newPosition != Vector3.zero)
            {
                mCharacterMoveState.movementTarget = newPosition;
            }
        }

        public override void SetPosition(Vector3 newPosition)
        {
            tr.position = newPosition;
        }

        /// <summary>
        /// Only level 0 of the skill's buff effect is looked up.
        /// </summary>
        protected override void GetEffectMsg(SkillVo skillVO)
        {
            _buffEffectVO = BuffEffectManager.Instance.GetBuffEffectVO(skillVO.buffEffect, 0);
        }

        /// <summary>
        /// 钻石关
        /// </summary>
        /// <param name="collider"></param>
        Vector3 vet3;
        DropItem drop;
        /// <summary>
        /// Picks up objects tagged Death. The object is tweened to the player over 0.4 seconds and
        /// a HUD message or reward window is shown by drop type. Reward windows are chosen by the
        /// drop id, and id 10001 also sets dropMore.
        /// </summary>
        public void OnTriggerEnter(Collider collider)
        {
            if (collider.CompareTag("Death"))
            {
                GameObject g = collider.gameObject;
                if (g != null)
                {
                    vet3 = this.tr.position;
                    iTween.MoveTo(g, vet3, 0.4f);
                    DropItemType dropType = g.GetComponent<DropItemType>();
                    if (dropType != null)
                    {
                        drop = dropType.classType;
                        switch (drop.type)
                        {
                            case 1://钻石
                                break;
                            case 2://攻击力
                                // The localized text's %count% placeholder is replaced with the
                                // drop amount, for example "%count%" with count 50 gives "50".
                                ShowHUDTextByFont(LanguageManager.Instance.GetValueByKey("atk").Replace("%count%", drop.count.ToString()) , 3);
                                break;
                            case 3://血量
                                ShowHUDTextByFont(LanguageManager.Instance.GetValueByKey("blood").Replace("%count%", drop.count.ToString()), 3);
                                break;
                            case 4://防御
                                ShowHUDTextByFont(LanguageManager.Instance.GetValueByKey("def").Replace("%count%", drop.count.ToString()), 3);
                                break;
                            case 6://物品

                                GoodsBasic gBasic = GoodsListManage.Instance.getBasicGood(drop.itemVo.goods_id);
                                if (gBasic != null)
                                {
                                }
                                break;
                            case 7://宝箱
                                break;
                            case 8://奖励
                                // Sets the static BaseAIController.isStop before the reward window
                                // opens.
                                BaseAIController.isStop = true;
                                GameObject obj = null;
                                if (drop.dropVo.id == 10001)
                                {
                                    obj = BrateLix.Scene.SceneManager.Instance.CurrentSence.ShowWindow("DropJinXuan");
                                }
                                else if (drop.dropVo.id == 10002)
                                {
                                    obj = BrateLix.Scene.SceneManager.Instance.CurrentSence.ShowWindow("DropJinXi");
                                }
                                else if(drop.dropVo.id == 10014)
                                {
                                    obj = BrateLix.Scene.SceneManager.Instance.CurrentSence.ShowWindow("DropZongJi");
                                }
                                else
                                {
                                    obj = BrateLix.Scene.SceneManager.Instance.CurrentSence.ShowWindow("DropHaoHua");
                                }
                                if (obj != null)
                                {
                                    DropBoxWindow dbw = obj.GetComponent<DropBoxWindow>();
                                    if (drop.dropVo.id == 10001)
                                    {
                                        dbw.dropMore = true;
                                    }
                                    else
                                    {
                                        dbw.dropMore = false;
                                    }
                                    dbw.Show(drop.dropVo);
                                }
                                break;
                            case 9://加血
                                break;
                            case 12://经验
                                break;
                        }
                        // The drop and the position are stored in fields for the coroutine.
                        // StartCoroutine runs it up to its first yield at once, so OnTouch sees
                        // this drop before another trigger can overwrite the field.
                        StartCoroutine(wait());
                    }
                }
            }
        }

        /// <summary>
        /// 武器换弹夹，则换弹夹 换上新弹夹
        /// </summary>
        /// <param name="goods_id"></param>
        public void ChangeGun(int goods_id, int bulletNum)
        {
            _zqEffect.Play();
            if (_currentWeapon != null)
            {
                _currentWeapon.CurBullet = bulletNum;
                _currentWeapon.TotalBullet = bulletNum;
                ShowBulletNum();
            }

            //穿戴武器
            GoodsInfo GunInfo = GoodsListManage.Instance.MakeGoodsInfoByTypeId(goods_id);
            EquipVO gunVo = EquipManager.Instance.GetEquipByGoodsInfo(GunInfo);
            RoleUtils.ChangeRole(gunVo, gameObject);

            GoodsBasic gunBasic = GoodsListManage.Instance.getBasicGood(goods_id);
            _weaponType = gunBasic.subtype;
            wtypeVo = Type2SkillIdManager.Instance.GetVOByType(_weaponType);

            //创建枪口特效
            CreateFireTran();

            _skillAct.Reset();
            _skillHit.Reset();


            if(_weaponType == 112)
            {
                BralaVio.FightCorpse.Scene.Flight.FightCalculate.isCharged = true;
                BralaVio.FightCorpse.Scene.Flight.FightCalculate.cTime = Time.time;

                cEffect1 = gameObject.transform.FindChild(weaponBone + "/ceffect1");
                if (cEffect1 == null)
                {
                    string effectID = Type2SkillIdManager.Instance.GetEffectByType(_weaponType);
                    GameObject obj = ResourcesManager.Instance.InstantiateEffect(effectID + 1, Vector3.zero);
                    Transform spawner = transform.FindChild(weaponBone);
                    obj.transform.parent = spawner;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.name = "ceffect1";
                }
                cEffect2 = gameObject.transform.FindChild(weaponBone + "/ceffect2");
                if (cEffect2 == null)
                {
                    string effectID = Type2SkillIdManager.Instance.GetEffectByType(_weaponType);
                    GameObject obj = ResourcesManager.Instance.InstantiateEffect(effectID + 2, Vector3.zero);
                    Transform spawner = transform.FindChild(weaponBone);
                    obj.transform.parent = spawner;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.name = "ceffect2";
                }
                cEffect3 = gameObject.transform.FindChild(weaponBone + "/ceffect3");
                if (cEffect3 == null)
                {
                    string effectID = Type2SkillIdManager.Instance.GetEffectByType(_weaponType);
                    GameObject obj = ResourcesManager.Instance.InstantiateEffect(effectID + 3, Vector3.zero);
                    Transform spawner = transform.FindChild(weaponBone);
                    obj.transform.parent = spawner;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.name = "ceffect3";
                }
                // Looks the effects up again so the fields point at any effects just created.
                cEffect1 = gameObject.transform.FindChild(weaponBone + "/ceffect1");
                cEffect2 = gameObject.transform.FindChild(weaponBone + "/ceffect2");
                cEffect3 = gameObject.transform.FindChild(weaponBone + "/ceffect3");
            }
            else
            {
                BralaVio.FightCorpse.Scene.Flight.FightCalculate.isCharged = false;
            }
 
        
        }
        /// <summary>
        /// Hands the collected drop to its own touch handling with the player position recorded on
        /// contact.
        /// </summary>
        private IEnumerator wait()
        {
            drop.OnTouch(vet3);
            yield return 0;
        }

        /// <summary>
        /// Bleeding is always called with the second argument set to true.
        /// </summary>
        public override void OnBleed(HitedVo hitedVo)
        {
            OnBleed(hitedVo, true);
        }

        /// <summary>
        /// 锁定角色输入权限
        /// </summary>
        /// <param name="value"></param>
        public override void LockPlayerInput(InputType value)
        {
            InputType finalInputType = value;

            // The test needs every bit of the composite flag, so a value with only some of ALL's
            // bits is not expanded.
            if ((finalInputType & InputType.ALL) == InputType.ALL)
            {
                finalInputType = InputType.MOVE | InputType.ATTACK_ALL;
            }

            //移动
            if ((finalInputType & InputType.MOVE) == InputType.MOVE)
            {
                AddLockValue(InputType.MOVE);
                mMoveController.Lock();
                mCharacterMoveState.Lock();
            }

            if ((finalInputType & InputType.ATTACK_ALL) == InputType.ATTACK_ALL)
            {
                finalInputType = InputType.ATTACK_MAIN | InputType.ATTACK_JINZHANG | InputType.ATTACK_GUNDONG;
            }
            //主攻击
            if ((finalInputType & InputType.ATTACK_MAIN) == InputType.ATTACK_MAIN)
            {
                AddLockValue(InputType.ATTACK_MAIN);
                mAttackController.LockInput(InputType.ATTACK_MAIN);
                OnFire(TileUtil.STOP_ATTACK);
            }
            //近战
            if ((finalInputType & InputType.ATTACK_JINZHANG) == InputType.ATTACK_JINZHANG)
            {
                AddLockValue(InputType.ATTACK_JINZHANG);
                mAttackController.LockInput(InputType.ATTACK_JINZHANG);
            }
            //必杀
            if ((finalInputType & InputType.ATTACK_GUNDONG) == InputType.ATTACK_GUNDONG)
            {
                AddLockValue(InputType.ATTACK_GUNDONG);
                mAttackController.LockInput(InputType.ATTACK_GUNDONG);
            }
        }

        /// <summary>
        /// 解锁角色输入权限
        /// </summary>
        /// <param name="value"></param>
        public override void UnLockPlayerInput(InputType value)
        {
            InputType finalInputType = value;

            if ((finalInputType & InputType.ALL) == InputType.ALL)
            {
                finalInputType = InputType.MOVE | InputType.ATTACK_ALL;
            }

            if ((finalInputType & InputType.MOVE) == InputType.MOVE && DelLockValue(InputType.MOVE))
            {
                mMoveController.UnLock();
                mCharacterMoveState.UnLock();
            }

            if ((finalInputType & InputType.ATTACK_ALL) == InputType.ATTACK_ALL)
            {
                finalInputType = InputType.ATTACK_MAIN | InputType.ATTACK_JINZHANG | InputType.ATTACK_GUNDONG;
            }
            //主攻击
            if ((finalInputType & InputType.ATTACK_MAIN) == InputType.ATTACK_MAIN && DelLockValue(InputType.ATTACK_MAIN))
            {
                mAttackController.UnLockInput(InputType.ATTACK_MAIN);
            }
            //近战
            if ((finalInputType & InputType.ATTACK_JINZHANG) == InputType.ATTACK_JINZHANG && DelLockValue(InputType.ATTACK_JINZHANG))
            {
                mAttackController.UnLockInput(InputType.ATTACK_JINZHANG);
            }
            //必杀
            if ((finalInputType & InputType.ATTACK_GUNDONG) == InputType.ATTACK_GUNDONG && DelLockValue(InputType.ATTACK_GUNDONG))
            {
                mAttackController.UnLockInput(InputType.ATTACK_GUNDONG);
            }
        }

        /// <summary>
        /// Creates the counter at zero on first use and then adds one.
        /// </summary>
        private void AddLockValue(InputType value)
        {
            if (!mInputLockDic.ContainsKey(value))
            {
                mInputLockDic.Add(value, 0);
            }

            mInputLockDic[value]++;
        }

        /// <summary>
        /// Returns true when the flag may be unlocked: it was never locked, or its count reached
        /// zero. The count is clamped at 0, so extra unlocks do not build up a debt.
        /// </summary>
        private bool DelLockValue(InputType value)
        {
            if (!mInputLockDic.ContainsKey(value))
            {
                return true;
            }

            mInputLockDic[value]--;
            if (mInputLockDic[value] < 0)
                mInputLockDic[value] = 0;

            if (mInputLockDic[value] == 0)
            {
                return true;
            }

            return false;
        }

        public void SetAttackType(AttackType type)
        {
            if (mAttackController != null)
            {
                mAttackController.AttackType = type;
            }
        }

        /// <summary>
        /// 角色死亡时的处理,包含角色业务，解锁操作等
        /// </summary>
        public override void OnDie()
        {
            if (isdied)
                return;

            isdied = true;

            mCharacterMoveState.Lock();
            mMoveController.enabled = false;

            mAttackController.Unload();

            mAttackController.enabled = false;
            _animationContrl.OnDie();

            base.OnDie();

            LockMove(true, Vector3.zero);

            if (rigidbody != null)
                rigidbody.isKinematic = true;

            if (((PlayerBaseVo)_dataVo).sex == 1)
            {
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1105), gameObject);
            }
            else
            {
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1164), gameObject);
            }
            SceneManager.Instance.CurrentSence.OnPlayerDeath(Id);
        }

        /// <summary>
        /// Shows "current/total", for example "12/40", and passes both numbers to the joystick
        /// delegate. Nothing is sent when attackPanel is null.
        /// </summary>
        public void ShowBulletNum()
        {
            if (attackPanel != null)
            {
                attackPanel.UpdateBulletInfo(_currentWeapon.CurBullet.ToString() + "/" +
                                             _currentWeapon.TotalBullet.ToString());
                JoyDelegate.Instance.RunCRDDelegate(_currentWeapon.CurBullet, _currentWeapon.TotalBullet);
            }
        }

        /// <summary>
        /// Called when the reload finishes. It refills the magazine, resets the reload animation
        /// parameter, clears the reload flag and releases movement. If a stop arrived during the
        /// reload, attacking ends instead of resuming.
        /// </summary>
        public override void ResetClip()
        {
            base.ResetClip();

            _currentWeapon.CurBullet = _currentWeapon.TotalBullet;
            ShowBulletNum();

            _animationContrl.SetInteger("reload", 0);

            isChangeClip = false;
            if (isStoped)
            {
                isInFire = false;
                _animationContrl.Attacking = false;
            }
            LockMove(false);
        }

        /// <summary>
        /// 外部传入角色状态
        /// </summary>
        /// <param name="angle"></param>
        public void SendFireStatus(float angle)
        {
            OnFire(angle);
            return;
        }

        public override void ShowProgressBar(bool isShow)
        {
            //角色不需要显示血条
        }

        /// <summary>
        /// Removes the target-finding delegate so the shared weapon delegate no longer calls into a
        /// destroyed character.
        /// </summary>
        public override void Destroy()
        {
            DelegateWeapon.Instance.RemoveFindTarget(FindAttackTarget);

            base.Destroy();
        }

        #region  AI models  自动战斗的动作集合
        // 代理表现
        public PlayerAIController mPlayerAIController;
        NavMeshAgent navMeshAgent;

        /// <summary>
        /// Auto-battle movement. Nothing moves during a skill or while a skill action or hit is
        /// playing. An active attack is stopped first, then the agent steers to the target.
        /// </summary>
        public override void DoMove(Vector3 target)
        {
            if (isSkilling)
                return;
            // 使用技能时 停止移动 除非技能会导致角色位移发生

            if (_skillAct.playing || _skillHit.playing)
                return;

            if (!isStoped)
            {
                StopAttack();
            }

            _animationContrl.Move(MOVE_TYPE.RUN);
            mPlayerFaceState.StopAttack();
            navMeshAgent.SetDestination(target);
        }

        /// <summary>
        /// Acceleration is set back to 80 before stopping. A disabled or missing agent is left
        /// alone.
        /// </summary>
        public override void StopMove()
        {
            if (navMeshAgent != null && navMeshAgent.enabled)
            {
                navMeshAgent.acceleration = 80;
                navMeshAgent.Stop();
            }
        }

        bool shutting;
        /// <summary>
        /// Auto-battle fire. Its gates are similar to OnFire, but an empty magazine starts the
        /// reload without locking movement. This path skips the expression and charge handling.
        /// </summary>
        public override void DoAttack()
        {
            if (isSkilling)
                return;

            isStoped = false;

            if (isChangeClip)
                return;

            if (_skillAct.playing)
            {
                if (!isInFire)
                    return;
            }

            if (_currentWeapon.CurBullet == 0)
            {
                _animationContrl.Attacking = true;
                isChangeClip = true;
                _skillAct.Stop();
                _skillAct.ChangeClip(wtypeVo.changeClipId);
                return;
            }

            //发射效率
            shutting = _weaponType != 101 || !_skillAct.playing;
            if(shutting)
            {
                if (_bulletSpeed > Time.time - _fireTime)//射速
                    return;

                _fireTime = Time.time;
                _animationContrl.Attacking = true;
                isInFire = true;//攻击中（包括在换弹夹过程）
                _skillAct.UseAction(wtypeVo.skillid, weaponPos, firePos, _animationContrl.moving);
            }
        }

        /// <summary>
        /// Marks the stop and finishes any running reload at once through ResetClip before ending
        /// fire.
        /// </summary>
        public override void StopAttack()
        {
            isStoped = true;

            if (isChangeClip)
                ResetClip();

            StopFire();
        }
        #endregion

        /// <summary>
        /// 显示HUD飘字
        /// </summary>
        /// <param name="text"></param>
        private void ShowHUDText(string text)
        {
            ShowHUDText(text, new Color(251f / 255f, 216f / 255f, 96f / 255f));
        }

        /// <summary>
        /// 使用image显示
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fontType"></param>
        private void ShowHUDTextByFont(string text, int fontType)
        {
            ShowHUDText(text, Color.white, 0, 6, fontType);
        }
    }
}
