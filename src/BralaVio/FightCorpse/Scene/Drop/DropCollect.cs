/*
 * A collectable that arcs down like other drops but never follows the player. Touching it reports
 * the pickup and dataId to the current scene and shows a HUD message on the player.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Audio;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.Scene.Drop
{
    public class DropCollect : DropItem
    {
        private GameObject jinbi;
        public int dataId;
        public DropCollect() : base()
        {
        }
        /// <summary>
        /// Replaces the base Awake without calling it, so BeginFollow is never scheduled and the
        /// item stays where the arc ends.
        /// </summary>
        public override void Awake()
        {
            if (GetComponent<DropItemType>() == null)
            {
                gameObject.AddComponent<DropItemType>().classType = this;
            }
            float time = 0.6f;
            iTween.MoveTo(gameObject, iTween.Hash("path", GetPath(transform.position), "time", time, "easetype", iTween.EaseType.linear));
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1177), gameObject);
        }
        void Update()
        {
            this.transform.Rotate(0, 5, 0);
        }
        public override int type
        {
            get
            {
                return 11;
            }
        }
        public override void OnTouch(Vector3 vet3)
        {
            jinbi = EffectManager.Instance.ShowEffect(vet3, "jinbibz");
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1141), jinbi);
            SceneManager.Instance.CurrentSence.OnPickupObject(this);
            // dataId is public and has to be assigned by whatever spawns this item; otherwise
            // OnNPCDeath receives 0.
            SceneManager.Instance.CurrentSence.OnNPCDeath(dataId);
            SceneManager.Instance.CurrentSence.Player.ShowHUDText("[33ffff]收集成功[-]", Color.white);
        }
    }
}
