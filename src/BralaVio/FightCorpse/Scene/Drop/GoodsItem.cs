/*
 * A spinning pickup that reports type 6. On touch it shows an effect, plays a sound on it and lets
 * the base OnTouch remove it through DropManager.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Audio;

namespace BralaVio.FightCorpse.Scene.Drop
{
    public class GoodsItem : DropItem
    {
        private GameObject box;
        public GoodsItem():base()
        { 
        }
        void Update()
        {
            this.transform.Rotate(0, 5, 0);
        }
        public override int type
        {
            get
            {
                return 6;
            }
        }
        public override void OnTouch(Vector3 vet3)
        {
            box = EffectManager.Instance.ShowEffect(vet3, "jinbibz");
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1123), box);
            base.OnTouch(vet3);
        }
    }
}
