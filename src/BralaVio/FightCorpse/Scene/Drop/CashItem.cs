/*
 * A spinning pickup that reports type 7. Touching it shows an effect, plays a sound on that effect
 * object and then leaves removal to DropManager through the base OnTouch.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Audio;

namespace BralaVio.FightCorpse.Scene.Drop
{
    public class CashItem : DropItem
    {
        private GameObject box;
        public CashItem():base()
        {
        }
        void Update()
        {
            // Turns 5 degrees around Y each frame, so the spin speed depends on the frame rate.
            this.transform.Rotate(0, 5, 0);
        }
        public override int type
        {
            get
            {
                return 7;
            }
        }
        public override void OnTouch(Vector3 vet3)
        {
            box = EffectManager.Instance.ShowEffect(vet3, "zuanshibz");
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1120), box);
            base.OnTouch(vet3);
        }
    }
}
