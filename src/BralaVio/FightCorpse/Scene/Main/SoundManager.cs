/*
 * Stores the music and effect off switches in PlayerPrefs as 0 or 1; a key never written reads 0,
 * so sound starts on.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene.Main
{
    /// <summary>
    /// 声音设置：背景音乐、音效是否关闭（存 PlayerPrefs）
    /// </summary>
    public class SoundManager
    {
        private const string STOP_BG = "sound_stop_bg";
        private const string STOP_EFFECT = "sound_stop_effect";

        private static readonly SoundManager _instance = new SoundManager();
        public static SoundManager Instance { get { return _instance; } }

        /// <summary>背景音乐已关闭</summary>
        public bool StopBg
        {
            get { return PlayerPrefs.GetInt(STOP_BG, 0) == 1; }
            // Each set writes straight through, and each read goes back to PlayerPrefs.
            set { PlayerPrefs.SetInt(STOP_BG, value ? 1 : 0); }
        }

        /// <summary>音效已关闭</summary>
        public bool StopEffect
        {
            get { return PlayerPrefs.GetInt(STOP_EFFECT, 0) == 1; }
            set { PlayerPrefs.SetInt(STOP_EFFECT, value ? 1 : 0); }
        }
    }
}
