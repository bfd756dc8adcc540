/*
 * Shows the settings window, with localized labels, a multi-line text in labMail, and toggles for
 * background music and sound effects. Initialize fills the texts, wires all four buttons to one
 * click handler, and then calls OnSetting so the ON/OFF icons match the current SoundManager
 * state. The click handler picks its action from the clicked object's name. The toggles change
 * sound through SoundGlobalManager, while the More and Exit buttons hand off to PayManager.
 */
using System;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.HUD.Panels;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Panels;
using BralaVio.FightCorpse.Scene.Play;
using BralaVio.FightCorpse.Scene.Play.Vo;
using BralaVio.FightCorpse.Scene.Main;
using BralaVio.FightCorpse.Configs;
using BrateLix.Resources;
using BrateLix.HUD;
using BrateLix.Scene.Timer;
using BrateLix.HUD.EventListener;
using BralaVio.FightCorpse.Utils;
using Welrinex.GameBase.SDK;
using SDK.Pay;

namespace BralaVio.FightCorpse.HUD.Windows{
	public class SettingWindow : BaseWindow
	{
		public UILabel labMail;
		public UIButton btnBGMusic;
		public UIButton btnMusic;
		public GameObject btnMore;
		public GameObject btnExit;
		public GameObject ZCM;
		public UILabel ZCML;
		public SettingWindow(){}
		public override void Initialize() {
			// Each label is found by its path under the window, so renaming "Anchor/Label",
			// "Label1" or "Label2" in the prefab makes FindChild return null and the next line
			// throw.
			Transform label0 = base.transform.FindChild("Anchor/Label");
			label0.GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_13");
			Transform label1 = base.transform.FindChild("Anchor/Label1");
			label1.GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_14");
			Transform label2 = base.transform.FindChild("Anchor/Label2");
			label2.GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_15");
			// btnMore and btnExit are hidden while base.Initialize runs and shown again right
			// after it, so both are active once Initialize returns.
			btnMore.SetActive(false);
			btnExit.SetActive(false);
			base.Initialize();
			
			string mailText = string.Empty;
			btnMore.SetActive(true);
			btnExit.SetActive(true);
			// All four buttons share OnClickBGMusic, which tells them apart only by GameObject
			// name, so the scene objects must keep the names btnBGMusic, btnMusic, btnMore and
			// btnExit.
			btnMore.gameObject.AddComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(OnClickBGMusic);
			btnExit.gameObject.AddComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(OnClickBGMusic);
			// First every '|' becomes a newline, then the two-character text backslash-n becomes
			// Environment.NewLine; for example "a|b\nc" (literal backslash) ends up as three
			// lines.
			mailText = LanguageManager.Instance.GetValueByKey("version11").Replace("|","\n");
			mailText = mailText.Replace("\\n",Environment.NewLine);
			labMail.text = mailText;
			this.btnBGMusic.gameObject.AddComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(OnClickBGMusic);
			this.btnMusic.gameObject.AddComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(OnClickBGMusic);
			
			// Must run after the handlers are wired, because it only syncs the icons and hides
			// ZCM.
			OnSetting();
		}
		/**设置音乐音效*/
		private void OnClickBGMusic(GameObject button) {
			// A name that matches no branch is ignored.
			if(button.name=="btnBGMusic"){
				// Passes the opposite of the current StopBg, so each click toggles music; the
				// icons below read StopBg again after the call, so they show whatever state
				// StartUpBg leaves.
				SoundGlobalManager.Instance.StartUpBg(!SoundManager.Instance.StopBg);
				btnBGMusic.transform.FindChild("ON").gameObject.SetActive(!SoundManager.Instance.StopBg);
				btnBGMusic.transform.FindChild("OFF").gameObject.SetActive(SoundManager.Instance.StopBg);
			}else if(button.name=="btnMusic") {
				SoundGlobalManager.Instance.StartUpEffect(!SoundManager.Instance.StopEffect);
				btnMusic.transform.FindChild("ON").gameObject.SetActive(!SoundManager.Instance.StopEffect);
				btnMusic.transform.FindChild("OFF").gameObject.SetActive(SoundManager.Instance.StopEffect);
			}else if(button.name=="btnMore") {
				PayManager.Instance.MoreGame();
			}
			else if(button.name=="btnExit") {
				PayManager.Instance.OnExit();
			}
		}
		/**设置按钮显示*/
		private void OnSetting() {
			// ZCM is hidden every time the icons are synced.
			this.ZCM.SetActive(false);
			btnBGMusic.transform.FindChild("ON").gameObject.SetActive(!SoundManager.Instance.StopBg);
			btnBGMusic.transform.FindChild("OFF").gameObject.SetActive(SoundManager.Instance.StopBg);
			btnMusic.transform.FindChild("ON").gameObject.SetActive(!SoundManager.Instance.StopEffect);
			btnMusic.transform.FindChild("OFF").gameObject.SetActive(SoundManager.Instance.StopEffect);
		}
	}
}
