/*
 * Runs a click-through slideshow of textures. Initialize parks every texture two screen widths to
 * the right. It slides the first one to the centre over 1.1 s, makes a click anywhere on the
 * window advance, and starts a sound. Each advance slides the current texture off to the left and
 * the next one in. A click past the last texture fires PianTouEndDelegateEvent, if set, and
 * closes.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.I18N;
using BrateLix.HUD;
using BrateLix;
using BrateLix.UI;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Tools.SqLiteTools;
using BralaVio.FightCorpse.VO.UIVO;
using BralaVio.FightCorpse.Tools.SqLiteTools.system;
using BrateLix.Scene;
using BralaVio.FightCorpse.Tools.SqLiteTools.table;
using BralaVio.FightCorpse.Audio;


namespace BralaVio.FightCorpse.HUD.Windows
{
	public class PianTouWindow : BaseWindow
	{
		public UITexture[] textureArr;
		public DelegateEvent PianTouEndDelegateEvent;
		/// <summary>
		/// Index of the texture currently centred.
		/// </summary>
		private int index;
		// Use this for initialization

		public override void OnAwake ()
		{
			// The button label is localized before the base wake-up runs.
			transform.FindChild ("Anchor/Anchor/btnNext/Label").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_288");
			base.OnAwake ();
		}
		public override void Initialize ()
		{
			base.Initialize ();

			foreach (UITexture texture in textureArr) {
				texture.transform.localPosition = new Vector3 (2 * Screen.width, 0, 0);
			}
			TweenPosition.Begin (textureArr [0].gameObject, 1.1f, Vector3.zero);
			gameObject.AddComponent<UIEventListener>().onClick = OnNext;

			AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (1014), gameObject);
		}

		private void ShowNext ()
		{
			index++;
			// Example with three textures: clicks one and two bring in textures 1 and 2. On click
			// three index becomes 3, the test fails, and the end event fires before Close.
			if (index < textureArr.Length) {
				TweenPosition.Begin (textureArr [index - 1].gameObject, 1.1f, new Vector3 (-2 * Screen.width, 0, 0));
				textureArr [index].gameObject.SetActive (true);
				TweenPosition.Begin (textureArr [index].gameObject, 1.1f, Vector3.zero);
			} else {
				if (PianTouEndDelegateEvent != null) {
					PianTouEndDelegateEvent ();
				}
				Close ();
			}
		}

		private void OnNext (GameObject go)
		{
			ShowNext ();
		}
	}
}
