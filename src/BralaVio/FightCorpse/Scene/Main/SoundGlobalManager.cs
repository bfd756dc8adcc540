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

        /// <summary>打开或关闭背景音乐</summary>
        public void StartUpBg(bool isOn)
        {
            SoundManager.Instance.StopBg = !isOn;
            Apply(true, !isOn);
        }

        /// <summary>打开或关闭音效</summary>
        public void StartUpEffect(bool isOn)
        {
            SoundManager.Instance.StopEffect = !isOn;
            Apply(false, !isOn);
        }

        private void Apply(bool isBg, bool mute)
        {
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
            {
                if (source.loop == isBg)
                    source.mute = mute;
            }
        }
    }
}
