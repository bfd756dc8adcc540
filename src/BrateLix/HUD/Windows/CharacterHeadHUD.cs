/*
 * Shows a character's name and an HP slider above the character; the slider is hidden when the
 * window starts. ShowProgressBar switches the slider on or off and records whether it is a collect
 * bar. When the owner has autoHiddenbooldbar set, each show restarts a two-second timer that hides
 * the bar again.
 */
using System;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
namespace BrateLix.HUD.Windows
{
    public class CharacterHeadHUD : BaseWindow
    {
        //角色名
        public UILabel labName;
        //HP
        public UISlider sliderBar;
        //是否显示
        public bool isShowProgressBar;
        //是否是采集进度条
        public bool isCollect;
        //被采集者
        public OnDoConllectDelegateEvent OnDoConllectDelegateEvent;

        /// <summary>
        /// 所属角色
        /// </summary>
        public BrateLix.Scene.Characters.Character Owner;
        /// <summary>
        /// 进度条
        /// </summary>

        public  float Progress
        {
            // Reads and writes the slider directly, so sliderBar must be assigned.
            set
            {
                sliderBar.value = value;
            }
            get
            {
                return sliderBar.value;
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            
            // Runs after the base entry animation is scheduled, so the bar starts hidden.
            ShowProgressBar(false);
        }
        /// <summary>
        /// 显示ProgressBar
        /// </summary>
        public void ShowProgressBar(bool isShow)
        {
            ShowProgressBar(isShow, false);
        }
        /// <summary>
        /// 显示进度条
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="isCollect">是否是采集</param>
        public void ShowProgressBar(bool isShow, bool isCollect)
        {
            isShowProgressBar = isShow;
            this.isCollect = isCollect;
            sliderBar.gameObject.SetActive(isShowProgressBar);
            if (isCollect)
            {//是采集要添加事件
                // For collect bars the delegate is bound to the current scene Player's
                // OnDoConllect. Each call replaces the delegate rather than adding to it.
                OnDoConllectDelegateEvent = new OnDoConllectDelegateEvent(SceneManager.Instance.CurrentSence.Player.OnDoConllect);
            }
            //如果自动隐藏，在等待2秒后，从新隐藏进度条
            if (isShow&&Owner.autoHiddenbooldbar)
            {
                CancelInvoke("HideProgress");
                Invoke("HideProgress", 2f);
            }
            
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        void HideProgress()
        {
            // Goes through the one-argument overload, so isCollect also resets to false.
            ShowProgressBar(false);
        }
    }
}
