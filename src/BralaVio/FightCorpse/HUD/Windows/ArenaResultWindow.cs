/*
 * Fills the arena result popup with both players' portraits, levels, names, scores and honour,
 * plus the win or loss title. Side 1 is the local role from RoleManager and side 2 is the opponent
 * from ArenaManager. All text comes from LanguageManager keys.
 */
using System;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Arena;
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class ArenaResultWindow : BrateLix.HUD.Windows.BaseWindow
	{
		public UISprite spIcon1;
		public UILabel labLeve1;
		public UILabel labName1;
		public UILabel labScore1;
		public UILabel labHonour1;

		public UISprite spIcon2;
		public UILabel labLeve2;
		public UILabel labName2;
		public UILabel labScore2;
		public UILabel labHonour2;

		public GameObject labTitle1;
		public GameObject labTitle2;

		public Transform bgTr;

		public UILabel labBack;

		/// <summary>
		/// Class construct.
		/// </summary>
		public ArenaResultWindow ()
		{}

		/// <summary>
		/// Localizes the OK button label once, from key "LABLE_33", finding it by its path under
		/// Anchor.
		/// </summary>
		public override void OnAwake()
		{
			((UILabel)transform.FindChild("Anchor/btnOK/Label").GetComponent<UILabel>()).text = LanguageManager.Instance.GetValueByKey("LABLE_33");;

			base.OnAwake();
		}

		/// <summary>
		/// 填充界面数据
		/// </summary>
		/// <param name="result">Result.竞技场对抗结果 1-胜利   2-失败 </param>
		/// <param name="score">Score.自身积分</param>
		/// <param name="honour">Honour.自身荣誉</param>
		/// <param name="score1">Score1.对方积分</param>
		/// <param name="honour1">Honour1.对方荣誉</param>
		public void ShowData(int result, int score, int honour, int score1, int honour1)
		{
			this.labBack.text = LanguageManager.Instance.GetValueByKey("BTNBACK");

			// Portrait sprite: sex 1 selects "arenaface01" and any other value selects
			// "arenaface02"; the opponent's portrait below follows the same rule.
			if (RoleManager.Instance.roleBaseInfo.sex == 1)
			{
				this.spIcon1.spriteName = "arenaface01";
			}
			else
			{
				this.spIcon1.spriteName = "arenaface02";
			}
			// e.g. level 12 shows "Lv.12".
			this.labLeve1.text = "Lv." + RoleManager.Instance.roleBaseInfo.level;
			this.labName1.text = RoleManager.Instance.roleBaseInfo.name;

			if (ArenaManager.Instance.OtherPlayerBaseVO.sex == 1)
			{
				this.spIcon2.spriteName = "arenaface01";
			}
			else
			{
				this.spIcon2.spriteName = "arenaface02";
			}
			this.labLeve2.text = "Lv."+ArenaManager.Instance.OtherPlayerBaseVO.level;
			this.labName2.text = ArenaManager.Instance.OtherPlayerBaseVO.name;

			// Both templates use "#" as the placeholder, and every "#" is replaced with the
			// number, e.g. a score of 25 puts "25" in its place.
			var josnScore = LanguageManager.Instance.GetValueByKey("ARENA_RESULT_JIFEN");
			var neckBar = LanguageManager.Instance.GetValueByKey("ARENA_RESULT_YONGYU");
			// Only result 1 shows labTitle1; any other value shows labTitle2. Both branches fill
			// the same four labels the same way, with own values on side 1 and the opponent's
			// values on side 2.
			if (result == 1)
			{
				this.labTitle1.gameObject.SetActive(true);
				this.labTitle2.gameObject.SetActive(false);
				this.labScore1.text = josnScore.Replace("#", score.ToString());
				this.labHonour1.text = neckBar.Replace("#", honour.ToString());
				this.labScore2.text = josnScore.Replace("#", score1.ToString());
				this.labHonour2.text = neckBar.Replace("#", honour1.ToString());
				// The sound plays only if the window is already active in the hierarchy; when
				// ArenaPanelWindow hides the window first, the sound plays on reveal instead.
				if (this.gameObject.activeInHierarchy) AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1116), gameObject);
			}else
			{
				this.labTitle1.gameObject.SetActive(false);
				this.labTitle2.gameObject.SetActive(true);
				this.labScore1.text = josnScore.Replace("#", score.ToString());
				this.labHonour1.text = neckBar.Replace("#", honour.ToString());
				this.labScore2.text = josnScore.Replace("#", score1.ToString());
				this.labHonour2.text = neckBar.Replace("#", honour1.ToString());
				if (this.gameObject.activeInHierarchy) AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1117), gameObject);
			}
		}

		public override void OnStart()
		{
			base.OnStart();
		}
	}
}
