/*
 * A pickup whose amount scales with the role's maxHp. It spins, plays its child particle after a
 * delay, and on touch shows its effect and sound before the base removes it.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Audio;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.Drop
{
    public class XueBaoItem : DropItem
    {
        private GameObject buff;
        public XueBaoItem()
            : base()
        {
        }
        void Update()
        {
            this.transform.Rotate(0, 5, 0);
        }
        public override void Awake()
        {
            // The prefab needs a child with this name, because SetParticle dereferences the lookup
            // directly.
            SetParticle("shangsheng");
            base.Awake();
        }
        public override int count
        {
            get
            {
                if (vo != null)
                {
                    // This is a truncated percentage of maxHp: num 5 with maxHp 2000 gives 100.
                    return (int)(vo.num * RoleManager.Instance.roleBaseInfo.maxHp * 0.01f);
                }
                return 0;
            }
        }
        public override int type
        {
            get
            {
                return 3;
            }
        }
        public override void OnTouch(Vector3 vet3)
        {
            buff = EffectManager.Instance.ShowEffect(vet3, "xuebaobz");
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1121), buff);
            base.OnTouch(vet3);
        }
    }
}
