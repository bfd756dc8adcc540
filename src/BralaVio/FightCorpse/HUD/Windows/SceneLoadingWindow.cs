/*
 * A loading screen that shows scene-loading progress. It subscribes to SceneManager's loading
 * event on awake and unsubscribes on close. Each event updates the message and, when a positive
 * percent is given, the progress bar. LoadRandBG can set one of five background textures at
 * random.
 */
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using UnityEngine;
using BrateLix.Resources;
using BralaVio.FightCorpse.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SceneLoadingWindow : BaseWindow
    {
        public UISlider ProgressBar;
        public UILabel labMessage;
        /// <summary>
        /// 随机背景
        /// </summary>
        public UITexture textRandom;

        public UILabel labHD;
        public Transform LoadingIcon;
        public override void OnAwake()
        {
            base.OnAwake();
            // Removing the handler before adding it keeps a single subscription even if one
            // already exists.
            SceneManager.Instance.OnLoadingSenceDelegateEvent -= this.LoadingSenceDelegateEvent;
            SceneManager.Instance.OnLoadingSenceDelegateEvent += this.LoadingSenceDelegateEvent;
            labHD.text = string.Empty;
        }

        void LoadingSenceDelegateEvent(string txtMessage, int percent)
        {
            if (labMessage != null && labMessage.transform != null)
            {
                // For a positive percent, 45 for example, the message gets "(45%)" and the bar is
                // set to 0.45. Otherwise only the text changes and the bar keeps its last value.
                if (percent > 0)
                {
                    labMessage.text = txtMessage + "(" + percent + "%)";
                    ProgressBar.value = percent / 100f;
                }
                else
                {
                    labMessage.text = txtMessage;
                }
            }
        }

        public override void OnClose(GameObject button)
        {
            SceneManager.Instance.OnLoadingSenceDelegateEvent -= this.LoadingSenceDelegateEvent;
            base.OnClose(button);
        }

        void LoadRandBG()
        {
            // The integer Random.Range excludes its upper bound, so the name is "01" through "05".
            string imageName = "0" + UnityEngine.Random.Range(1, 6);
            textRandom.mainTexture = ResourcesManager.Instance.LoadTexture("LoadingBG/" + imageName);
        }
    }
}
