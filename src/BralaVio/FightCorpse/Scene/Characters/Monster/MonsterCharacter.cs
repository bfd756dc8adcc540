/*
 * Runs a monster in a Unity scene from its MonsterVo data. Awake finds the current city and map,
 * sets the physics layers and adds the hurt, attack and AI states. Start passes the monster's
 * speeds and ranges to the AI and splits its skills into an active list and passive skills. At run
 * time the monster steers by rigidbody force and attacks with a random active skill. On death it
 * either summons another monster or drops loot, then finishes after a delay; RugbyBoss adds a
 * three-second entrance effect on birth.
 */
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Scene.Animations.Monster;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Skill;
using BralaVio.FightCorpse.Scene.NGUIEffect;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BrateLix.Net.Command;
using BrateLix.Net.Proto;
using BrateLix.Resources;
using System;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Items;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.Characters.Player;
using BrateLix.Scene.Map;
using BrateLix.Scene.Animations;


namespace BralaVio.FightCorpse.Scene.Characters.Monster
{
	public class MonsterCharacter : Character
	{
		/// <summary>
		/// Every use below checks this for null first, so while it is unset, OnFire, LookTo,
		/// SetPosition and LockMove skip the move-state part.
		/// </summary>
		public CharacterMoveState mCharacterMoveState;
		public MonsterHurtState mMonsterHurtState;
		public MonsterAttackState mMonsterAttackState;
		/// <summary>
		/// Awake creates this as a MonsterAIController, Start gives it its values and unlocks it,
		/// and LockMove and OnBleed drive it afterwards.
		/// </summary>
		public BaseAIController mEnemyMovementAI;

		protected List<SkillVo> _skillList;

		public List<SkillVo> SkillList
		{
			get { return _skillList; }
			set { _skillList = value; }
		}

		/// <summary>
		/// The cast needs DataVo to be a MonsterVo; any other LiveThingVo makes this getter throw
		/// InvalidCastException.
		/// </summary>
		public override float moveSpeed
		{
			get
			{
                return ((MonsterVo)DataVo).speed;
			}
		}
        /// <summary>
        /// DoMove divides moveSpeed by this to get the run animation speed: speed 6 with relSpeed 3
        /// plays the run at 2.
        /// </summary>
        public float relSpeed
        {
            get
            {
                return ((MonsterVo)_dataVo).relSpeed;
            }
        }


        /// <summary>
        /// 所在城市
        /// </summary>
        protected int cityId;
        /// <summary>
        /// 所在区域
        /// </summary>
        protected int mapId;

        protected CityVO cityvo;
        protected MapVO mapVO;

        /// <summary>
        /// City and map are read from the current scene before base.Awake runs, and mapVO is kept
        /// for the gold amount that drop() uses for chest monsters.
        /// </summary>
        public override void Awake()
		{
            this.nickNameColor = Color.red;
			
            cityId = SceneManager.Instance.CurSceneInfoVo.cityId;
            mapId = SceneManager.Instance.CurSceneInfoVo.id;

            cityvo = MapManager.Instance.GetCityVOById(cityId);
            mapVO = cityvo.GetMapVo(mapId);
			_animationContrl = new MonsterAnimationCtrl();
			_animationContrl.Initialize(this);

            base.Awake();

            gameObject.layer = LayerMask.NameToLayer("Monster");
            // The enemy mask ORs the Player and Robot layer bits, so the AI treats both as
            // targets; with layers 8 and 9 the mask is 256 | 512 = 768.
            _enmenyLayer = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Robot");
            _enmenyTag = "Player";

			mMonsterHurtState = AddState<MonsterHurtState>();
			mMonsterAttackState = AddState<MonsterAttackState>();
			showBloodBar = true;
            mEnemyMovementAI = AddState<MonsterAIController>();
            mEnemyMovementAI.canMove = true;

            // The capsule stays off until birth() turns it back on after the birth animation time.
            capsule = gameObject.GetComponent<CapsuleCollider>();
            if (capsule != null)
            {
                capsule.enabled = false;
            }
	    }

        private CapsuleCollider capsule;

		public MonsterAnimationCtrl AnimationContrl
		{
			get { return (MonsterAnimationCtrl)_animationContrl; }
			set
			{
				_animationContrl = value;
				if (_animationContrl != null)
				{
					_animationContrl.Initialize(this);
				}
			}
		}

		/// <summary>
		/// Start runs after Awake, so mEnemyMovementAI already exists here, and DataVo must already
		/// hold a MonsterVo for the casts below.
		/// </summary>
		public override void Start()
		{
			_dataVo.LType = LiveThingType.Monster;
            mEnemyMovementAI.moveSpeed = this.moveSpeed;
            mEnemyMovementAI.traceDistance = ((MonsterVo)DataVo).trace_area;
            mEnemyMovementAI.attackDistance = ((MonsterVo)DataVo).att_area;
            mEnemyMovementAI.attackSpeed = ((MonsterVo)DataVo).att_speed;
            mEnemyMovementAI.EnmenyLayer = _enmenyLayer;
            mEnemyMovementAI.EnmenyTag = _enmenyTag;
            mEnemyMovementAI.UnLock();
            // canMove is set to true in Awake, so this freeze only happens if something sets it to
            // false before Start runs.
            if (!mEnemyMovementAI.canMove)
            {
                rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                rigidbody.velocity = Vector3.zero;
            }

			// LookRotation uses the full vector to the player, so a height difference tilts the
			// monster as well as turning it.
			Quaternion toRotation = Quaternion.LookRotation(SceneManager.Instance.CurrentSence.Player.transform.position - tr.position, Vector3.up);
			tr.rotation = toRotation;

            // The list is rebuilt on each Start. Each skill gets its level from the monster's own
            // entry. Skills with acttype 1 go to the list that DoAttack picks from, and every
            // other found skill becomes a passive skill on the data object. Type ids with no
            // SkillVo are dropped.
            _skillList = new List<SkillVo>();
			MonsterVo mstVO = (MonsterVo) _dataVo;

            MstSkillVO mstslVO = null;
            foreach (int skilltypeid in mstVO.skillDic.Keys)
            {
                SkillVo skillvoTemp = SkillManager.Instance.GetSkillVOByTypeId(skilltypeid);
                if (skillvoTemp != null)
                {
                    mstslVO = mstVO.skillDic[skilltypeid];
                    skillvoTemp.level = mstslVO.level;
                    if (skillvoTemp.acttype == 1)
                    {
                        _skillList.Add(skillvoTemp);
                    }
                    else
                    {
                        _dataVo.AddPassiveSkill(skillvoTemp);
                    }
                }
            }
            base.Start();

            // The value "0" means no effect. If there is an effect, it is attached under the
            // B_root child with an identity local transform, and it is skipped when that child is
            // missing.
            string effectName = ((MonsterVo)DataVo).effect;
            if (effectName != "0")
            {
                Transform tran = this.transform.FindChild("B_root");
                if (tran != null)
                {
                    GameObject obj = ResourcesManager.Instance.InstantiateEffect(effectName, Vector3.one);
                    obj.transform.parent = tran;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                }
            }
		}

		/// <summary>
		/// The BirthSkill component runs the birth animation and reports unlocking through
		/// UnLockEvent. After retime seconds, birth() enables the collider and sets birthed, which
		/// AddBuffer requires.
		/// </summary>
		public override void DoBirth()
		{//做出生处理
			BirthSkill mSS = gameObject.AddComponent<BirthSkill>();
			
			mSS.unLockEvent = new DaleteUnLockCharacter(UnLockEvent);
			mSS.aniTime = ((MonsterVo)DataVo).retime;
			mSS.OnStart();

			// Invoke looks the method up by its name string, so renaming birth breaks this call
			// without a compile error.
			Invoke("birth", mSS.aniTime);
		}

		private void birth()
		{
			if (capsule != null)
			{
				capsule.enabled = true;
			}
			birthed = true;
		}

        /// <summary>
        /// Returns a flat push away from target whose size is size divided by 20 times the squared
        /// distance: at distance 2, that is 8 / 80 = 0.1 for size 8. Below about 0.022 units the
        /// divisor is set to 4.
        /// </summary>
        private Vector3 LenardJones(Vector3 target, float size)
        {
            var noo = transform.position - target;
            noo.y = 0;
            var epsilon = noo.sqrMagnitude * 20;
            if (epsilon <= 0.01f) epsilon = 4;
            return noo.normalized * (size / epsilon);
        }

		public override void DoMove(Vector3 target)
		{//做移动处理
			// The target is moved to the monster's own height so LookAt only turns it around the
			// vertical axis.
			Vector3 to = new Vector3(target.x, transform.position.y, target.z);

            this._animationContrl.Move(MOVE_TYPE.RUN, this.moveSpeed / relSpeed);
			transform.LookAt(to);
			// The force is the gap between the wanted and current velocity, with y zeroed, times
			// 50. If moveSpeed is 4 and the monster already moves forward at 1, it gets 150 units
			// of forward acceleration, and that shrinks as its speed nears 4.
			Vector3 velocity = transform.forward * moveSpeed;

            velocity -= rigidbody.velocity;
			velocity.y = 0f;
			rigidbody.AddForce(velocity * 50f, ForceMode.Acceleration);
		}

		public override void DoAttack()
		{//做攻击处理
			int count = _skillList.Count;

			if (count > 0)
			{
				// The integer overload of Random.Range excludes its maximum, so the index is in
				// 0..count-1. An empty skill list means no attack at all.
				int index = UnityEngine.Random.Range(0, count);

				if (index >= count)
				{
					index = count - 1;
				}

                UserSkill(_skillList[index]);
			}
		}

		protected override void GetEffectMsg(BrateLix.Scene.VO.Skill.SkillVo skillVO)
		{
            // The buff effect is found from the skill's buffEffect together with this monster's
            // effectType.
            this._buffEffectVO = BuffEffectManager.Instance.GetBuffEffectVO(skillVO.buffEffect, ((MonsterVo)_dataVo).effectType);
		}

		public override void OnFire(float rote)
		{
			if (mCharacterMoveState != null)
				mCharacterMoveState.AttackRoteTo((int)rote);
		}

		public override void LookTo(Vector3 point)
		{
			if (mCharacterMoveState != null)
				mCharacterMoveState.LookTo(point);
		}

		public override void SetPosition(Vector3 newPosition)
		{
			if (mCharacterMoveState != null)
				mCharacterMoveState.movementTarget = newPosition;

			// The transform is set directly rather than moved through the rigidbody.
			transform.position = newPosition;
		}

		public override LiveThingVo DataVo
		{
			get
			{
				return _dataVo;
			}
			set
			{
				// The base setter stores _dataVo first, then the six anti values are read through
				// the MonsterVo type and written to the LiveThingVo fields of the same names, and
				// the model height is copied. A value that is not a MonsterVo throws here.
				base.DataVo = value;
				if (_dataVo != null)
				{
					_dataVo.anti_1 = ((MonsterVo)_dataVo).anti_1;
					_dataVo.anti_2 = ((MonsterVo)_dataVo).anti_2;
					_dataVo.anti_3 = ((MonsterVo)_dataVo).anti_3;
					_dataVo.anti_4 = ((MonsterVo)_dataVo).anti_4;
					_dataVo.anti_5 = ((MonsterVo)_dataVo).anti_5;
					_dataVo.anti_6 = ((MonsterVo)_dataVo).anti_6;
					_height = ((MonsterVo)_dataVo).height;
				}
			}
		}

		public override void LockMove(bool isLock, Vector3 newPosition)
		{
			base.LockMove(isLock, newPosition);

			if (isLock)
			{
				if (mEnemyMovementAI != null)
				{
					mEnemyMovementAI.Lock();
				}
				if (mCharacterMoveState != null)
				{
					mCharacterMoveState.Lock();
					// A zero newPosition means keep the current movement target, so the world
					// origin itself can never be set as a target through this call.
					if (newPosition != Vector3.zero)
					{
						mCharacterMoveState.movementTarget = newPosition;
					}
				}
			}
			else
			{
				UnLock();
				
				if (mCharacterMoveState != null)
				{
					mCharacterMoveState.UnLock();
					if (newPosition != Vector3.zero)
						mCharacterMoveState.movementTarget = newPosition;
				}
					
			}
		}

        public override void OnBleed(BrateLix.Scene.VO.Fight.HitedVo hitedVo)
        {
            base.OnBleed(hitedVo);
            // Taking damage switches the AI on.
            mEnemyMovementAI.isActive = true;

            if (_dataVo != null)
            {
                most = (MonsterVo)_dataVo;
                if (most.brNames != null && most.brNames.Count > 0)
                {
                    // Each brBlood entry is a hp fraction, and the part named at the same index in
                    // brNames moves to the DH layer once hp falls to that fraction or below. With
                    // hp 400 of 1000 the ratio is 0.4, so a 0.5 threshold breaks its part and 0.3
                    // does not. brNames must be at least as long as brBlood.
                    for (int i = 0; i < most.brBlood.Count; i++)
                    {
                        if (most.brBlood[i]>=(float)most.hp/(float)most.maxHp)
                        {
                            broke = transform.Find(most.brNames[i]);
                            if (broke!=null)
                                   NGUITools.SetLayer(broke.gameObject, LayerMask.NameToLayer("DH"));
                        }
                    }
                }
            }
        }
        private MonsterVo most;
        private Transform broke;

		private void UnLock()
		{
			if (mEnemyMovementAI != null)
			{
				mEnemyMovementAI.UnLock();
			}
		}
        private bool isinDie = false;
        /// <summary>
        /// 客户端死亡
        /// </summary>
		public override void OnDie()
		{
            // The flag makes repeated death calls do nothing after the first.
            if (!isinDie)
            {
                isinDie = true;
                base.OnDie();
                MonsterVo vo = _dataVo as MonsterVo;
                // A monster with a summon type creates a new monster where it stands and ends
                // right away, with no drop, sound or death delay.
                if (vo.summon != 0)
                {
                    //召唤
                    SCMD12007 cmd = new SCMD12007();
                    cmd.c_typeId = vo.summon;
                    // The ushort casts drop the fractional part, so x 12.7 is sent as 12.
                    cmd.a_x = (ushort)transform.position.x;
                    cmd.b_y = (ushort)transform.position.z;
                    cmd.h_lev = (ushort)vo.lv;

                    SceneManager.Instance.OnAddMonster(cmd);
                    die();
                }
                else
                {
                    // The first capsule, box or sphere collider found is disabled so the corpse
                    // stops colliding.
                    Collider component = gameObject.GetComponent<CapsuleCollider>();
                    if (component == null)
                    {
                        component = gameObject.GetComponent<BoxCollider>();
                    }

                    if (component == null)
                    {
                        component = gameObject.GetComponent<SphereCollider>();
                    }

                    component.enabled = false;

                    bool isCrit = FightCalculate.KillMonster();
                    //掉落
                    drop();

                    if (vo != null)
                    {
                        if (vo.type == 1)
                        {//宝箱怪
                            // Chest monsters always count as a normal kill.
                            isCrit = false;
                        }
                        // A critical kill plays critHitId and a normal kill plays dieHitId; an id
                        // of 0 plays nothing.
                        int hitId = isCrit ? vo.critHitId : vo.dieHitId;

                        if (hitId != 0)
                        {//触发死亡动作
                            _skillHit.JustHit(hitId);
                        }

                        if (vo.dieSound != 0)
                        {
                            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(vo.dieSound), gameObject);
                        }
                        //死亡效果
                        if (isCrit || vo.deathTime == 0)
                        {
                            DelayDie();
                        }
                        else
                        {
                            Invoke("die", vo.deathTime);
                        }
                    }
                }
                // Both paths take the monster off the shared AI list and tell the scene it has
                // started dying.
                BaseAIController.monsterList.Remove(this);
                SceneManager.Instance.MonsterBeginDeath(Id);

                _animationContrl.OnDie();
            }
		}
        private void DelayDie()
        {
            //死亡效果
            NGUITools.SetLayer(this.gameObject, LayerMask.NameToLayer("DH"));
            Invoke("die", 3);
        }

		/// <summary>
		/// 添加Buffer
		/// </summary>
		/// <param name="skillVO"></param>
        public override void AddBuffer(SkillVo skillVO)
        {
            // Buffs are ignored until birth() has set birthed.
            if (!birthed || skillVO==null)
                return;
            base.AddBuffer(skillVO);
        }

		/// <summary>
		/// 死亡事件处理
		/// </summary>
		protected virtual void die()
		{
            if (this._dataVo != null)
            {
                this._dataVo.Clean();
            }
            EffectManager.Instance.PushEffect(dieEffect);
            OnEndDie();
		}
        protected GameObject dieEffect;

        private GameObject itemObj;

		/// <summary>
		/// 怪物死亡掉落清清算
		/// </summary>
        public void drop()
        {
            int type = ((MonsterVo)DataVo).type;

            if (type == 1)
            {//宝箱怪
              
					ItemVO itemVo = new ItemVO();
					itemVo.type = 1;
					itemVo.num = mapVO.gold;

					showEffect(itemVo);
            }
            else if (type == 5)
            {//柜子
               if (SceneManager.Instance.tdropList != null && SceneManager.Instance.tdropList.Count > 0)
                SceneManager.Instance.tdropList.RemoveAt(0);
            }

            if (type == 6 || type == 7 || type==8|| type==9)
            {//一定由服务器推送掉落
                SceneManager.Instance.CurrentSence.OtherDrop(this);
            }
            else
            {
                if (SceneManager.Instance.dropList != null && SceneManager.Instance.dropList.Count > 0)
                {
                    if (SceneManager.Instance.dropList[0] != 0)
                    {
                        // Only a nonzero head entry makes an item, using the current dropId's
                        // DropVO. A zero entry is still removed.
                        ItemVO vo = DropUtils.DropItem(DropManager.Instance.GetDropVOById(DropManager.Instance.dropId), SceneManager.Instance.dropList[0]);
                        if (vo != null)
                        {
                            showEffect(vo);
                        }
                    }
                    SceneManager.Instance.dropList.RemoveAt(0);
                }
            }
        }

		private void showEffect(ItemVO itemVo)
		{
			// The drop model appears at the monster's position and is registered with DropManager
			// only if it was created.
			itemObj = ResourcesManager.Instance.InstantiateDrop(itemVo.modelId, transform.position);

            if (itemObj != null && itemObj.transform != null)
			DropManager.Instance.AddDropItem(itemObj, itemVo);
		}

        private void showEffect(TDropVO tdVo)
        {
            if (tdVo != null)
            {
                DropVO dVo = DropManager.Instance.GetDropVOById(tdVo.drop_id);
                if (dVo != null)
                {
                     // Drops with a price above 0 are not shown here.
                     if (dVo.price > 0)
                     {
                         return;
                     }
                    itemObj = ResourcesManager.Instance.InstantiateDrop(dVo.modelId, transform.position);

                    if (itemObj != null)
                    {
                        // The clone keeps the server key, and its items keep only those whose id
                        // appears in itemStr: with "3|7", items 3 and 7 are kept. An id that
                        // appears twice is added twice, and a part that is not a number makes
                        // int.Parse throw.
                        DropVO dpVo = dVo.Clone();
                        dpVo.id = tdVo.drop_id;
                        dpVo.serverKey = tdVo.code;
                        dpVo.items = new List<ItemVO>();
                        String[] idArray = tdVo.itemStr.Split('|');

                        foreach(ItemVO vo in dVo.items)
                        {
                            for (int i = 0; i < idArray.Length; i++)
                            {
                                if (vo.id == int.Parse(idArray[i]))
                                {
                                    dpVo.items.Add(vo);
                                }
                            }
                        }

                        DropManager.Instance.AddDropItem(itemObj, dpVo);
                    }
                }
            }
        }
        
        private Vector3[] GetPath(Vector3 vet3)
        {
            // Returns three points at the same x and z with heights 1, 2 and 0, in that order.
            Vector3[] vets = new Vector3[3];
            vets[0] = new Vector3(vet3.x, 1, vet3.z);
            vets[1] = new Vector3(vet3.x, 2, vet3.z);
            vets[2] = new Vector3(vet3.x, 0, vet3.z);
            return vets;
        }
        public override void SwitchWeapon(int id)
        {
            base.SwitchWeapon(id);
            SwitchWeapon(((MonsterVo)_dataVo).control);
        }
	}

	/*
	 * BOSS类
	 */

	public class RugbyBoss : MonsterCharacter
	{
		/// <summary>
		/// eyeHeight is set before base.Awake, and the blood bar is turned off after
		/// MonsterCharacter.Awake has turned it on.
		/// </summary>
		public override void Awake()
		{
			eyeHeight = 3.0f;
			base.Awake();
			showBloodBar = false;
		}

		public override void DoBirth()
		{
			// After the normal birth, the boss adds a spawn effect, the entrance panel and the
			// boss scene effect; pushBack undoes all three three seconds later.
			base.DoBirth();
			effect = EffectManager.Instance.ShowEffect(transform.position, "jiangshichusheng", Vector3.zero, false);
			//BOSS 出场：出场面板与遮罩，出生特效收起时结束
			DelegateFuben.Instance.RunAppear(true);
			SceneManager.Instance.CurrentSence.ShowBossEffect(true);

			Invoke("pushBack", 3.0f);
		}

		private void pushBack()
		{
			EffectManager.Instance.PushEffect(effect);
			DelegateFuben.Instance.RunAppear(false);
			SceneManager.Instance.CurrentSence.ShowBossEffect(false);
		}

		/// <summary>
		/// This holds the spawn effect so that pushBack can return it to EffectManager.
		/// </summary>
		private GameObject effect;
	}
}
