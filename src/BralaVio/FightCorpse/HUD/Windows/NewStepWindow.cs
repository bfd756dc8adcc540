/*
 * Runs a guided tutorial overlay that is driven by NewStepVO records. ShowStep lays out the
 * current step: avatar side, pointer placement, clickable area size, mask and hint effect. It then
 * types the step's message one character every 0.1 s through ShowText. Clicks stay unwired until
 * at least one character has appeared. OnDoClick either finishes the typing or reports updatestep
 * and runs the step's clickfunction. That action may advance through ShowNextStep, which fetches
 * the next record from NewStepManager, or close the window. FixedUpdate keeps the pointer on a
 * followed transform and keeps the window on the GUI layer.
 */
using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Scene.CameraControll;
using BralaVio.FightCorpse.VO.Funciton;
using BralaVio.FightCorpse.Net.Senders.Functions;
using BralaVio.FightCorpse.Scene.NewStep;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.Persons.Controlls;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Player.Vo;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows.Player;
using BralaVio.FightCorpse.Net.Senders.Persons;
using BrateLix.UI;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{

	public class NewStepWindow : BaseWindow
	{
		public GameObject arrowSprite;
		public UILabel labMessage;
		public GameObject offsetGo;
		public GameObject btnClick;
		public GameObject messageGo;
		public UISprite clickbg;
		public UISprite txtbg;
		public UIAnchor anchorAvatar;
		public UIAnchor anchorMessage;
		public UIAnchor anchorHand;
		public GameObject[] messageArrow;
		public BoxCollider boxCollider;
		public GameObject effectGo;
		public ClickButtonDelegateEvent OnClickButtonDelegateEvent;
		private NewStepVO _curNewStepVO;
		/// <summary>
		/// 跟随目标，x,y
		/// </summary>
		private Transform followTarget;
		public GameObject avatarGo;
		private Vector3 clickSize;
		/// <summary>
		/// Length of the prefix ShowText will show next. It starts at 1, so the first tick shows
		/// one character.
		/// </summary>
		private int curIndex = 1;


		public NewStepVO CurNewStepVO {
			get {
				return _curNewStepVO;
			}
			set {
				_curNewStepVO = value;
			}
		}

		public override void OnAwake ()
		{
			base.OnAwake ();
		}

		public override void OnStart ()
		{
			gameObject.AddComponent<UIEventListener>().onClick = OnDoClick;
			btnClick.AddComponent<UIEventListener>().onClick = OnDoClick;
			base.OnStart ();
			ShowOnTop ();
			ShowStep ();
		}

		public void ShowStep ()
		{
			// Stops typing left over from the previous step, so two ShowText chains never run at
			// once after ShowNextStep.
			CancelInvoke ("ShowText");
            

			followTarget = null;
			arrowSprite.SetActive (true);
			effectGo.SetActive (true);
			_curNewStepVO.status = 1;
			labMessage.text = string.Empty;
            // Both click targets are cleared here and only rewired by ShowText (or below for a
            // sized click area). This stops a click from skipping a step before its text has
            // begun.
            gameObject.GetComponent<UIEventListener>().onClick = null;
			btnClick.GetComponent<UIEventListener>().onClick = null;
			// A blank or whitespace-only message hides the avatar anchor entirely.
			if (_curNewStepVO.message.Trim () == string.Empty) {
				this.anchorAvatar.gameObject.SetActive (false);
			} else {
				this.anchorAvatar.gameObject.SetActive (true);
			}

			if (_curNewStepVO.avatarpos == 1) {
				this.anchorAvatar.side = UIAnchor.Side.BottomLeft;
			} else {
				this.anchorAvatar.side = UIAnchor.Side.Left;
			}
            
			// handside -1 and 2 hide the pointer and effect. 0 asks the home scene to move to
			// keyObject and places offsetGo at goPosition. 1 makes FixedUpdate track a child of
			// the windows panel named keyObject.
			switch (_curNewStepVO.handside) {
			case -1:
				arrowSprite.SetActive (false);
				effectGo.SetActive (false);
				break;
			case 0:
				// This cast throws InvalidCastException if the current scene is not a HomeScene.
				HomeScene _homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
				_homeScene.MoveTo (_curNewStepVO.keyObject);
				offsetGo.transform.localPosition = VectorUtils.String2Vet3 (_curNewStepVO.goPosition);
				break;
			case 1:
				followTarget = HUDManager.windowsPanel.transform.FindChild (_curNewStepVO.keyObject);
				break;
			case 2:
				arrowSprite.SetActive (false);
				effectGo.SetActive (false);
                       
				break;
			}
			offsetGo.transform.FindChild ("go").localPosition = VectorUtils.String2Vet3 (_curNewStepVO.goPosition);
			arrowSprite.transform.localRotation = Quaternion.Euler (0, 0, _curNewStepVO.arrowRotation);
			arrowSprite.transform.localPosition = VectorUtils.String2Vet3 (_curNewStepVO.arrowPosition);
			// clickszie is parsed into a vector. Its x and y are truncated to ints for the
			// highlight sprite, and the full vector sizes the collider.
			clickSize = VectorUtils.String2Vet3 (_curNewStepVO.clickszie);
			clickbg.width = (int)clickSize.x;
			clickbg.height = (int)clickSize.y;
			if (boxCollider != null) {
				boxCollider.size = clickSize;
			}
			if (_curNewStepVO.mask == 1) {
				bgmask.SetActive (true);
			} else {
				bgmask.SetActive (false);
			}
			//提示特效处理
			if (clickSize != Vector3.zero) {

				// With a non-empty click area on a followed or scene-moved target, the pointer is
				// hidden and brought back 0.5 s later by ShowAnimation1. The button is live at
				// once.
				if (followTarget != null || _curNewStepVO.handside == 0) {
					arrowSprite.SetActive (false);
					effectGo.SetActive (false);
					Invoke ("ShowAnimation1", 0.5f);
					btnClick.GetComponent<UIEventListener>().onClick = OnDoClick;
				}
			}
			// Resets typing so the new step's message starts from its first character 0.5 s later.
			curIndex = 1;
			Invoke ("ShowText", 0.5f);

		}

		private void DelayBringForward ()
		{
			NGUITools.BringForward (gameObject);
		}

		public override void OnShowAnimationEnd ()
		{
			base.OnShowAnimationEnd ();

		

			// Parks the message panel one screen width to the left, then slides it to (230, 120)
			// over 0.3 s after a 0.1 s delay.
			Vector3 randFrom = messageGo.transform.localPosition;
			randFrom.x = -Screen.width;
			messageGo.transform.localPosition = randFrom;
			TweenPosition tp = messageGo.AddComponent<TweenPosition>();
			tp.delay = 0.1f;
			tp.duration = 0.3f;
			tp.from = randFrom;
			tp.to = new Vector3 (230f, 120f, 0);

		}

		private void OnDoClick (GameObject go)
		{

			// While typing is in progress, the first click completes it instead of acting.
			// curIndex jumps to the full length, so the direct ShowText call shows the whole
			// message.
			if (_curNewStepVO.message.Length > curIndex) {
				curIndex = _curNewStepVO.message.Length;
				CancelInvoke ("ShowText");
				ShowText ();
				return;
			}

			// A non-zero updatestep is sent to the manager before the click action runs, whatever
			// that action is.
			if (_curNewStepVO.updatestep != 0) {
				NewStepManager.Instance.SendNewStep (_curNewStepVO.updatestep.ToString ());
			}
			// -1 does nothing. 0 advances. 1 closes. 2 shows the boss in a NewStepScene and
			// closes. 3 restores camera following, sends step "1" and enters the home scene. 4 and
			// 7 forward a click to the scene object named keyObject. 5 and 6 simulate a click on a
			// UI button. Of these, 4 and 5 advance and 7 and 6 close.
			switch (_curNewStepVO.clickfunction) {
			case -1:
				break;
			case 0:
				ShowNextStep ();
				break;
			case 1:
				Close ();
				break;
			case 2:
				NewStepScene _newStepScene = (NewStepScene)SceneManager.Instance.CurrentSence;
				_newStepScene.ShowBoss ();
				Close ();
				break;
			case 3:
				Camera.main.GetComponent<CameraFollow> ().enabled = true;
				Camera.main.GetComponent<CameraFollow> ().EffCameraDelegate = null;
				NewStepManager.Instance.SendNewStep ("1");
				SceneManager.Instance.EnterHomeScence ();
				Close ();
				break;
			case 4:
				HomeScene _homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
				_homeScene.OnClickObject (GameObject.Find (_curNewStepVO.keyObject));
				ShowNextStep ();
				break;
			case 5:
				ClickButton ();
				ShowNextStep ();
				break;
			case 6:
				ClickButton ();
				Close ();
				break;
			case 7:
				HomeScene _homeScene2 = (HomeScene)SceneManager.Instance.CurrentSence;
				_homeScene2.OnClickObject (GameObject.Find (_curNewStepVO.keyObject));
				Close ();
				break;
			}
		}

		/// <summary>
		/// Fires the target's onClick if one is set. Otherwise it sends a press followed by a
		/// release, for buttons that react to onPress.
		/// </summary>
		private void ClickButton ()
		{
			Transform target = HUDManager.windowsPanel.transform.FindChild (_curNewStepVO.keyObject);
			UIEventListener listener = target.GetComponent<UIEventListener>();
			if (listener != null) {
				if (listener.onClick != null) {
					target.GetComponent<UIEventListener>().onClick (target.gameObject);
				} else {
					target.GetComponent<UIEventListener>().onPress (target.gameObject, true);
					target.GetComponent<UIEventListener>().onPress (target.gameObject, false);
				}
			}
		}

		private void ShowNextStep ()
		{
			// A null next record means the sequence has ended, so the window closes instead of
			// showing a step.
			_curNewStepVO = NewStepManager.Instance.GetNextStepVO (NewStepManager.Instance.CurStep);
			if (_curNewStepVO == null) {
				Close ();
				return;
			}
			NewStepManager.Instance.CurStep = _curNewStepVO.key;
			ShowStep ();
			// Slides the message panel in from the left again. The window is then brought forward
			// after the 0.3 s tween so it draws above the panels it points at.
			Vector3 randFrom = messageGo.transform.localPosition;
			randFrom.x = -Screen.width;
			messageGo.transform.localPosition = randFrom;
			TweenPosition.Begin (messageGo, 0.3f, new Vector3 (230f, 120f, 0));
			Invoke ("DelayBringForward", 0.3f);
		}

		private void ShowAnimation1 ()
		{
			arrowSprite.SetActive (true);
			effectGo.SetActive (true);
		}

		private void ShowText ()
		{
			// Example for "Hi": the first tick shows "H" and sets curIndex to 2, the second shows
			// "Hi" and sets it to 3, and the third fails this test and stops rescheduling.
			if (_curNewStepVO.message.Length >= curIndex) {
				labMessage.text = _curNewStepVO.message.Substring (0, curIndex);
				curIndex++;
				Invoke ("ShowText", 0.1f);
				AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (1184), gameObject);
			}
			// Clicks are wired once a character has been shown, or at once for an empty message,
			// which never enters the typing branch.
			if (curIndex >= 2 || _curNewStepVO.message.Length == 0) {
                gameObject.GetComponent<UIEventListener>().onClick = OnDoClick;
				btnClick.GetComponent<UIEventListener>().onClick = OnDoClick;
				NGUITools.BringForward (btnClick);
			}
		}

		void FixedUpdate ()
		{
			if (followTarget != null) {
				// Copies the world position every physics tick, so the pointer tracks a moving
				// target.
				offsetGo.transform.position = followTarget.position;
			}
			
			// Re-applies the GUI layer to the window and its children whenever the window's layer
			// has been changed.
			if (gameObject.layer != LayerType.LayerGUI) {
				NGUITools.SetLayer (gameObject, LayerType.LayerGUI);
				NGUITools.SetChildLayer (this.transform, LayerType.LayerGUI);
			}
		}

		public override void OnClose (GameObject button)
		{
			// Clears the manager's reference so it does not keep pointing at a closed window.
			NewStepManager.Instance.newStepWindow = null;
			SceneManager.Instance.CurrentSence.StoAllAI (false);
			base.OnClose (button);
		}
	}
}
