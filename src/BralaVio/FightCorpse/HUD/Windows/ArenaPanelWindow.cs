/*
 * Runs the arena fight HUD: a countdown before the fight, a fight clock, and the delayed result
 * popup. OnStart fixes the fight deadline and registers two timers. ArenaBeginTime drives the
 * countdown on each tick; when it ends, it stops itself, starts the fight timer and raises
 * OnArenaStart. ArenaTimer then refreshes the remaining-time label until the deadline passes, and
 * tells the current ArenaScene it timed out. ShowResultData prepares ArenaResultWindow hidden,
 * reveals it two seconds later, and the window's close event returns to the home scene.
 */
using System;
using Welrinex.GameBase.SDK;
using UnityEngine;
using BralaVio.FightCorpse;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class ArenaPanelWindow : BrateLix.HUD.Windows.BaseWindow
	{
		//计时器
		public UILabel labTimer;
		public UILabel labArenaTime;

		public PlayerInfoBar playerInfoBar;
		public PlayerInfoBar otherPlayerInfoBar;

		[HideInInspector]
		public DelegateEvent OnArenaStart;

		private ArenaResultWindow arenaResultWindow;

		/// <summary>
		/// 倒计时时间.
		/// </summary>
		public DateTime fightTime;

		/// <summary>
		/// 对战时间ID.
		/// </summary>
		public int fightTimeId;

		/// <summary>
		/// 等待时间ID.
		/// </summary>
		public int beginTimerId;

		/// <summary>
		/// Countdown step: 1 to 3 show 3, 2, 1; 4 shows READY; 5 shows GO; 6 ends the countdown and
		/// resets to 1.
		/// </summary>
		private int timerIndex = 1;

		/// <summary>
		/// 是否胜利.
		/// </summary>
		private bool isWin;

		/// <summary>
		/// Class construct.
		/// </summary>
		public ArenaPanelWindow ()
		{}

		public override void Initialize()
		{
			base.Initialize();
			labTimer.text = string.Empty;
		}

		public override void OnStart()
		{
			base.OnStart();

			//启动对战计时器
			fightTime = DateTime.Now.AddSeconds(BrateLix.Scene.Arena.ArenaManager.Instance.fightTime * 60);
			// ArenaManager.fightTime is taken as minutes, e.g. 3 puts the deadline 180 seconds
			// after OnStart, so the countdown ticks fall inside it. This timer is started by
			// TimerManager.Start in ArenaBeginTime once the countdown ends.
			this.fightTimeId = TimerManager.Instance.Add(new TimerEvent(ArenaTimer), 1, false);
			labArenaTime.text = TimerUtils.GetIntervalTime(this.fightTime, false, true, true);

			//启动等待时间计时器
			this.beginTimerId = TimerManager.Instance.Add(new TimerEvent(ArenaBeginTime), 1);
		}

		public void ArenaBeginTime()
		{
			if (this.transform == null)
			{
				return;
			}

			if (this.timerIndex == 1)
			{
				AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1142), gameObject);
			}

			if (this.timerIndex < 4)
			{
				// e.g. timerIndex 1 shows 3 and timerIndex 3 shows 1. Each label pops in by
				// scaling from zero to full size over half a second.
				int time = 4 - this.timerIndex;
				this.labTimer.text = time.ToString();
				this.labTimer.transform.localScale = Vector3.zero;
				TweenScale.Begin(labTimer.gameObject, 0.5f, Vector3.one);
				this.timerIndex++;
			}
			else if (this.timerIndex == 4)
			{
				this.labTimer.text = "READY";
				this.labTimer.transform.localScale = Vector3.zero;
				TweenScale.Begin(labTimer.gameObject, 0.5f, Vector3.one);
				this.timerIndex++;
			}
			else if (this.timerIndex == 5)
			{
				this.labTimer.text = "GO";
				this.labTimer.transform.localScale = Vector3.zero;
				TweenScale.Begin(labTimer.gameObject, 0.5f, Vector3.one);

				this.timerIndex++;
			}
			else
			{
				// Sixth tick: hide the label, swap the timers, and reset timerIndex so a later
				// countdown starts from 3 again.
				timerIndex = 1;
				this.labTimer.gameObject.SetActive(false);
				TimerManager.Instance.Stop(this.beginTimerId);
				TimerManager.Instance.Start(this.fightTimeId);
				if (this.OnArenaStart != null)
				{
					this.OnArenaStart();
				}
			}
		}
			
		/// <summary>
		/// 竞技场计时器.
		/// </summary>
		public void ArenaTimer()
		{	
			if (this.transform == null)
			{
				return;
			}

			// Time past the deadline, truncated to whole seconds; 0 or more means time is up.
			// OnTimeOut is called on each tick in which this holds.
			if ((int)DateTime.Now.Subtract(this.fightTime).TotalSeconds >= 0)
			{
				labArenaTime.text =  "00:00";
				var _scene = BrateLix.Scene.SceneManager.Instance.CurrentSence as ArenaScene;
				_scene.OnTimeOut();
			}
			else
			{
				labArenaTime.text = TimerUtils.GetIntervalTime(this.fightTime, false, true, true);
			}
		}

		public void StopArenaTimer()
		{
			TimerManager.Instance.Stop(fightTimeId);
		}

		public void ShowResultData(int result, int score, int honour, int score1, int honour1)
		{
			// The result window is hidden before ShowData, so ShowData's activeInHierarchy check
			// skips its sound. ShowResultWind plays the sound instead when it reveals the window
			// two seconds later.
			this.arenaResultWindow = ShowWindow("ArenaResultWindow").GetComponent<ArenaResultWindow>();
			this.arenaResultWindow.gameObject.SetActive(false);
			this.arenaResultWindow.ShowData(result, score, honour, score1, honour1);
			this.arenaResultWindow.OnCloseEvent = ArenaResultWindowClose;
			base.Invoke("ShowResultWind", 2f);
			// Read only when the delayed ShowResultWind runs; any result other than 1 counts as a
			// loss.
			isWin = result == 1 ? true : false;
		}

		private void ShowResultWind()
		{
			this.arenaResultWindow.gameObject.SetActive(true);
			if (isWin)
			{
				AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1116), arenaResultWindow.gameObject);
			}
			else
			{
				AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1117), arenaResultWindow.gameObject);
			}
		}

		private void ArenaResultWindowClose()
		{
			BrateLix.Scene.SceneManager.Instance.EnterHomeScence();
		}
	}
}
