/*
 * Shows a localized network-failure dialog. Its OK button asks the net manager to resend data and
 * then closes the window. Every close passes through OnClose, which calls setBeginSending only
 * when isOK is still false. That flag is how the class tells a retry close apart from any other
 * close. Initialize fills the labels and wires OK before running the base setup, and OnStart
 * raises the window above the others.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;
using BrateLix.UI;
using BralaVio.FightCorpse.Configs;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class NetErrorWindow : BaseWindow
	{
		public UILabel labMesssage;
		public GameObject btnOK;
		public GameObject btnCancel;
		/// <summary>
		/// Set to true only in OnOK, just before Close, so OnClose can tell the retry path from
		/// other ways of closing.
		/// </summary>
		public bool isOK;

		public override void Initialize ()
		{
			transform.FindChild ("Anchor/CancleBtn/Background/label").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_6");
			transform.FindChild ("Anchor/labMessage").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_7");
			transform.FindChild ("Anchor/btnOK/Label").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_8");
			transform.FindChild ("Anchor/btnCancel/Label").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_145");
			transform.FindChild ("Anchor/Label").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_9");

			labMesssage.text = LanguageManager.Instance.GetValueByKey ("NET_CONNECT_FUAILED");

			// Only the OK button gets a listener in this class, and btnCancel is left unwired
			// here.
			btnOK.gameObject.AddComponent<UIEventListener>().onClick = OnOK;

			base.Initialize ();
		}


		public override void OnStart ()
		{
			base.OnStart ();
			ShowOnTop ();
		}

		public void OnOK (GameObject button)
		{
			isOK = true;
			BrateLix.Net.NetManager.Instance.RePostData ();
			Close ();
		}

		public override void OnClose (GameObject button)
		{
			// Any close that did not come through OnOK, such as the base window's own close
			// button, takes this branch instead of RePostData.
			if (!isOK) {
				BrateLix.Net.NetManager.Instance.setBeginSending ();
			}
			base.OnClose (button);
		}
	}
}
