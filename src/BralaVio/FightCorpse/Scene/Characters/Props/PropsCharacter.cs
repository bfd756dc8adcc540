/*
 * Drives a destructible scene object that reacts to damage. Setting DataVo caches three hit ids
 * from the monster data. OnBleed picks a hit reaction from the remaining hp. The first hit that
 * takes hp to zero or below plays the death skill, disables the collider, spawns a possible drop
 * through DropManager and removes the object two seconds later. PropsHit and BaseAct are added in
 * Start, so hits must not arrive before Start has run.
 */
using UnityEngine;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene.Util;
using BralaVio.FightCorpse.Scene.Skill;
using BralaVio.FightCorpse.Scene.Maps;
using BralaVio.FightCorpse.Common;
using BrateLix;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Utils;
using BrateLix.Resources;
namespace BralaVio.FightCorpse.Scene.Characters.Props
{
    public class PropsCharacter : BrateLix.Scene.Characters.Character
    {
        private int sHitID;
        private int bHitID;
        private int dHitID;
        /// <summary>
        /// Guards the death path so that repeated lethal hits run it only once.
        /// </summary>
        private bool isDead;
        public PropsCharacter()
            : base()
        {
        }
        public override void Awake()
        {
            CreateFire();
        }
        public override void Start()
        {
            _skillHit = base.gameObject.AddComponent<PropsHit>();
            _skillAct = base.gameObject.AddComponent<BaseAct>();
        }
        public override LiveThingVo DataVo
        {
            set
            {
                _dataVo = value;
                if (_dataVo != null)
                {
                    _dataVo.character = this;
                    // The value must be a MonsterVo; any other LiveThingVo makes the as-cast null,
                    // and these reads then throw.
                    sHitID = (_dataVo as MonsterVo).dieHitId;
                    bHitID = sHitID + 1;
                    dHitID = (_dataVo as MonsterVo).critHitId;
                }
            }
            get
            {
                return _dataVo;
            }
        }
        public override void OnBleed(HitedVo hitedVo, bool isPlayer)
        {
            if (_dataVo == null || hitedVo == null) return;
            _dataVo.hp = hitedVo.hitedhp;
            if (_dataVo.hp <= 0)
            {
                if (!isDead)
                {
                    isDead = true;
                    _skillHit.Stop();
                    _skillAct.UseSkill(dHitID);
                    OnDie();
                }
            }
            else if (_dataVo.hp >= (int) (_dataVo.maxHp * 0.5f))
            {
                _skillHit.JustHit(sHitID);
            }
            else
            {
                _skillHit.JustHit(bHitID);
            }
        }
        public override void OnDie()
        {
            if (base.collider != null)
            {
                base.collider.enabled = false;
            }
            drop();
            NGUITools.SetLayer(base.gameObject, LayerMask.NameToLayer("DH"));
            // Destroy is called by name after 2 seconds, so the object stays in the scene that
            // long after death before its references are cleared.
            Invoke("Destroy", 2.0f);
        }
        public override void Destroy()
        {
            _skillHit = null;
            _dataVo = null;
            GameObject.Destroy(base.gameObject);
        }
        private void drop()
        {
            // DropUtils may return null, and then nothing is spawned.
            ItemVO itemVo = DropUtils.DropItem(DropManager.Instance.GetDropVOById(DropManager.Instance.dropId));
            if (itemVo != null)
            {
                showEffect(itemVo);
            }
        }
        private void showEffect(ItemVO itemVo)
        {
            // The drop model is spawned at this object's position and is registered with
            // DropManager only if an instance was actually created.
            GameObject effObj = ResourcesManager.Instance.InstantiateDrop(itemVo.modelId, this.transform.position);
            if (effObj != null)
            {
                DropManager.Instance.AddDropItem(effObj, itemVo);
            }
        }
    }
}
