/*
 * Plays a configured sound on a game object through that object's AudioSource, adding one when it
 * is absent, and stops it again. The clip is loaded from Resources under Sounds/ by the config's
 * name. Looping sounds take their mute state from the background-music switch and all others from
 * the effect switch. With one source per object, playing a new sound replaces the previous clip.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene.Main;

namespace BralaVio.FightCorpse.Audio
{
    /// <summary>
    /// 在对象上播放和停止音效
    /// </summary>
    public class AudioManager
    {
        private static readonly AudioManager _instance = new AudioManager();
        public static AudioManager Instance { get { return _instance; } }

        public void PlaySound(AudioVO vo, GameObject go)
        {
            if (vo == null || go == null) return;
            AudioSource source = go.GetComponent<AudioSource>();
            if (source == null)
            {
                source = go.AddComponent<AudioSource>();
            }
            source.clip = UnityEngine.Resources.Load<AudioClip>("Sounds/" + vo.name);
            source.loop = vo.loop;
            source.mute = vo.loop ? SoundManager.Instance.StopBg : SoundManager.Instance.StopEffect;
            source.Play();
        }

        public void StopSound(GameObject go)
        {
            if (go == null) return;
            AudioSource source = go.GetComponent<AudioSource>();
            if (source != null)
            {
                source.Stop();
            }
        }
    }
}
