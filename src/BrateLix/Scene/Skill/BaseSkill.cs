/*
 * Shared base for skill behaviours on a character. On Awake it caches the Character and its unlock
 * callback. It exposes that character's mount points, enemy layer and tags, and keeps the playing,
 * lock and stop flags. UseSkill records the current skill, LockCharacter freezes movement, and
 * Stop or Reset clear the state and release the lock exactly once. Helpers set Animator parameters
 * from config strings and resolve hit colliders to living target characters.
 */
using UnityEngine;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.Scene.Effect;

namespace BrateLix.Scene.Skill
{
    /// <summary>
    /// 技能结束时解锁角色
    /// </summary>
    public delegate void DaleteUnLockCharacter();

    /// <summary>
    /// 技能基类：动作(BaseAct)与受击(BaseHit)共用的技能数据、角色挂点和目标查找
    /// </summary>
    public class BaseSkill : MonoBehaviour
    {
        public bool playing;
        public int SkillID;
        public DaleteUnLockCharacter unLockEvent;

        protected Character character;
        protected SkillVo _skillVO;
        protected GoodsBasic goodBasic;
        protected bool _islock;
        protected bool _isstop;
        protected int step;
        protected int start;
        protected int end;
        protected GameObject _effObj;
        protected BasicEffect _effect;
        private Animator _animator;

        private void Awake()
        {
            // The Character must sit on the same GameObject. The properties below read it
            // directly, so they need it to exist.
            character = GetComponent<Character>();
            if (character != null)
            {
                // The unlock callback is captured once here; Stop invokes this captured delegate.
                unLockEvent = character.UnLockEvent;
            }
        }

        #region 角色挂点
        /// <summary>子弹、特效的发射点</summary>
        protected Transform fireTrans
        {
            get { return character.fireTrans; }
        }

        /// <summary>枪口特效的挂点</summary>
        protected Transform gunTrans
        {
            // Characters without a dedicated gun mount use the fire point instead.
            get { return character.gunTrans != null ? character.gunTrans : character.fireTrans; }
        }

        /// <summary>换道具时隐藏的枪</summary>
        protected Transform gun
        {
            get { return gunTrans; }
        }

        /// <summary>攻击对象的层</summary>
        protected int layerMask
        {
            get { return character.EnmenyLayer; }
        }

        /// <summary>阻挡位移的地图层</summary>
        protected int layerMap
        {
            // This is a bitmask, not a layer index. For example, if the layer is number 8, the
            // mask is 256.
            get { return 1 << LayerMask.NameToLayer("mapsystem"); }
        }

        protected string enmenyTag
        {
            get { return character.EnmenyTag; }
        }

        protected string ownerTag
        {
            get { return character.tag; }
        }
        #endregion

        #region 技能接口
        public virtual void UseSkill(SkillVo skillVO)
        {
            _skillVO = skillVO;
            // A null skill clears the state: SkillID becomes 0 and playing becomes false.
            SkillID = skillVO != null ? skillVO.skill_id : 0;
            playing = skillVO != null;
        }

        public void UseSkill(int skillId)
        {
            // The id is resolved through SkillManager; an id it cannot resolve leads to the null
            // case above.
            UseSkill(SkillManager.Instance.GetSkillVOByTypeId(skillId));
        }

        /// <summary>
        /// 切换动作（换弹夹等，不是技能）
        /// </summary>
        public virtual void ChangeClip(int actId)
        {
            _isstop = false;
        }

        public virtual void JustAct(int actid)
        {
            ChangeClip(actid);
        }

        public virtual void JustHit(int hitid)
        {
        }

        /// <summary>
        /// 武器开火：武器的发射技能
        /// </summary>
        public virtual void UseAction(int skillid, Vector3 weaponPos, Vector3 firePos)
        {
            PlayerBaseVo player = character.DataVo as PlayerBaseVo;
            // Only player data carries a gun body; for any other character goodBasic is set to
            // null.
            goodBasic = player != null ? GoodsListManage.Instance.getBasicGood(player.gunBodyId) : null;
            UseSkill(skillid);
        }

        /// <summary>
        /// 边跑边开火
        /// </summary>
        public void UseAction(int skillid, Vector3 weaponPos, Vector3 firePos, bool moving)
        {
            UseAction(skillid, weaponPos, firePos);
        }

        /// <summary>
        /// 换武器，返回之后是否还要重建枪口特效
        /// </summary>
        public virtual bool ChangeWeapon(bool isChange)
        {
            return isChange;
        }

        public virtual bool IsInSkill
        {
            get { return playing; }
        }

        /// <summary>
        /// 被动技能生效时的表现
        /// </summary>
        public virtual void Passive(SkillVo skillVO)
        {
        }

        public virtual void OnDie()
        {
            Stop();
        }

        public virtual void Stop()
        {
            _isstop = true;
            playing = false;
            if (character != null)
            {
                character.isSkilling = false;
            }
            // The lock flag is cleared before the callback runs, so repeated Stop calls unlock the
            // character only once.
            if (_islock)
            {
                _islock = false;
                if (unLockEvent != null)
                {
                    unLockEvent();
                }
            }
        }

        /// <summary>
        /// 换枪后清掉当前技能
        /// </summary>
        public virtual void Reset()
        {
            Stop();
            // Stop runs first so that a held lock is released before the skill data is dropped.
            _skillVO = null;
            SkillID = 0;
            _effObj = null;
            _effect = null;
        }
        #endregion

        /// <summary>
        /// 施法时锁住角色移动
        /// </summary>
        protected virtual void LockCharacter()
        {
            // Setting _islock is what lets a later Stop release the movement lock.
            _islock = true;
            character.LockMove(true);
        }

        /// <summary>
        /// 设置 Animator 参数，值按整数、小数、布尔识别
        /// </summary>
        protected void SetAnimator(string key, string value)
        {
            if (_animator == null)
            {
                // The Animator is found among the children once and then cached.
                _animator = GetComponentInChildren<Animator>();
            }
            // An empty key or the key "0" means no parameter and is skipped.
            if (_animator == null || string.IsNullOrEmpty(key) || key == "0")
            {
                return;
            }
            int i;
            float f;
            bool b;
            // Parsing tries int, then float, then bool, so "1" sets an integer, "0.5" a float and
            // "true" a bool. A value that matches none of them is ignored.
            if (int.TryParse(value, out i))
            {
                _animator.SetInteger(key, i);
            }
            else if (float.TryParse(value, out f))
            {
                _animator.SetFloat(key, f);
            }
            else if (bool.TryParse(value, out b))
            {
                _animator.SetBool(key, b);
            }
        }

        /// <summary>
        /// 把生成的子弹放到发射点，朝向角色前方
        /// </summary>
        protected void TargetPos(Transform item, Vector3 pos)
        {
            item.position = pos;
            // Bullets take the owner's rotation, so they fly along the direction the character
            // faces.
            item.rotation = transform.rotation;
        }

        /// <summary>
        /// 碰撞体所属的活着的角色
        /// </summary>
        protected Character GetTargetCharacter(GameObject go)
        {
            Character target = go.GetComponent<Character>();
            if (target == null)
            {
                // Colliders on child objects find their owner through CharacterTran.
                CharacterTran tran = go.GetComponent<CharacterTran>();
                if (tran != null)
                {
                    target = tran.character;
                }
            }
            // The owner itself and dead characters are never returned as targets.
            if (target == null || target == character || target.IsDeath)
            {
                return null;
            }
            return target;
        }
    }
}
