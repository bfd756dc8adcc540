/*
 * Saves the music or effect setting through SoundManager, then mutes or unmutes the sources that
 * already exist.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene.Main
{
    /// <summary>
    /// 开关背景音乐（循环播放的声音）和音效（其余声音），作用于正在场上的声音
    /// </summary>
    public class SoundGlobalManager
    {
        private static readonly SoundGlobalManager _instance = new SoundGlobalManager();
        public static SoundGlobalManager Instance { get { return _instance; } }

        /// <summary>关闭(true)或打开(false)背景音乐</summary>
        public void StartUpBg(bool isStop)
        {
            SoundManager.Instance.StopBg = isStop;
            Apply(true, isStop);
        }

        /// <summary>关闭(true)或打开(false)音效</summary>
        public void StartUpEffect(bool isStop)
        {
            SoundManager.Instance.StopEffect = isStop;
            Apply(false, isStop);
        }

        private void Apply(bool isBg, bool mute)
        {
            // FindObjectsOfType returns only active loaded sources, so sounds created later are
            // not muted here.
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
            {
                // Looping sources count as music and all other sources as effects.
                if (source.loop == isBg)
                    source.mute = mute;
            }
        }
    }
}
