/*
 * Base MonoBehaviour for scene combatants: combat data, skills, weapon, hits and death, and head
 * HUD. Awake fills in missing physics parts, a CharacterTran back-link and a fire point, then adds
 * two skill components: BaseAct plays the character's own skills and BaseHit plays reactions to
 * being hit. A hit runs OnBeHiter, then OnBleed (hp, floating damage, bar), then OnDie once hp
 * reaches zero, and only a survivor gets the buff and hit reaction. UI objects on the head are
 * kept in _headObjs, moved every LateUpdate by projecting a point above the head from the main
 * camera into the HUD camera, and destroyed with the character. Many virtual methods are empty
 * hooks for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene.Animations;
using BrateLix.Scene.Skill;
using BrateLix.Scene.State;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Weapon;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Effect;
using BralaVio.FightCorpse.Scene.Skill;

namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 场景角色基类：战斗数据、技能、武器、受击死亡、头顶 HUD
    /// </summary>
    public class Character : SenceObject
    {
        /// <summary>采集进度条的 HUD 预设</summary>
        public const string COLLECT_BAR = "CollectProBar";

        /// <summary>
        /// Cached transform, assigned in Awake.
        /// </summary>
        public Transform tr;
        /// <summary>子弹、特效发射点</summary>
        public Transform fireTrans;
        /// <summary>手中的枪</summary>
        public Transform gunTrans;
        public string NickName;
        public Color nickNameColor = Color.white;
        public CharacterType CharacterType;
        public bool isEnmeny;
        /// <summary>是否播放出生动作</summary>
        public bool isShowBirth;
        /// <summary>
        /// Set by UserSkill when a skill starts; cleared when UserSkill refuses and in OnDie.
        /// </summary>
        public bool isSkilling;
        /// <summary>
        /// Cleared by StopAttack and OnDie; this class never sets it.
        /// </summary>
        public bool isInFire;
        /// <summary>
        /// When true, every OnBleed also shows the head bar.
        /// </summary>
        public bool showBloodBar;
        public bool autoHiddenbooldbar = true;
        /// <summary>
        /// HUD prefab name under ResourcesManager.HUD_Prefab_Path; COLLECT_BAR makes the bar show
        /// in collect mode, and CheckHeadHUD nulls it if the prefab fails to load.
        /// </summary>
        public string hpBarName = "CharacterHeadHUD";
        /// <summary>
        /// Minimum head height: HeadUIPosition uses Max(_height, eyeHeight), so with _height 0 the
        /// HUD sits 2 units above the feet.
        /// </summary>
        public float eyeHeight = 2f;

        protected LiveThingVo _dataVo;
        protected BaseAnimationCtrl _animationContrl;
        /// <summary>
        /// Plays this character's own skills; added in Awake.
        /// </summary>
        protected BaseSkill _skillAct;
        /// <summary>
        /// Plays this character's reactions to being hit; added in Awake.
        /// </summary>
        protected BaseSkill _skillHit;
        /// <summary>
        /// Set by SwitchWeapon(int); CurBullet and ResetClip change its bullet count.
        /// </summary>
        protected BaseWeapon _currentWeapon;
        /// <summary>
        /// Last buff effect config from GetEffectMsg, replaced on every AddBuffer.
        /// </summary>
        protected BuffEffectVO _buffEffectVO;
        protected int _enmenyLayer;
        protected string _enmenyTag;
        /// <summary>头顶高度</summary>
        protected float _height;
        /// <summary>
        /// False until DoBirth runs or Start skips the birth; IsBirth is its inverse.
        /// </summary>
        protected bool birthed;
        protected bool isLockMove;

        /// <summary>
        /// Set in OnDie; nothing in this class clears it, so every guard on IsDeath stays shut
        /// afterwards.
        /// </summary>
        private bool _isDeath;
        /// <summary>
        /// Created lazily by CheckHeadHUD.
        /// </summary>
        private CharacterHeadHUD _headHUD;
        /// <summary>
        /// UI objects that follow the head; entries whose objects were destroyed are pruned each
        /// LateUpdate.
        /// </summary>
        private List<Transform> _headObjs = new List<Transform>();

        #region 属性
        public virtual LiveThingVo DataVo
        {
            get { return _dataVo; }
            // Besides storing the data, links it back to this character; assigning null leaves the
            // old data's back-link in place.
            set
            {
                _dataVo = value;
                if (_dataVo != null)
                {
                    _dataVo.character = this;
                }
            }
        }

        public BaseAnimationCtrl AnimationCtrl
        {
            get { return _animationContrl; }
        }

        public int EnmenyLayer
        {
            get { return _enmenyLayer; }
            set { _enmenyLayer = value; }
        }

        public string EnmenyTag
        {
            get { return _enmenyTag; }
            set { _enmenyTag = value; }
        }

        /// <summary>
        /// Base characters do not move; baseSpeed defaults to this value.
        /// </summary>
        public virtual float moveSpeed
        {
            get { return 0f; }
        }

        public virtual float baseSpeed
        {
            get { return moveSpeed; }
        }

        public bool IsDeath
        {
            get { return _isDeath; }
        }

        /// <summary>出生动作中</summary>
        public bool IsBirth
        {
            get { return !birthed; }
        }

        /// <summary>
        /// Only player data can carry the VIP flag; any other LiveThingVo gives false.
        /// </summary>
        public virtual bool isVip()
        {
            PlayerBaseVo player = _dataVo as PlayerBaseVo;
            return player != null && player.isVip;
        }
        #endregion

        #region 生命周期
        /// <summary>
        /// Components are added only when missing, so a prefab can bring its own; an added
        /// rigidbody has no gravity and frozen rotation and Y, so physics can only slide it across
        /// the plane.
        /// </summary>
        public virtual void Awake()
        {
            tr = transform;
            if (rigidbody == null)
            {
                Rigidbody body = gameObject.AddComponent<Rigidbody>();
                body.useGravity = false;
                body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
            }
            if (collider == null)
            {
                gameObject.AddComponent<CapsuleCollider>();
            }
            if (GetComponent<CharacterTran>() == null)
            {
                gameObject.AddComponent<CharacterTran>().character = this;
            }
            CreateFire();
            // Both skill components are added on every Awake, whatever the prefab already has.
            _skillAct = gameObject.AddComponent<BaseAct>();
            _skillHit = gameObject.AddComponent<BaseHit>();
        }

        public virtual void Start()
        {
            if (isShowBirth)
            {
                DoBirth();
            }
            else
            {
                //不播出生动作：与出生结束时一样打开碰撞体（怪物在 Awake 里关掉了它）
                if (collider != null)
                {
                    collider.enabled = true;
                }
                // With no birth to play, the character counts as born at once.
                birthed = true;
            }
        }

        /// <summary>
        /// 清掉到时的 BUFF
        /// </summary>
        public virtual void FixedUpdate()
        {
            // A buff expires once Time.time - gettime >= time: taken at t=10 with time 5, it is
            // removed at the first fixed step at or after t=15.
            if (_dataVo != null && _dataVo.buffers.Count > 0)
            {
                _dataVo.buffers.RemoveAll(delegate(BufferVO b) { return Time.time - b.gettime >= b.time; });
            }
        }

        /// <summary>
        /// 头顶 HUD 跟随角色
        /// </summary>
        private void LateUpdate()
        {
            // A destroyed Unity object compares equal to null, so objects destroyed elsewhere drop
            // out of the list here.
            _headObjs.RemoveAll(delegate(Transform t) { return t == null; });
            if (_headObjs.Count == 0 || UnityEngine.Camera.main == null || HUDManager.mHUDCamera == null)
            {
                return;
            }
            // One projection is shared, so all head objects stack at the same point.
            Vector3 pos = HeadUIPosition(0f);
            foreach (Transform t in _headObjs)
            {
                t.position = pos;
            }
        }

        /// <summary>
        /// 头顶（再高 offset）在 UI 相机中的位置
        /// </summary>
        private Vector3 HeadUIPosition(float offset)
        {
            // Point above the feet at the head height plus offset; its main-camera viewport
            // coordinates are turned into a HUD-camera world point, with z zeroed to keep it on
            // the UI plane.
            Vector3 view = UnityEngine.Camera.main.WorldToViewportPoint(transform.position + Vector3.up * (Mathf.Max(_height, eyeHeight) + offset));
            Vector3 pos = HUDManager.mHUDCamera.ViewportToWorldPoint(view);
            pos.z = 0f;
            return pos;
        }

        /// <summary>
        /// 挂上一个状态组件并设为自己的
        /// </summary>
        public T AddState<T>() where T : BaseCharacterState
        {
            // Each call adds a new component, even if one of the same type is already there.
            T state = gameObject.AddComponent<T>();
            state.owner = this;
            return state;
        }

        /// <summary>
        /// 出生动作，子类播放完后置 birthed
        /// </summary>
        public virtual void DoBirth()
        {
            // The base version only marks the birth as done; Start calls it when isShowBirth is
            // set.
            birthed = true;
        }

        /// <summary>
        /// 创建发射点
        /// </summary>
        public virtual void CreateFire()
        {
            // An fireTrans already assigned is kept; otherwise a child with identity local
            // transform is made at the character's origin, so it moves with the character.
            if (fireTrans != null)
            {
                return;
            }
            fireTrans = new GameObject("fireTrans").transform;
            fireTrans.parent = transform;
            fireTrans.localPosition = Vector3.zero;
            fireTrans.localRotation = Quaternion.identity;
            fireTrans.localScale = Vector3.one;
        }

        /// <summary>
        /// 角色移除时头顶 HUD 一起移除
        /// </summary>
        private void OnDestroy()
        {
            // Head objects are parented to the HUD panel, not to the character, so they must be
            // destroyed here.
            foreach (Transform t in _headObjs)
            {
                if (t != null)
                {
                    UnityEngine.Object.Destroy(t.gameObject);
                }
            }
            _headObjs.Clear();
        }
        #endregion

        #region 控制
        /// <summary>
        /// 技能结束、出生完成时解锁
        /// </summary>
        public void UnLockEvent()
        {
            // Clears the move lock and every input flag together.
            LockMove(false);
            UnLockPlayerInput(InputType.ALL);
        }

        public virtual void LockPlayerInput(InputType value)
        {
        }

        public virtual void UnLockPlayerInput(InputType value)
        {
        }

        public void LockMove(bool isLock)
        {
            LockMove(isLock, Vector3.zero);
        }

        /// <summary>
        /// Locking also halts current motion through StopMove.
        /// </summary>
        public virtual void LockMove(bool isLock, Vector3 newPosition)
        {
            isLockMove = isLock;
            if (isLock)
            {
                StopMove();
            }
        }

        public virtual void DoMove(Vector3 target)
        {
        }

        public virtual void StopMove()
        {
            // Velocity is only written on a non-kinematic body.
            if (rigidbody != null && !rigidbody.isKinematic)
            {
                rigidbody.velocity = Vector3.zero;
            }
            if (_animationContrl != null)
            {
                _animationContrl.StopMove();
            }
        }

        /// <summary>
        /// 摇杆松开
        /// </summary>
        public virtual void OnStopMove()
        {
            // Unlike StopMove, leaves the rigidbody velocity as it is and only stops the move
            // animation.
            if (_animationContrl != null)
            {
                _animationContrl.StopMove();
            }
        }

        public virtual void SetPosition(Vector3 newPosition)
        {
            transform.position = newPosition;
        }

        public virtual void LookTo(Vector3 point)
        {
            // Height is dropped so only yaw changes; a point at the character's own spot leaves
            // rotation unchanged.
            Vector3 dir = point - transform.position;
            dir.y = 0f;
            if (dir != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(dir);
            }
        }

        /// <summary>
        /// AI 攻击前转向目标
        /// </summary>
        public virtual void RotateTo(Vector3 targetPosition, Vector3 pos, float speed)
        {
            // Direction is taken from pos rather than the transform, flattened to yaw and applied
            // at once.
            Vector3 dir = targetPosition - pos;
            dir.y = 0f;
            if (dir != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(dir);
            }
        }

        /// <summary>
        /// 是否已对准目标
        /// </summary>
        public virtual bool IsAiming(Vector3 targetPosition)
        {
            Vector3 dir = targetPosition - transform.position;
            dir.y = 0f;
            // Aimed when the horizontal angle to the target is under 10 degrees, or when standing
            // on it; a target 45 degrees off gives false.
            return dir == Vector3.zero || Vector3.Angle(transform.forward, dir) < 10f;
        }
        #endregion

        #region 攻击
        public virtual void DoAttack()
        {
        }

        public virtual void StopAttack()
        {
            isInFire = false;
            if (_animationContrl != null)
            {
                _animationContrl.StopAttack();
            }
        }

        public virtual void OnFire(float rote)
        {
        }

        /// <summary>
        /// 停止开火，技能不打断
        /// </summary>
        public virtual void StopFire()
        {
            // Only a playing act that is not a skill is stopped, so plain firing ends but a skill
            // plays on.
            if (_skillAct != null && _skillAct.playing && !_skillAct.IsInSkill)
            {
                _skillAct.Stop();
            }
        }

        /// <summary>
        /// 射出一发子弹
        /// </summary>
        public virtual void CurBullet()
        {
            // Bullet count never goes below 0; with no weapon nothing happens.
            if (_currentWeapon != null && _currentWeapon.CurBullet > 0)
            {
                _currentWeapon.CurBullet--;
            }
        }

        /// <summary>
        /// 换完弹夹
        /// </summary>
        public virtual void ResetClip()
        {
            if (_currentWeapon != null)
            {
                // Refills the clip to the weapon's total.
                _currentWeapon.CurBullet = _currentWeapon.TotalBullet;
            }
        }

        public void UserSkill(SkillVo skillVo)
        {
            // A null skill, a dead character or a missing act component refuses the skill and
            // clears isSkilling.
            if (skillVo == null || IsDeath || _skillAct == null)
            {
                isSkilling = false;
                return;
            }
            isSkilling = true;
            _skillAct.UseSkill(skillVo);
        }

        public virtual void UserSkill(int skillId, int level)
        {
            // The level is written onto the looked-up object; an unknown id passes null on and
            // leaves isSkilling false.
            SkillVo skillVo = SkillManager.Instance.GetSkillVOByTypeId(skillId);
            if (skillVo != null)
            {
                skillVo.level = level;
            }
            UserSkill(skillVo);
        }

        /// <summary>
        /// 换武器：武器数据和它的动画控制器
        /// </summary>
        public virtual void SwitchWeapon(int id)
        {
            // Without a weapon manager, neither the weapon nor the controller changes.
            WeaponManager manager = SceneManager.Instance.WeaponManager;
            if (manager == null)
            {
                return;
            }
            _currentWeapon = manager.GetWeaponById(id);
            PlayerBaseVo player = _dataVo as PlayerBaseVo;
            // The animation controller depends on weapon id and sex; non-player data uses 0.
            SwitchWeapon(manager.GetAnimationControll(id, player != null ? player.sex : 0));
        }

        public void SwitchWeapon(string controller)
        {
            // An empty controller name keeps the current one.
            if (_animationContrl != null && !string.IsNullOrEmpty(controller))
            {
                _animationContrl.SetController(controller);
            }
        }
        #endregion

        #region 受击、BUFF、死亡
        /// <summary>
        /// 被技能打中
        /// </summary>
        public virtual void OnBeHiter(SkillVo skillvo, HitedVo hitedVo)
        {
            // Missing hit or data, or an already dead character, ignores the hit.
            if (hitedVo == null || _dataVo == null || IsDeath)
            {
                return;
            }
            // Damage goes first; the check after it keeps a character killed by this hit from
            // getting buffs or a hit reaction.
            OnBleed(hitedVo);
            if (IsDeath || skillvo == null)
            {
                return;
            }
            // Skill type 0 applies no buff.
            if (skillvo.type != 0)
            {
                AddBuffer(skillvo);
            }
            //技能中不被打断
            if (skillvo.hitid != 0 && _skillHit != null && !_skillHit.playing && (_skillAct == null || !_skillAct.IsInSkill))
            {
                _skillHit.UseSkill(skillvo);
            }
        }

        public virtual void OnBleed(HitedVo hitedVo)
        {
            OnBleed(hitedVo, false);
        }

        /// <summary>
        /// 扣血，isPlayer 为主角自己受伤
        /// </summary>
        public virtual void OnBleed(HitedVo hitedVo, bool isPlayer)
        {
            if (hitedVo == null || _dataVo == null || IsDeath)
            {
                return;
            }
            // Hp is taken directly from hitedhp rather than subtracting damage; damage only drives
            // the floating text.
            _dataVo.hp = hitedVo.hitedhp;
            if (hitedVo.damage > 0)
            {
                // Red when the main character is hurt, yellow for a crit, white otherwise; damage
                // of 0 shows no text.
                ShowHUDText("-" + hitedVo.damage, isPlayer ? Color.red : (hitedVo.isBaoji ? Color.yellow : Color.white));
            }
            SetProgressBar();
            if (showBloodBar)
            {
                ShowProgressBar(true);
            }
            // Runs once, because the IsDeath guard above blocks later calls.
            if (_dataVo.hp <= 0)
            {
                OnDie();
            }
        }

        public virtual void AddBuffer(SkillVo skillVO)
        {
            // Dead characters and skills without level data get no buff.
            if (skillVO == null || _dataVo == null || IsDeath)
            {
                return;
            }
            LevelVo levelVo = skillVO.levelVo();
            if (levelVo == null)
            {
                return;
            }
            // Any buff from the same skill id is removed first, so being hit again refreshes the
            // buff instead of stacking it.
            _dataVo.buffers.RemoveAll(delegate(BufferVO b) { return b.skillid == skillVO.skill_id; });
            // With effectCd of 0 or less no timed entry is kept, but the heal and the effect below
            // still apply.
            if (skillVO.effectCd > 0)
            {
                BufferVO buffer = new BufferVO();
                buffer.skillvo = skillVO;
                buffer.levelVo = levelVo;
                buffer.skillid = skillVO.skill_id;
                buffer.type = skillVO.type;
                buffer.time = skillVO.effectCd;
                buffer.gettime = Time.time;
                _dataVo.buffers.Add(buffer);
            }
            // Flat heal plus a percent of max hp, truncated: hp 50, pre_hp 10, maxHp 1000 gives 50
            // + 100 = 150.
            int heal = levelVo.hp + (int)(_dataVo.maxHp * levelVo.pre_hp * 0.01f);
            if (heal > 0)
            {
                _dataVo.ChangeHp(heal, true);
                SetProgressBar();
            }
            GetEffectMsg(skillVO);
            // An empty name or "0" means no effect.
            if (_buffEffectVO != null && !string.IsNullOrEmpty(_buffEffectVO.name) && _buffEffectVO.name != "0")
            {
                GameObject effect = EffectManager.Instance.ShowEffect(transform.position + _buffEffectVO.buffPos, _buffEffectVO.name, transform.forward, false);
                effect.transform.parent = transform;
                // The effect follows the character and stops after effectCd seconds, but at least
                // 1.
                effect.GetComponent<BasicEffect>().Stop(Mathf.Max(skillVO.effectCd, 1));
            }
        }

        /// <summary>
        /// 被动技能触发的 BUFF
        /// </summary>
        public void AddBuffer(SkillVo skillVO, bool isPassive)
        {
            AddBuffer(skillVO);
            if (isPassive)
            {
                PassiveHit(skillVO);
            }
        }

        /// <summary>
        /// 取 BUFF 特效配置
        /// </summary>
        protected virtual void GetEffectMsg(SkillVo skillVO)
        {
            _buffEffectVO = BuffEffectManager.Instance.GetBuffEffectVO(skillVO.buffEffect, 0);
        }

        /// <summary>
        /// 受击方被动技能的表现
        /// </summary>
        public void PassiveHit(SkillVo skillvo)
        {
            if (_skillHit != null)
            {
                _skillHit.Passive(skillvo);
            }
        }

        /// <summary>
        /// 攻击方被动技能的表现
        /// </summary>
        public void PassiveAct(SkillVo skillvo)
        {
            if (_skillAct != null)
            {
                _skillAct.Passive(skillvo);
            }
        }

        public virtual void OnDie()
        {
            // Flags are set first, then both skill components, movement and the head bar are shut
            // down.
            _isDeath = true;
            isInFire = false;
            isSkilling = false;
            if (_skillAct != null)
            {
                _skillAct.OnDie();
            }
            if (_skillHit != null)
            {
                _skillHit.OnDie();
            }
            StopMove();
            ShowProgressBar(false);
        }

        /// <summary>
        /// 死亡表现结束，从场景移除
        /// </summary>
        protected void OnEndDie()
        {
            // Removes this character from the scene by its Id.
            SceneManager.Instance.RemoveMonster(Id);
        }

        /// <summary>
        /// Halts movement and attack, then sets the victory animation flag.
        /// </summary>
        public void OnVictory()
        {
            StopMove();
            StopAttack();
            if (_animationContrl != null)
            {
                _animationContrl.SetBool("victory", true);
            }
        }

        /// <summary>
        /// 采集时站定
        /// </summary>
        public virtual void OnDoConllect()
        {
            StopMove();
        }
        #endregion

        #region 头顶 HUD
        public virtual void ShowProgressBar(bool isShow)
        {
            // Hiding when no HUD exists returns without creating one; showing creates it lazily.
            if (!isShow && _headHUD == null)
            {
                return;
            }
            CheckHeadHUD();
            if (_headHUD != null)
            {
                // The second argument is true only when the prefab is the collect bar.
                _headHUD.ShowProgressBar(isShow, hpBarName == COLLECT_BAR);
            }
        }

        public void SetProgressBar()
        {
            if (_headHUD != null && _dataVo != null && _dataVo.maxHp > 0)
            {
                // Float cast avoids integer division: 250 / 1000 gives 0.25, not 0; skipped when
                // maxHp is 0 or less.
                _headHUD.Progress = (float)_dataVo.hp / _dataVo.maxHp;
            }
        }

        private void CheckHeadHUD()
        {
            // Runs only once per character; a nulled hpBarName stops further attempts.
            if (_headHUD != null || string.IsNullOrEmpty(hpBarName))
            {
                return;
            }
            GameObject go = ResourcesManager.Instance.InstantiateGameObject(ResourcesManager.HUD_Prefab_Path + "/" + hpBarName);
            if (go == null)
            {
                // Clearing the name makes later calls return at the check above.
                hpBarName = null;
                return;
            }
            _headHUD = go.GetComponent<CharacterHeadHUD>();
            _headHUD.Owner = this;
            _headHUD.labName.text = NickName;
            _headHUD.labName.color = nickNameColor;
            // Registering in _headObjs makes LateUpdate keep it over the head.
            ShowHeadText(go);
            SetProgressBar();
        }

        /// <summary>
        /// 把一个 UI 对象挂到头顶
        /// </summary>
        public void ShowHeadText(GameObject go)
        {
            // Parented to the HUD panel at unit scale; without a panel it stays where it is but is
            // still tracked.
            if (HUDManager.windowsPanel != null)
            {
                go.transform.parent = HUDManager.windowsPanel.transform;
                go.transform.localScale = Vector3.one;
            }
            _headObjs.Add(go.transform);
        }

        /// <summary>
        /// 头顶弹出一个提示窗口（如属性变化）
        /// </summary>
        public void ShowPText(string text, string winName)
        {
            // The window comes from HUDManager; its first UILabel child gets the text.
            GameObject go = HUDManager.Instance.ShowWindow(winName);
            UILabel label = go.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = text;
            }
            ShowHeadText(go);
        }

        public void ShowHUDText(string text, Color color)
        {
            ShowHUDText(text, color, 0f, 1f, 0);
        }

        /// <summary>
        /// 头顶飘字
        /// </summary>
        /// <param name="offset">比头顶再高出的距离</param>
        /// <param name="life">显示时长（秒）</param>
        /// <param name="fontType">大于 0 用大号字</param>
        public void ShowHUDText(string text, Color color, float offset, float life, int fontType)
        {
            // A new label each call; it is placed once and not added to _headObjs, so it does not
            // follow the character, and it is destroyed after life seconds.
            GameObject go = new GameObject("HUDText");
            UILabel label = go.AddComponent<UILabel>();
            label.text = text;
            label.color = color;
            // Font size 32 when fontType is above 0, else 22.
            label.fontSize = fontType > 0 ? 32 : 22;
            if (HUDManager.windowsPanel != null)
            {
                go.transform.parent = HUDManager.windowsPanel.transform;
                go.transform.localScale = Vector3.one;
            }
            if (UnityEngine.Camera.main != null && HUDManager.mHUDCamera != null)
            {
                go.transform.position = HeadUIPosition(offset);
            }
            UnityEngine.Object.Destroy(go, life);
        }
        #endregion
    }
}
