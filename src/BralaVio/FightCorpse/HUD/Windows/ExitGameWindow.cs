/*
 * Modal exit confirmation: OK closes the window and exits the game, and Cancel just closes it.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 退出游戏确认框（返回键打开）
    /// </summary>
    public class ExitGameWindow : BaseWindow
    {
        public UILabel labMessage;
        public GameObject btnOK;
        public GameObject btnCancel;

        public ExitGameWindow()
        {
            isModle = true;
        }

        public override void Initialize()
        {
            // The message text comes from the language table key EXIT_GAME.
            labMessage.text = LanguageManager.Instance.GetValueByKey("EXIT_GAME");
            UIEventListener.Get(btnOK).onClick = OnOK;
            UIEventListener.Get(btnCancel).onClick = OnClose;
        }

        private void OnOK(GameObject button)
        {
            // The window closes before the exit call.
            Close(true);
            MainManager.Instance.ExitGame();
        }
    }
}
