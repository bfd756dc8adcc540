/*
 * End-of-challenge summary. ShowData fills in the wave, score and gold, hides the window, and
 * shows it again after delayShowTime seconds. Closing cancels that pending show, runs the base
 * close, then enters the home scene.
 */
using System;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BralaVio.FightCorpse.Common;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ChallengeResultWindow : BaseWindow
    {
        public UILabel labScore;
        public UILabel labLun;
        public UILabel labGold;
        public override void OnAwake()
        {
            transform.FindChild("Anchor/labScore").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_227");
            transform.FindChild("Anchor/btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_229");
            transform.FindChild("Anchor/labLun").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_231");
            transform.FindChild("Anchor/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_232");
            base.OnAwake();
        }
        public void ShowData(int wave, int score, int glod, int delayShowTime)
        {
            string str = LanguageManager.Instance.GetValueByKey("CHALLENG_RESULT_LUN");
            // Localized templates carry "#" where the number goes; for wave 5, every "#" is
            // replaced with "5".
            labLun.text = str.Replace("#", wave.ToString());
            str = LanguageManager.Instance.GetValueByKey("CHALLENG_RESULT_SCORE");
            labScore.text = str.Replace("#", score.ToString());
            labGold.text = glod.ToString();
            gameObject.SetActive(false);
            // The int delay converts to float seconds, so 2 means two seconds.
            Invoke("ShowResultWind", delayShowTime);

        }
        void ShowResultWind()
        {
            gameObject.SetActive(true);
        }
        public override void OnClose(UnityEngine.GameObject button)
        {
            // Cancelling first stops a window closed before its delay ends from reappearing.
            CancelInvoke("ShowResultWind");
            base.OnClose(button);
            SceneManager.Instance.EnterHomeScence();
        }


    }
}
