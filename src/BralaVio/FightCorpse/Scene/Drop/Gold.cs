/*
 * A spinning pickup that reports type 1, the same value as the base default. On touch it shows its
 * effect and sound, then the base stops the follow and removes it from DropManager.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Audio;

namespace BralaVio.FightCorpse.Scene.Drop
{
    public class Gold : DropItem
    {
        private GameObject jinbi;
        public Gold():base()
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
                return 1;
            }
        }
        public override void OnTouch(Vector3 vet3)
        {
            jinbi = EffectManager.Instance.ShowEffect(vet3, "jinbibz");
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1120), jinbi);
            base.OnTouch(vet3);
        }
    }
}
