/*
 * A popup for choosing the dungeon difficulty. OnStart stretches a background collider to the
 * screen resolution so that a click outside the buttons closes the window, then brings the window
 * to the top. SetData enables the buttons up to openLevel and greys out the rest, then ticks the
 * check mark on the current selection. Picking a button reports its mode through OnSelFuBenModel
 * and closes the window. SetData indexes modelList with a mode constant minus one, and the check
 * mark and callback use i + 1, so slot i is treated as mode i + 1.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO.map;
using BrateLix.Resources;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene;
using BrateLix.Scene.Battles;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenModelWindow : BaseWindow
    {
        public UILabel labMesssage;
        public UIButton[] modelList;

        /// <summary>
        /// Receives the chosen mode as the button index plus one.
        /// </summary>
        [HideInInspector]
        public SelFuBenModelDelegateEvent OnSelFuBenModel;

        /// <summary>
        /// The mode whose check mark is shown.
        /// </summary>
        private int curSel;

        public override void Initialize()
        {
            labMesssage.text = LanguageManager.Instance.GetValueByKey("LABEL52");

            base.Initialize();
        }

        public override void OnStart()
        {
            // Sizes the "clickbg" collider to the display's current resolution with zero depth,
            // for example 1920 by 1080. Clicks on it close the window through OnClose.
            Transform clickbg = this.transform.FindChild("clickbg");
            float _width;
            float _height;
            Resolution curSol = Screen.currentResolution;
            _width = curSol.width;
            _height = Screen.currentResolution.height;
            clickbg.GetComponent<BoxCollider>().size = new Vector3(_width, _height, 0);
            // A new listener is added on each OnStart.
            clickbg.gameObject.AddComponent<UIEventListener>().onClick = this.OnClose;

            base.OnStart();
            this.ShowOnTop();
        }

        public void SetData(int openLevel, int sel)
        {
            this.curSel = sel;
            UIButton button;
            // openLevel is the highest unlocked mode. Buttons up to it get OnSelectModle. Those
            // above it get the "wtsmb03_dis" sprite, a disabled UIButton, and a label wrapped in
            // an NGUI colour tag, [898989] ... [-]. An openLevel matching none of the three
            // branches leaves every button untouched.
            if (openLevel == FuBenManager.EASY)
            {
                button = this.modelList[FuBenManager.EASY - 1];
                button.gameObject.AddComponent<UIEventListener>().onClick = this.OnSelectModle;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL16");

                button = this.modelList[FuBenManager.NORMAL - 1];
                button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "wtsmb03_dis";
                button.transform.GetComponent<UIButton>().enabled = false;
                button.enabled = false;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = "[898989]" + LanguageManager.Instance.GetValueByKey("LABEL17") + "[-]";

                button = this.modelList[FuBenManager.HELL - 1];
                button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "wtsmb03_dis";
                button.transform.GetComponent<UIButton>().enabled = false;
                button.enabled = false;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = "[898989]" + LanguageManager.Instance.GetValueByKey("LABEL18") + "[-]";
            }
            else if (openLevel == FuBenManager.NORMAL)
            {
                button = this.modelList[FuBenManager.EASY - 1];
                button.gameObject.AddComponent<UIEventListener>().onClick = this.OnSelectModle;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL16");

                button = this.modelList[FuBenManager.NORMAL - 1];
                button.gameObject.AddComponent<UIEventListener>().onClick = this.OnSelectModle;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL17");

                button = this.modelList[FuBenManager.HELL - 1];
                button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "wtsmb03_dis";
                button.transform.GetComponent<UIButton>().enabled = false;
                button.enabled = false;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = "[898989]" + LanguageManager.Instance.GetValueByKey("LABEL18") + "[-]";
            }
            else if (openLevel == FuBenManager.HELL)
            {
                button = this.modelList[FuBenManager.EASY - 1];
                button.gameObject.AddComponent<UIEventListener>().onClick = this.OnSelectModle;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL16");

                button = this.modelList[FuBenManager.NORMAL - 1];
                button.gameObject.AddComponent<UIEventListener>().onClick = this.OnSelectModle;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL17");

                button = this.modelList[FuBenManager.HELL - 1];
                button.gameObject.AddComponent<UIEventListener>().onClick = this.OnSelectModle;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL18");
            }


            // Only the button whose slot matches curSel shows its check. For example, curSel 2
            // ticks modelList[1].
            for (int i = 0; i < this.modelList.Length; i++)
            {
                button = modelList[i];
                if (this.curSel == i + 1)
                {
                    button.transform.FindChild("check").gameObject.SetActive(true);
                }
                else
                {
                    button.transform.FindChild("check").gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Compares the clicked object with each button and reports i + 1 on a match. The window
        /// closes whether or not a match was found.
        /// </summary>
        private void OnSelectModle(GameObject button)
        {
            for (int i = 0; i < this.modelList.Length; i++)
            {
                if (this.modelList[i].gameObject == button)
                {
                    if (OnSelFuBenModel != null)
                    {
                        OnSelFuBenModel(i + 1);
                    }
                }
            }

            this.Close();
        }

    }
}
