/*
 * Notification badge: setting isNotice shows or hides noticeGo right away. Awake fixes the badge
 * at 28×28, applies the current flag and starts an endless ping-pong scale tween. The tween runs
 * from the current scale to 1.5 times it, one way every 0.25 s.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene;
using BrateLix.HUD;
using BralaVio.FightCorpse.Hud.Windows;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.HUD.Windows.LoginWindows;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.HUD.Windows.UVWindows;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class NoticeItem:MonoBehaviour
	{
		public GameObject noticeGo;

		private bool _isNotice;

		[HideInInspector]
		public bool isNotice {
			get {
				return _isNotice;
			}
			set {
				// Because the setter touches noticeGo directly, noticeGo must be assigned before
				// the flag is set.
				_isNotice = value;
				noticeGo.SetActive (_isNotice);
			}
		}

		void Awake ()
		{
			UISprite sprite = noticeGo.GetComponent<UISprite> ();
			sprite.width = 28;
			sprite.height = 28;
			noticeGo.SetActive (_isNotice);
			TweenScale ts = TweenScale.Begin (noticeGo, 0.25f, Vector3.one * 1.5f);
			ts.style = UITweener.Style.PingPong;
		}
	}
}
