/*
 * Drives a scene NPC whose behaviour is chosen by the integer npcDataVo.type. Type 0 gets the full
 * companion set-up: animation control, hurt, attack and die states, an NPCAIController that
 * follows the player, and a NavMeshAgent. Type 2 is marked as a trap and attacks on a timer. Type
 * 1 refills its own hp and type 3 fills a collect bar, both while the player stands within
 * timepos. DataVo must hold an NPCVo before Start, because Start, DoBirth and the death path read
 * the cached copy. Death runs only once, guarded by a flag, and ends in die, which reports the Id
 * to the current scene.
 */
using UnityEngine;
using BralaVio.FightCorpse.VO.Player;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.Animations;
using BralaVio.FightCorpse.Scene.Animations;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Scene.Animations.Monster;
using BralaVio.FightCorpse.Scene.Skill;
using System.Collections.Generic;
using BrateLix.Scene.Friend;
using BrateLix.Scene;
using BrateLix.Resources;
using BrateLix.Scene.Skill;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Audio;


namespace BralaVio.FightCorpse.Scene.Characters.NPC
{
    //npc的职责就是生成移动命令，换武器，攻击，受击，死亡
    public class NPCCharacter : Character
    {
        /// <summary>
        /// 移动状态
        /// </summary>
        public CharacterMoveState mCharacterMoveState;
        /// <summary>
        /// 受击状态
        /// </summary>
        public MonsterHurtState mMonsterHurtState;

        /// <summary>
        /// 攻击状态
        /// </summary>
        public MonsterAttackState mMonsterAttackState;

        /// <summary>
        /// 死亡状态
        /// </summary>
        public MonsterDieState mMonsterDieState;

        /// <summary>
        /// AI控制器
        /// </summary>
        public BaseAIController mAIController;

        /// <summary>
        /// Fetched only in the type-0 branch of Start and kept disabled until birth() runs, so the
        /// NPC takes no collisions before its birth animation ends.
        /// </summary>
        private CapsuleCollider capsule;
        /// <summary>
        /// Set only in the type-0 branch of Start; DoMove, StopMove and ResetNavMeshAgent all steer
        /// or toggle this agent.
        /// </summary>
        private NavMeshAgent navMeshAgent;
        /// <summary>
        /// Typed copy of DataVo cached in Start; FixedUpdate treats null as not started yet and
        /// skips its timed logic.
        /// </summary>
        private NPCVo npcDataVo;

        /// <summary>
        /// Holds only active skills (acttype 1), since passive ones are applied straight to the
        /// data object; DoAttack draws from it at random.
        /// </summary>
        protected List<SkillVo> _skillList;

        /// <summary>
        /// 可用技能列表
        /// </summary>
        /// <value>The skill list.</value>
        public List<SkillVo> SkillList
        {
            set { _skillList = value; }
            get { return _skillList; }
        }

        /// <summary>
        /// 物体速度
        /// </summary>
        /// <value>The move speed.</value>
        override public float moveSpeed { get { return ((NPCVo)DataVo).speed; } }
        //粘滞系数
        public float relSpeed
        {
            get
            {
                // DoMove divides moveSpeed by this to set the run animation rate, e.g. speed 4 and
                // relSpeed 2 play the run at rate 2.
                return npcDataVo.relSpeed;
            }
        }
        /// <summary>
        /// 怪物动画
        /// </summary>
        /// <value>The animation contrl.</value>
        public MonsterAnimationCtrl AnimationContrl
        {
            get { return (MonsterAnimationCtrl)_animationContrl; }
            // Assigning a controller binds it to this character at once; assigning null clears it
            // without initialising anything.
            set
            {
                _animationContrl = value;
                if (_animationContrl != null)
                {
                    _animationContrl.Initialize(this);
                }
            }
        }


        public override void Awake()
        {
            base.Awake();
            nickNameColor = Color.red;
            showBloodBar = true;
            // Putting the NPC on the Player layer groups it with the player's side, and the
            // Monster layer and tag below become the enemy filter handed to the AI controller in
            // Start.
            gameObject.layer = LayerMask.NameToLayer("Player");

            _enmenyLayer = LayerMask.NameToLayer("Monster");
            _enmenyTag = "Monster";
        }
        public override void Start()
        {
            // The cast requires DataVo to already hold an NPCVo; with null, the type checks below
            // throw.
            npcDataVo = (NPCVo)DataVo;

            // Type 2 is tagged as a trap and its hit is forced to 10000; every other type counts
            // as a friend.
            if (npcDataVo.type == 2)
            {
                _dataVo.LType = LiveThingType.Trap;
                npcDataVo.hit = 10000;
            }
            else
            {
                _dataVo.LType = LiveThingType.Friend;
            }
            //采集
            if (npcDataVo.type == 3)
            {
                // Collectibles swap the health bar for the collect progress bar, which FixedUpdate
                // fills while the player is near.
                hpBarName = "CollectProBar";
            }
            Quaternion lookAtTarget;
            // Only type 0 gets animation, combat states, AI and path-finding; the other types stay
            // where they were placed.
            if (npcDataVo.type == 0)
            {
                //先屏蔽碰撞
                capsule = gameObject.GetComponent<CapsuleCollider>();
                if (capsule != null)
                {
                    capsule.enabled = false;
                }

                _animationContrl = new MonsterAnimationCtrl();
                _animationContrl.Initialize(this);

                mMonsterHurtState = AddState<MonsterHurtState>();
                mMonsterAttackState = AddState<MonsterAttackState>();
                mMonsterDieState = AddState<MonsterDieState>();
                // The argument is irrelevant here, because SwitchWeapon always finishes on
                // npcDataVo.control.
                SwitchWeapon(0);

                mAIController = AddState<NPCAIController>();
                mAIController.canMove = true;
                mAIController.isMonster = false;
                mAIController.moveSpeed = moveSpeed;
                mAIController.attackDistance = npcDataVo.att_area;
                // Chasing starts at attack range plus the follow distance, e.g. att_area 3 and
                // followDistance 5 give a trace distance of 8.
                mAIController.traceDistance = mAIController.attackDistance + FriendManager.followDistance;
                mAIController.attackSpeed = npcDataVo.att_speed;
                mAIController.EnmenyLayer = _enmenyLayer;
                mAIController.EnmenyTag = _enmenyTag;
                mAIController.followTarget = SceneManager.Instance.CurrentSence.Player;

                // Releases the AI controller that was just added, so it can act as soon as it
                // runs.
                UnLock();

                // With every axis frozen, physics cannot push the NPC; its motion comes from the
                // NavMeshAgent.
                rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                rigidbody.velocity = Vector3.zero;

                navMeshAgent = GetComponent<NavMeshAgent>();
                // An existing agent keeps its own settings; these values are applied only to a
                // newly added one, whose speed is 2.5 times moveSpeed, e.g. 4 becomes 10.
                if (navMeshAgent == null)
                {
                    navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
                    navMeshAgent.stoppingDistance = FriendManager.NPCDistance;
                    navMeshAgent.speed = moveSpeed * 2.5f;
                    navMeshAgent.angularSpeed = 360f;
                    navMeshAgent.acceleration = 180f;
                }

                lookAtTarget = Quaternion.LookRotation(SceneManager.Instance.CurrentSence.Player.transform.position - tr.position, Vector3.up);
                tr.rotation = lookAtTarget;

                if (capsule != null)
                {
                    // Turns collision back on only if birth has already finished; otherwise
                    // birth() does it once the birth animation ends.
                    capsule.enabled = birthed;
                }

                showBloodBar = true;
                autoHiddenbooldbar = false;
                // The bar is kept visible because autoHiddenbooldbar was just turned off.
                ShowProgressBar(true);
            }

            // At most one skill comes from the data, at the configured level. An unknown skillid
            // leaves the list empty, so DoAttack does nothing.
            _skillList = new List<SkillVo>();
            SkillVo skillVo = SkillManager.Instance.GetSkillVOByTypeId(npcDataVo.skillid);
            if (skillVo != null)
            {
                skillVo.level = npcDataVo.skilllv;
                if (skillVo.acttype == 1)//主动
                    _skillList.Add(skillVo);
                else
                    _dataVo.AddPassiveSkill(skillVo);//被动 直接生效
            }
            base.Start();

            string effect = ((NPCVo)DataVo).effect;
            // An effect id of "0" means no effect. Any other id is parented under the B_root child
            // with an identity local transform, and nothing is attached if B_root is absent.
            if (effect != "0")
            {

                Transform b_root = transform.FindChild("B_root");
                if (b_root != null)
                {
                    GameObject effectObject = ResourcesManager.Instance.InstantiateEffect(effect, Vector3.one);
                    effectObject.transform.parent = b_root;
                    effectObject.transform.localScale = Vector3.one;
                    effectObject.transform.localPosition = Vector3.zero;
                    effectObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
            }
        }

        public override void DoBirth()
        {
            // Only type 0 plays a birth skill. birth() is invoked after the same retime seconds
            // the skill animates, so collision and buffs open exactly when the animation ends.
            if (npcDataVo.type == 0)
            {
                BirthSkill skill = gameObject.AddComponent<BirthSkill>();
                skill.unLockEvent = UnLockEvent;
                skill.aniTime = ((NPCVo)DataVo).retime;
                skill.OnStart();
                Invoke("birth", skill.aniTime);
            }
        }
        /// <summary>
        /// Ends the birth phase: enables the collider and sets birthed, which AddBuffer checks
        /// before accepting buffs.
        /// </summary>
        private void birth()
        {
            if (capsule != null)
            {
                capsule.enabled = true;
            }
            birthed = true;

        }
        Vector3 LenardJones(Vector3 target, float size)
        {
            Vector3 tmp = (transform.position - target);
            tmp.y = 0f;
            float distance = tmp.sqrMagnitude * 20;
            if (distance <= 0.01f)
            {
                distance = 4;
            }
            return tmp.normalized * (size / distance);
        }

        public override void DoMove(Vector3 target)
        {
            // Move commands are ignored while a skill action is playing, so a skill is never cut
            // short by movement.
            if (!_skillAct.playing)
            {
                //移动时中止攻击动作
                StopAttack();
                isInFire = false;
                _animationContrl.Move(MOVE_TYPE.RUN, (moveSpeed / relSpeed));
                if (navMeshAgent.enabled)//已经在寻路中 不需要继续 原因死亡之后会调用该方法
                {
                    // A disabled agent, for example during ResetNavMeshAgent's 0.2 s gap, gets no
                    // destination, while the run animation still starts.
                    navMeshAgent.SetDestination(target);
                }

            }
        }
        /// <summary>
        /// 停止移动
        /// </summary>
        public override void StopMove()
        {
            // Does nothing when the agent is missing or disabled; the move animation is stopped
            // only together with the agent.
            if (navMeshAgent != null && navMeshAgent.enabled)
            {
                navMeshAgent.Stop(true);
                _animationContrl.StopMove();
            }
        }

        /// <summary>
        /// 执行攻击动作
        /// </summary>
        public override void DoAttack()
        {
            // Picks a skill uniformly at random. Random.Range with ints excludes the upper bound,
            // so 3 skills give index 0 to 2; an empty list does nothing.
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


        /// <summary>
        /// 如果是热能箱等亮了后会爆炸的技术释放的buff效果不一样的
        /// </summary>
        /// <param name="skillVO"></param>
        protected override void GetEffectMsg(SkillVo skillVO)
        {
            // The buff is looked up by the skill's buffEffect together with this NPC's effectType,
            // so the same skill can give different buffs on different NPCs.
            _buffEffectVO = BuffEffectManager.Instance.GetBuffEffectVO(skillVO.buffEffect, ((NPCVo)_dataVo).effectType);
        }

        public override void OnFire(float rote)
        {
            if (mCharacterMoveState != null)
            {
                // The angle is truncated to whole degrees, e.g. 45.9 becomes 45; without a move
                // state this call does nothing.
                mCharacterMoveState.AttackRoteTo((int)rote);
            }
        }

        public override void LookTo(Vector3 point)
        {
            if (mCharacterMoveState != null)
            {
                mCharacterMoveState.LookTo(point);
            }
        }

        public override void SetPosition(Vector3 newPosition)
        {
            if (mCharacterMoveState != null)
            {
                // The move state's target is set to the new position along with the transform, so
                // both agree after the jump.
                mCharacterMoveState.movementTarget = newPosition;
            }
            transform.position = newPosition;
        }


        /// <summary>
        /// 获得的碰撞或者其他信息
        /// </summary>
        /// <value>The data vo.</value>
        override public LiveThingVo DataVo
        {
            set
            {
                // The value must be an NPCVo. After the base stores it, the six anti values and
                // the height are taken from the NPC data, and a null value skips this.
                base.DataVo = value;
                if (_dataVo != null)
                {
                    _dataVo.anti_1 = ((NPCVo)_dataVo).anti_1;
                    _dataVo.anti_2 = ((NPCVo)_dataVo).anti_2;
                    _dataVo.anti_3 = ((NPCVo)_dataVo).anti_3;
                    _dataVo.anti_4 = ((NPCVo)_dataVo).anti_4;
                    _dataVo.anti_5 = ((NPCVo)_dataVo).anti_5;
                    _dataVo.anti_6 = ((NPCVo)_dataVo).anti_6;

                    _height = ((NPCVo)_dataVo).height;
                }
            }
            get { return _dataVo; }
        }

        /// <summary>
        /// 锁定移动
        /// </summary>
        /// <param name="isLock">If set to <c>true</c> is lock.</param>
        public override void LockMove(bool isLock, Vector3 newPosition)
        {
            // Locking freezes both the AI controller and the move state, and unlocking releases
            // both. A newPosition of Vector3.zero means keep the current target, so the world
            // origin cannot be passed as a target.
            base.LockMove(isLock, newPosition);
            if (isLock)
            {
                if (mAIController != null)
                {
                    mAIController.Lock();
                }
                if (mCharacterMoveState != null)
                {
                    mCharacterMoveState.Lock();
                    if (newPosition != Vector3.zero)
                        mCharacterMoveState.movementTarget = newPosition;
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

        // 开始下达攻击命令
        public override void OnBleed(HitedVo hitedVo)
        {
            base.OnBleed(hitedVo);
            if (mAIController != null)
            {
                // Any hit wakes the AI controller, so a passive NPC starts reacting once it is
                // damaged.
                mAIController.isActive = true;
            }
            // 获得血量
            if (_dataVo != null && npcDataVo.brNames != null && npcDataVo.brNames.Count > 0)
            {
                for (int i = 0; i < npcDataVo.brBlood.Count; i++)
                {
                    if (npcDataVo.brBlood[i] >= ((float)npcDataVo.hp) / ((float)npcDataVo.maxHp))
                    {
                        Transform bodynode = transform.Find(npcDataVo.brNames[i]);
                        if (bodynode != null)
                        {
                             NGUITools.SetLayer(bodynode.gameObject,LayerMask.NameToLayer("DH"));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Collect progress for type 3, added every 0.1 s while the player is in range and reset to
        /// 0 when the player leaves.
        /// </summary>
        protected int curTimerHp;

        override public void OnBleed(HitedVo hitedVo, bool isPlayer)
        {
            // Collectibles ignore damage through this overload, since their hp is reused as
            // collect progress.
            if (npcDataVo.type != 3)
            {
                base.OnBleed(hitedVo, isPlayer);
            }
        }
        /// <summary>
        /// Earliest time for the next timed step in FixedUpdate: att_speed seconds apart for traps
        /// and 0.1 s apart for the proximity logic.
        /// </summary>
        protected float nextAITime = 0;
        private void UnLock()
        {
            if (mAIController != null)
            {
                mAIController.UnLock();
            }
        }
        /// <summary>
        /// Set on the first OnDie so later calls cannot repeat the drop, sound and scene
        /// notification.
        /// </summary>
        private bool isinDie;
        public override void OnDie()
        {
            //捕获技能摧毁怪物的时候也回产生死亡操作，会爆出物品增加玩家经验,所以增加此标识限制
            if (!isinDie)
            {
                isinDie = true;
                base.OnDie();
                NPCVo npcVo = _dataVo as NPCVo;
                // Summoned NPCs skip the collider, drop, sound and delay, and go straight to die.
                if (npcVo.summon != 0)
                {
                    //直接销毁
                    die();
                }
                else
                {
                    // Looks for a capsule, then a box, then a sphere collider, and disables the
                    // first one found so the corpse stops colliding.
                    Collider collider = gameObject.GetComponent<CapsuleCollider>();
                    if (collider == null)
                    {
                        collider = gameObject.GetComponent<BoxCollider>();
                    }
                    if (collider == null)
                    {
                        collider = gameObject.GetComponent<SphereCollider>();
                    }
                    collider.enabled = false;
                    //                 物品掉落
                    drop();
                    if (npcVo != null)
                    {
                        if (npcVo.dieSound != 0)
                        {
                            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(npcVo.dieSound), gameObject);
                        }
                        // A deathTime of 0 means the short default: move to the DH layer and die
                        // after 0.5 s. Otherwise die runs after deathTime seconds.
                        if (npcVo.deathTime == 0)
                        {
                            DelayDie();
                        }
                        else
                            Invoke("die", npcVo.deathTime);

                    }
                }

                if (npcDataVo.type == 0)
                {
                    // Only type 0 has an animation controller created in Start, so only it plays a
                    // death animation.
                    _animationContrl.OnDie();
                }
                // Removing the NPC from the shared list keeps the AI from choosing a dead NPC as a
                // target.
                BaseAIController.playerList.Remove(this);
            }
        }

        private void DelayDie()
        {
              NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("DH"));
            Invoke("die", 0.5f);
        }

        override public void AddBuffer(SkillVo skillVO)
        {
            // Buffs are ignored until birthed is set, and a null skill is ignored too.
            if (!birthed || skillVO == null)
            {
                return;
            }
            base.AddBuffer(skillVO);

        }

        protected GameObject dieEffect;
        virtual protected void die()
        {
            // A pending agent re-enable is cancelled first so it cannot fire after the NPC has
            // died.
            CancelInvoke("EnableNavMeshAgent");
            if (_dataVo != null)
            {
                _dataVo.Clean();
            }
            if (mAIController != null)
            {
                mAIController.enabled = false;
            }
            EffectManager.Instance.PushEffect(dieEffect);
            // The scene learns of the death only here, after any deathTime or 0.5 s delay.
            SceneManager.Instance.CurrentSence.OnNPCDeath(Id);
        }

        public void drop()
        {
        }

        public override void SwitchWeapon(int id)//认为0武器是npc的默认武器
        {
            base.SwitchWeapon(id);
            // The first call applies the requested id and the second always overrides it with
            // npcDataVo.control, so that weapon is the one left equipped.
            base.SwitchWeapon(npcDataVo.control);
        }

        public override void FixedUpdate()
        {
            if (npcDataVo == null)
            {
                return;
            }
            // Traps fire every att_speed seconds, e.g. 1.5 gives one attack per 1.5 s, and then
            // skip the proximity logic.
            if (npcDataVo.type == 2 && Time.time > nextAITime)
            {

                nextAITime = Time.time + npcDataVo.att_speed;
                DoAttack();
            }
            else if (Time.time > nextAITime && npcDataVo.timepos > 0 && !SceneManager.Instance.CurrentSence.Player.IsDeath)
            {
                float dis = Vector3.Distance(SceneManager.Instance.CurrentSence.Player.transform.position, transform.position);
                if (dis < npcDataVo.timepos)
                {


                    // 采集
                    if (npcDataVo.type == 3)
                    {

                        // Each tick adds the timer hp rounded up, e.g. timerhp 2.5 adds 3, so
                        // maxHp 30 fills in 10 ticks, about one second.
                        curTimerHp += Mathf.CeilToInt(npcDataVo.timerhp);
                        _dataVo.hp = curTimerHp;
                        SetProgressBar();
                        if (_dataVo.hp >= _dataVo.maxHp)
                        {
                            // On completion the drop fires at the NPC's position and the component
                            // disables itself. The return also skips the throttle update and
                            // base.FixedUpdate for this step.
                            GetComponent<Drop.DropItem>().OnTouch(transform.position);
                            ShowProgressBar(false);
                            enabled = false;//已采集，本帧的下一次 FixedUpdate 不再采集
                            return;
                        }
                        else
                        {
                            ShowProgressBar(true);
                        }
                    }
                    else if (npcDataVo.type == 1)
                    {
                        // Type 1 regenerates toward maxHp and clamps any overshoot; the bar shows
                        // while healing and hides once full.
                        if (_dataVo.hp < _dataVo.maxHp)
                        {
                            _dataVo.hp += Mathf.CeilToInt(npcDataVo.timerhp);
                            if (_dataVo.hp > _dataVo.maxHp)
                            {
                                _dataVo.hp = _dataVo.maxHp;
                            }

                            SetProgressBar();
                            ShowProgressBar(true);
                        }
                        else
                        {
                            SetProgressBar();
                            ShowProgressBar(false);
                        }
                    }
                }
                else
                {
                    if (npcDataVo.type == 3)
                    {
                        // Leaving range throws away partial collect progress, so collecting
                        // restarts from zero.
                        curTimerHp = 0;
                        _dataVo.hp = curTimerHp;
                        SetProgressBar();
                        ShowProgressBar(false);
                    }
                }
                // Throttles proximity checks to once every 0.1 s of game time.
                nextAITime = Time.time + 0.1f;

            }
            base.FixedUpdate();
        }

        public void ResetNavMeshAgent()
        {
            // Cancelling the earlier pending call means repeated resets push the re-enable back to
            // 0.2 s after the latest one.
            CancelInvoke("EnableNavMeshAgent");
            navMeshAgent.enabled = false;
            Invoke("EnableNavMeshAgent", 0.2f);
        }

        private void EnableNavMeshAgent()
        {
            navMeshAgent.enabled = true;
        }
    }
}
