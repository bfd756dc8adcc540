/*
 * Screen holding a progress bar and a message label. Callers push status text through
 * LoadingSenceDelegateEvent, and OnUpdateFail currently does nothing.
 */
using UnityEngine;

using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class UpdateWindow : BaseWindow
    {

        public UISlider ProgressBar;
        public UILabel labMessage;

        public void LoadingSenceDelegateEvent(string txtMessage)
        {
            labMessage.text = txtMessage;
        }
        public void OnUpdateFail()
        {
        }
    }
}
