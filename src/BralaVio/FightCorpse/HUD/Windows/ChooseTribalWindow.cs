/*
 * Shows three buttons that all close the window through one shared click handler.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Net.Command;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ChooseTribalWindow : BaseWindow
    {
        public Transform btn1;
        public Transform btn2;
        public Transform btn3;

        public override void Initialize()
        {
            btn1.gameObject.AddComponent<UIEventListener>().onClick = OnButtonClick;
            btn2.gameObject.AddComponent<UIEventListener>().onClick = OnButtonClick;
            btn3.gameObject.AddComponent<UIEventListener>().onClick = OnButtonClick;
        }


        /// <summary>
        /// All three buttons run this handler, and the button passed in is not read.
        /// </summary>
        private void OnButtonClick (GameObject button)
        {
            Close();
        }
    }
}
