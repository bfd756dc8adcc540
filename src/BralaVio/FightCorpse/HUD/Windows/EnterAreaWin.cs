/*
 * Shows one message label after an optional delay and hides it after showTime seconds, using
 * Unity's name-based Invoke timers.
 */
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 场景消息（进入区域、获得试用武器等），延迟显示，显示一段时间后隐藏
    /// </summary>
    public class EnterAreaWin : BaseWindow
    {
        public UILabel labMessage;

        private string message;
        private float showTime;

        public override void Initialize()
        {
            labMessage.gameObject.SetActive(false);
        }

        public void SetMessage(string msg, float delay, float showTime)
        {
            // Cancelling both pending timers lets a new message replace the old one without an
            // earlier hide cutting it short.
            CancelInvoke("ShowMessage");
            CancelInvoke("HideMessage");
            message = msg;
            this.showTime = showTime;
            if (delay > 0)
            {
                // Invoke finds methods by name, so renaming ShowMessage or HideMessage breaks
                // these calls.
                Invoke("ShowMessage", delay);
            }
            else
            {
                ShowMessage();
            }
        }

        private void ShowMessage()
        {
            labMessage.text = message;
            labMessage.gameObject.SetActive(true);
            Invoke("HideMessage", showTime);
        }

        private void HideMessage()
        {
            labMessage.gameObject.SetActive(false);
        }
    }
}
