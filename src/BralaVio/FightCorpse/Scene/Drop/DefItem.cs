/*
 * A pickup whose amount scales with the role's defence. It spins, plays its child particle after a
 * delay, and on touch shows its effect and sound before the base removes it.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Configs;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.Drop
{
    public class DefItem:DropItem
    {
        private GameObject buff;
        public DefItem()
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
                    // This is a truncated percentage of def: num 20 with def 150 gives 30.
                    return (int)(vo.num * RoleManager.Instance.roleBaseInfo.def * 0.01f);
                }
                return 0;
            }
        }
        public override int type
        {
            get
            {
                return 4;
            }
        }
        public override void OnTouch(Vector3 vet3)
        {
            buff = EffectManager.Instance.ShowEffect(vet3, "FYbuffbz");
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1121),buff);
            base.OnTouch(vet3);
        }
    }
}
