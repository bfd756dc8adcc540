/*
 * Start-screen window: it localises the click prompt, plays sound 1007 on awake and forwards the
 * start button's click to the current StartSence. OnStart blanks the version and HD labels.
 */
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class StartWindow : BaseWindow
	{
		public UILabel server_title;
		public UILabel labClick;
		public UILabel labVersion;
        public GameObject satrtGameBtn;
		public UILabel labHD;
        public GameObject title;
        public GameObject btnStart;

		public StartWindow()
		{
		}


		public override void OnAwake()
		{
			base.OnAwake();
			labClick.text = LanguageManager.Instance.GetValueByKey("CLICK_START_GAME");
			// The listener is added once in OnAwake and cleared on the first click.
			btnStart.AddComponent<UIEventListener>().onClick = this.StartGameBtnClick;
			AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1007), base.gameObject);
		}

		public override void OnStart()
		{
			labVersion.text = string.Empty;
			labHD.text = string.Empty;
			labHD.text= string.Empty;
			base.OnStart();
		}

		public void StartGameBtnClick(GameObject button)
		{
			// Clearing onClick before forwarding makes further taps do nothing. The current scene
			// must be a StartSence, or the cast throws.
			btnStart.GetComponent<UIEventListener>().onClick = null;
			StartSence sence = (StartSence)SceneManager.Instance.CurrentSence;
			sence.StartGameBtnClick(button);
		}
	}
}
