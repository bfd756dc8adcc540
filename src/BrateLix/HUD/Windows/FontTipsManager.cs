/*
 * Singleton that opens a FlowFontTips window through the current scene for each tip and passes on
 * the message and timing. The defaults are 2 seconds and range 50.
 */
using UnityEngine;
using BrateLix.Resources;
using BrateLix.Scene;
namespace BrateLix.HUD.Windows
{
    public class FontTipsManager
    {

        #region Fonttip提示信息

        private static readonly FontTipsManager _instance = new FontTipsManager();

        public static FontTipsManager Instance
        {

            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// Only the latest tip is kept here; each call overwrites these fields, and earlier tips
        /// remove themselves on their own timers.
        /// </summary>
        GameObject tips;
        FlowFontTips tipsCls;
        public void ShowTip(string msg)
        {
            ShowTip(msg, 2f, 50f);
        }

        public void ShowTip(string msg, float time, float range)
        {
            tips=SceneManager.Instance.CurrentSence.ShowWindow("FlowFontTips", WindowShowType.SHOW);
            tipsCls = tips.GetComponent<FlowFontTips>();
            tipsCls.Show(msg,  time,  range);
        }
        #endregion

    }
}
