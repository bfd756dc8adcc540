/*
 * Plays the opening story as typed text on two background panels and then hands control back to
 * the scene. WaitText is a coroutine state machine. States 1–2 type the first two '|'-separated
 * lines of OPEN_TALKING1 into Bg1's labels. States 3–5 type lines of OPEN_TALKING2 into Bg2's
 * three labels. Characters appear every 0.1 s, and after each line the coroutine restarts itself
 * in the next state. Any state past 5 calls Finish, and the skip buttons call Finish directly.
 * Finish stops sound, saves the open-game pref, runs the scene's OnSceneLoaded and closes.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using BrateLix.HUD.Windows;

using BrateLix.Common;
using BrateLix.Helpers;
using BrateLix.Proto;
using BrateLix.Tools;
using BrateLix.HUD;
using BrateLix.UI;
using BrateLix.I18N;

using BrateLix.GameInput;
using BrateLix.Scene;
using BrateLix.Scene.AI;
using BrateLix.Scene.Camera;

using BralaVio.FightCorpse.Player.Vo;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Player.VO;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.UIVO;
using BralaVio.FightCorpse.Tools.SqLiteTools.table;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Net.Senders;
using BralaVio.FightCorpse.Net.Senders.Login;
using BralaVio.FightCorpse.Net.Senders.Functions;
using BralaVio.FightCorpse.Net.Senders.Friends;
using BralaVio.FightCorpse.Net.Senders.Tasks;
using BralaVio.FightCorpse.Net.Senders.Team;
using BralaVio.FightCorpse.Tools.DataConnectTools;
using BralaVio.FightCorpse.Tools.SqLiteTools;
using BralaVio.FightCorpse.Tools.SqLiteTools.system;
using BralaVio.FightCorpse.HUD.Windows.UVWindows;
using BralaVio.FightCorpse.HUD.Windows.TipsWindows;
using BralaVio.FightCorpse.Scene.Persons.Controlls;
using BralaVio.FightCorpse.Scene.Persons;
using BralaVio.FightCorpse.Hud.Windows.UVWindow;
using BralaVio.FightCorpse.Player.Vo.Pets;
using BralaVio.FightCorpse.Scene;

using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.HUD.Windows.Cows;


namespace BralaVio.FightCorpse.HUD.Windows
{
	
	public class OpenGameWindow:BaseWindow
	{
		
		[SerializeField]
		private UILabel _textBox;
		private string[] _talks;
		/// <summary>
		/// Position of the next character in _texts for WaitText. ShowText uses it as the next
		/// entry of _talks instead.
		/// </summary>
		private int _index = 0;
		private string _talking = string.Empty;
		//1,2,3,4,5,6
		private int _state = -1;

		public UnityEngine.GameObject Bg1;
		public UnityEngine.GameObject Bg2;
		public UnityEngine.GameObject btnSkip1;
		public UnityEngine.GameObject btnSkip2;
		public TweenPosition Bg1TweenPosition;
		private TweenPosition _bg1Tween;
		private TweenPosition _bg2Tween;

		public UILabel Bg1Text1;
		public UILabel Bg1Text2;
		public UILabel Bg2Text1;
		public UILabel Bg2Text2;
		public UILabel Bg2Text3;
		
		public override void OnAwake ()
		{
			base.OnAwake ();
			// All story labels start empty because WaitText only appends characters to them.
			this._textBox.text = string.Empty;

			Bg1.SetActive (false);
			Bg2.SetActive (false);
			_bg1Tween = Bg1.GetComponent<TweenPosition> ();
			_bg2Tween = Bg2.GetComponent<TweenPosition> ();
		
			//bg1保护
			{
				Bg1Text1.text = string.Empty;
				Bg1Text2.text = string.Empty;
			}
			//bg2保护
			{
				Bg2Text1.text = string.Empty;
				Bg2Text2.text = string.Empty;
				Bg2Text3.text = string.Empty;
			}
			
			btnSkip1.AddComponent<UIEventListener> ().onClick = OnSkip;
			btnSkip2.AddComponent<UIEventListener> ().onClick = OnSkip;
		}
		
		private void OnSkip (GameObject btn)
		{
			StopCoroutine (WaitText ());
			Finish ();
		}
		/// <summary>
		/// Characters of the line currently being typed by WaitText.
		/// </summary>
		char[] _texts;
		private string[] _textStrings;

		public override void OnStart ()
		{
			base.OnStart ();
			_textStrings = LanguageManager.Instance.GetValueByKey ("OPEN_TALKING1").Split ('|');
			if (_textStrings == null || !_textStrings.Any ()) {
				return;
			}
			_index = 0;
			_state = 1;
			// Case 1 below reads _textStrings[1], so OPEN_TALKING1 must hold at least two
			// '|'-separated parts.
			_texts = _textStrings [0].ToArray ();
			Bg1.SetActive (true);
			_bg1Tween.PlayForward ();
			StartCoroutine (WaitText ());
		}
		
		private IEnumerator WaitText () 
		{   
			yield return new WaitForSeconds (0.5f);
			while (_index < _texts.Length) {
				AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (1184), gameObject);
				switch (_state) {
				case 1:
					// Each state appends to exactly one label, so the state alone decides where
					// the current line goes.
					Bg1Text1.text = Bg1Text1.text + _texts [_index++];
					break;
				case 2:
					Bg1Text2.text = Bg1Text2.text + _texts [_index++];
					break;
				case 3:
					Bg2Text1.text = Bg2Text1.text + _texts [_index++];
					break;
				case 4:
					Bg2Text2.text = Bg2Text2.text + _texts [_index++];
					break;
				case 5:
					Bg2Text3.text = Bg2Text3.text + _texts [_index++];
					break;
				default:
					Finish ();
					yield break;
				}
				yield return new WaitForSeconds (0.1f);
			}
			switch (_state) {
			case 1:
				_state = 2;
				_texts = _textStrings [1].ToArray ();
				// Plays the extra Bg1 tween when typing moves from the first line to the second.
				Bg1TweenPosition.PlayForward ();
				break;
			case 2:
				_state = 3;
				_textStrings = LanguageManager.Instance.GetValueByKey ("OPEN_TALKING2").Split ('|');
				if (_textStrings == null || !_textStrings.Any ()) {
					yield break;
				}
				Bg1.SetActive (false);
				Bg2.SetActive (true);
				_bg2Tween.PlayForward ();
				_texts = _textStrings [0].ToArray ();
				break;
			default:
				if (_state - 2 >= _textStrings.Length) {
					_state++;
				} else {

					_texts = _textStrings [_state - 2].ToArray ();
					_state++;
				}
				break;
			}
			_index = 0;
			StartCoroutine (WaitText ());
		}
		/// <summary>
		/// Types _talking one character every 0.1 s. When a line is done, it takes the next entry
		/// of _talks after 0.5 s, restarting from an empty prefix. Taking the third entry starts
		/// the item animation. After the last entry, Finish runs 1 s later.
		/// </summary>
		private void ShowText ()
		{
			if (_talking.Length >= curTextIndex) {
				this._textBox.text = _talking.Substring (0, curTextIndex);
				curTextIndex++;
				Invoke ("ShowText", 0.1f);
				AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (1184), _textBox.gameObject);
			} else {
				if (_index < _talks.Length) {
					this._talking = _talks [_index++];
					Invoke ("ShowText", 0.5f);
					curTextIndex = 0;
					if (_index == 3) {
						ShowItem1 ();
					}
				} else {
					Invoke ("Finish", 1.0f);
				}
				
			}
		}

		private void Finish ()
		{
			// Sound stops before the pref is saved and the scene is notified, and closing comes
			// last.
			AudioManager.Instance.StopSound (gameObject);
			
			GamePrefsManager.Instance.SaveOpenGame ();
			
			SceneManager.Instance.CurrentSence.OnSceneLoaded ();
			
			Close (true);
		}

		public UnityEngine.GameObject[] items;
		private int curTextIndex;

		/// <summary>
		/// Starts a chain of calls. Item 0 slides in, items 1 and 3 follow 0.5 s later, item 2
		/// follows 0.5 s after that, and 0.1 s later ShowItem4 sets all four bobbing. items needs
		/// at least four entries.
		/// </summary>
		private void ShowItem1 ()
		{
			items [0].SetActive (true);
			TweenPosition tp = TweenPosition.Begin (items [0], 0.5f, new Vector3 (-64, 105, 0));
			tp.style = UITweener.Style.Once;
			Invoke ("ShowItem2", 0.5f);
		}

		private void ShowItem2 ()
		{
			items [1].SetActive (true);
			items [3].SetActive (true);
			TweenPosition tp = TweenPosition.Begin (items [1], 0.5f, new Vector3 (-282, 33, 0));
			tp.style = UITweener.Style.Once;
			
			tp = TweenPosition.Begin (items [3], 0.5f, new Vector3 (299, 84, 0));
			tp.style = UITweener.Style.Once;
			Invoke ("ShowItem3", 0.5f);
			// Reuses the tween that Begin left on item 0, turning it into a 1 s ping-pong bob
			// between y 110 and 100.
			tp = items [0].GetComponent<TweenPosition> ();
			tp.duration = 1;
			tp.from = new Vector3 (-64, 110, 0);
			tp.to = new Vector3 (-64, 100, 0);
			tp.style = UITweener.Style.PingPong;
			tp.enabled = true;
		}

		private void ShowItem3 ()
		{
			items [2].SetActive (true);
			TweenPosition tp = TweenPosition.Begin (items [2], 0.5f, new Vector3 (-282, 186, 0));
			tp.style = UITweener.Style.Once;
			Invoke ("ShowItem4", 0.1f);
		}
		
		/// <summary>
		/// Gives each item a 1 s ping-pong between two points a few units apart, so all four drift
		/// in place indefinitely.
		/// </summary>
		private void ShowItem4 ()
		{
			TweenPosition tp = items [0].GetComponent<TweenPosition> ();
			tp.duration = 1;
			tp.from = new Vector3 (-64, 110, 0);
			tp.to = new Vector3 (-64, 100, 0);
			tp.style = UITweener.Style.PingPong;
			tp.enabled = true;
			
			tp = items [1].GetComponent<TweenPosition> ();
			tp.duration = 1;
			tp.from = new Vector3 (-285, 40, 0);
			tp.to = new Vector3 (-280, 30, 0);
			tp.style = UITweener.Style.PingPong;
			tp.enabled = true;
			
			tp = items [2].GetComponent<TweenPosition> ();
			tp.duration = 1;
			tp.from = new Vector3 (-282, 190, 0);
			tp.to = new Vector3 (-282, 182, 0);
			tp.style = UITweener.Style.PingPong;
			tp.enabled = true;
			
			tp = items [3].GetComponent<TweenPosition> ();
			tp.duration = 1;
			tp.from = new Vector3 (302, 95, 0);
			tp.to = new Vector3 (295, 80, 0);
			tp.style = UITweener.Style.PingPong;
			tp.enabled = true;

		}

	}
}
