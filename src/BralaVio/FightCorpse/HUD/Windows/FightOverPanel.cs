/*
 * Shows the end-of-fight results as a timed sequence. SumMethod must supply the server result
 * first. It sets the four counters to zero, fills the scrollable drop list and plays the victory
 * sound. OnStart then chains Invoke calls: after 0.3 s the score panel scales in, after another
 * 0.3 s Update counts experience, gold, cash and score up to the server values, and after
 * countNumberSpeed seconds the stars fly in one by one. The buttons then appear, and a level-up is
 * reported if the level rose. Closing resets drop state and stops any iTween on the win sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Influence.Actor;
using System;
using BrateLix.Scene.Entities;
using BralaVio.FightCorpse.Scene;
using BrateLix.HUD.LayerManagers;
using BralaVio.FightCorpse.Data;
using BralaVio.FightCorpse.Audio;
using BrateLix.Scene;


#region 	标题：战斗结束面板
/// <summary> 
///     标题：	战斗结束面板
/// 
///     类名：	FightOverPanel
///               
///     描述：	战斗结束面板
/// </summary>  
#endregion
namespace BralaVio.FightCorpse.HUD.Windows
{
	public class FightOverPanel : BaseWindow
	{
		public GameObject box;
		public GameObject btnBack;
		public GameObject btnReplay;
		public Transform itemBox; 
		public GameObject star1;
		public GameObject star2;
		public GameObject star3;
		public UISprite battleWin;
		public UILabel labExp;
		public UILabel labGold;
		public UILabel labScore;
		public UILabel labCash;
		
		private List<Transform> items;
		
		/// <summary>
		/// Server result set by SumMethod. Update, the star step and the level-up step all read it,
		/// so it must be set before the count-up starts about 0.6 s after OnStart.
		/// </summary>
		private SCMD15305 serverData;
		/// <summary>
		/// Number of stars shown so far; ShowStart advances it up to serverData.star.
		/// </summary>
		private int curStarIndex = 0;
		
		public UIScrollView goodsListScrollView;
		public GameObject goodsList;
		
		/// <summary>
		/// Displayed values climbing toward the server totals, kept as floats so the small
		/// per-frame steps accumulate.
		/// </summary>
		private float curExp = 0;
		private float curGold = 0;
		private float curCash = 0;
		private float curScore = 0;
		
		
		public GameObject spriteVictory;
		public GameObject StarContent;
		public GameObject ScoreConent;
		public UITable GoodsContent;
		public GameObject buttons;
		public GameObject[] starArr;
		
		float lasttime = 0; //标记检测时间
		
		/// <summary>
		/// Set by ShowScore; gates the count-up in Update.
		/// </summary>
		bool showScore = false;
		
		float lastScoreTime = 0;
		
		/// <summary>
		/// Seconds the count-up takes for any total, and also the delay before the stars start.
		/// </summary>
		private float countNumberSpeed  = 1;
		
		public override void Initialize()
		{
			transform.FindChild("Anchor/offset/buttons/back/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_62");
			transform.FindChild("Anchor/offset/buttons/OneMore/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("REPLAY");
			transform.FindChild("Anchor/offset/ScoreConent/labScoreTitle").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ZHUI_ZHONG_DEFEN");
			
			base.Initialize();
			
			btnBack.AddComponent<UIEventListener>().onClick = OnBack;
			btnReplay.AddComponent<UIEventListener>().onClick = ReEnterScence;
			
			// All stars start hidden; ShowStart reveals as many as the result earned.
			foreach( GameObject go in starArr)
			{
				go.SetActive(false);
			}
		}
		
		public override void OnStart ()
		{
			base.OnStart ();
			
			// Starts the Invoke chain ShowVictory → Showbg → ShowScore → ShowStart.
			ShowVictory();
		}
		
		/// <summary>
		/// 重置
		/// </summary>
		private void Reset()
		{
			if( box != null )
			{
				box.SetActive( false );
			}
		}
		
		/// <summary>
		/// 显示数字动画
		/// </summary>
		private void ShowNumber()
		{
			
		}
		
		/// <summary>
		/// 接入数据
		/// </summary>
		/// <param name='data'>
		/// Data.
		/// </param>
		public void SumMethod( SCMD15305 data )
		{
			// Stored for Update and the later steps of the sequence; the labels start at 0 so the
			// count-up begins from zero.
			this.serverData = data;
			labExp.text = "0";
			labGold.text = "0";
			labScore.text = "0";
			labCash.text = "0";
			ShowGoodsList(data);
			
			AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById((int)AudioEnum.SOUND_VICTORY),this.gameObject);
		}
		
		/// <summary>
		/// 生产掉落物品列表
		/// </summary>
		/// <param name='data'>
		/// Data.
		/// </param>
		private void ShowGoodsList(SCMD15305 data)
		{
			WeaponItem item = null;
			EquipVO character = null;
			List<GoodsInfo> goodsList = null;
			Dictionary<int, int> gotGoodsDic = data.gotGoodsDic ;
			goodsList = data.goodsList;
			
			// Each drop becomes a WeaponItem under the goods table. It is put on the table's
			// layer, scaled back to one after reparenting, and given a UIDragScrollView so
			// dragging an item scrolls the list.
			foreach (GoodsInfo goodsInfo in goodsList) {
				item = InstantiateHUDObject ("WeaponItem").GetComponent<WeaponItem> ();
				item.spDonate.SetActive(false);
				item.transform.parent = GoodsContent.transform;
				NGUITools.SetLayer(item.gameObject,GoodsContent.gameObject.layer);
				NGUITools.SetChildLayer(item.transform,GoodsContent.gameObject.layer);
				item.transform.localScale = Vector3.one;
				UIDragScrollView uiDragScrollView = item.gameObject.AddComponent<UIDragScrollView>();
				uiDragScrollView.scrollView = goodsListScrollView;
				// The item is looked up by goodsInfo.id, but its amount comes from gotGoodsDic
				// keyed by goods_id. Only non-equipment shows the " xN" count, and only when that
				// key is present.
				character = EquipManager.Instance.GetEquipById (goodsInfo.id);
				if (!character.isEquip()) {
					item.SetData (character);
					if( gotGoodsDic.ContainsKey(goodsInfo.goods_id) )
					{
						item.labCount.text = " x"+gotGoodsDic[goodsInfo.goods_id];
						item.labCount.gameObject.SetActive(true);
					}
				} else {
					item.SetData (character);
				}
				
				item.ClickItemDelegateEvent = OnItemClick;
			}
			
			// Lays out the new children and scrolls the list back to its start.
			GoodsContent.repositionNow = true;
			goodsListScrollView.ResetPosition();
		}
		
		private void OnBack(GameObject button)
		{
			SceneManager.Instance.EnterHomeScence();	
			
			Close();
		}
		
		/// <summary>
		/// Runs every frame once showScore is set; each counter stops changing when it reaches its
		/// target.
		/// </summary>
		void Update(){
			if(showScore){
				CountNumber(ref curExp,serverData.exp,labExp);
				
				CountNumber(ref curGold,serverData.gold,labGold);
				
				CountNumber(ref curCash,serverData.cash,labCash);
				
				CountNumber(ref curScore,serverData.score,labScore);
			}
		}
		
		/// <summary>
		/// Adds deltaTime*max/countNumberSpeed, so every total takes about countNumberSpeed
		/// seconds. With max 500, speed 1 and frames of 0.02 s, each frame adds 10 and 500 is
		/// reached after 50 frames. Overshoot is clamped to max, and a target of zero or less never
		/// changes the label.
		/// </summary>
		private void CountNumber(ref float cur,float max , UILabel lab)
		{
			if(max > cur)
			{
				cur+= (Time.deltaTime*max/ countNumberSpeed);
				
				if( cur > max )
				{
					cur = max;
				}
				
				lab.text = Mathf.RoundToInt( cur ).ToString();
			}
		}
		
		private void PlayerUpLevel()
		{
			SceneManager.Instance.CurrentSence.OnPlayerLevelUp(serverData.old_level,serverData.new_level);
			// Prevents a repeated level-up report if this step runs again.
			serverData.old_level = serverData.new_level;
		}
		
		private void ReEnterScence(GameObject button)
		{
			// Closing first resets the drop state and stops the tween, and only then is the scene
			// re-entered.
			OnClose(button);
			SceneManager.Instance.ReEnterScence();
		}
		
		public override void OnClose (GameObject button)
		{
			Clean();

			if( battleWin != null )
			{
				iTween.Stop(battleWin.gameObject);
			}
			base.OnClose (button);
		}
		
		private void Clean()
		{
			DropManager.Instance.Reset();
			if (items != null) {
				foreach (Transform trans in items) {
					trans.parent = null;
					UnityEngine.Object.Destroy (trans.gameObject);
				}
				items.Clear ();
			}
			items = null;
		}
		
		private void OnItemClick(EquipVO item)
		{
			EquipUtils.ShowGoodsTips(item.id);
		}
		
		/// <summary>
		/// Hides the score, stars and buttons so that each appears in turn in the timed chain.
		/// </summary>
		private void ShowVictory()
		{
			StarContent.SetActive(false);
			ScoreConent.SetActive(false);
			buttons.SetActive(false);
			
			Invoke("Showbg",0.3f);
			
			goodsListScrollView.ResetPosition();
		}
		
		/// <summary>
		/// The score panel grows from zero to full size over 0.3 s, and the count-up starts when
		/// that tween ends.
		/// </summary>
		private void Showbg()
		{
			ScoreConent.SetActive(true);
			ScoreConent.transform.localScale = Vector3.zero;
			TweenScale.Begin(ScoreConent,0.3f,Vector3.one);
			Invoke("ShowScore",0.3f);
		}
		
		private void ShowScore()
		{
			showScore = true;
			AudioVO audio = SoundsManager.Instance.GetAudioVoById((int)AudioEnum.SOUND_SCORE_ROLLING);
			AudioManager.Instance.PlaySound(audio,ScoreConent);
			// ShowStart is scheduled for when the count-up should finish, and it stops the rolling
			// sound.
			Invoke("ShowStart",countNumberSpeed);
		}
		
		/// <summary>
		/// Called repeatedly 0.3 s apart. Each call shakes the previous star's parent and flies the
		/// next star in from 300 left and 200 below at ten times size. With star = 2: call one
		/// shows star 0, call two shakes it and shows star 1, and call three finds 2 &lt; 2 false
		/// and shows the buttons. starArr needs at least serverData.star entries.
		/// </summary>
		private void ShowStart()
		{
			AudioManager.Instance.StopSound(ScoreConent);
			StarContent.SetActive(true);
			if( curStarIndex > 0 )
			{
				//图片抖动
				iTween.ShakePosition(starArr[curStarIndex-1].transform.parent.gameObject,new Vector3(0.02f,0.02f,0),0.15f);
			}
			
			if( curStarIndex < serverData.star )
			{
				GameObject go = starArr[curStarIndex];
				go.SetActive(true);
				Vector3 tatol = go.transform.localPosition;
				go.transform.localPosition = new Vector3(tatol.x-300,tatol.y-200,tatol.z);
				go.transform.localScale = Vector3.one*10;
				TweenPosition.Begin(go,0.3f,tatol);
				TweenScale.Begin(go,0.3f,Vector3.one);
				AudioVO audioVO = SoundsManager.Instance.GetAudioVoById((int)AudioEnum.SOUND_STAR_LIGHT);
				AudioManager.Instance.PlaySound(audioVO,go);
				curStarIndex++;
				Invoke("ShowStart",0.3f);
			}
			else
			{
				// This overload only shows the buttons; the drop list was already built in
				// SumMethod.
				ShowGoodsList();
			}
		}
		
		private void ShowGoodsList()
		{
			ShowButtons();
		}
		
		
		private void ShowButtons()
		{
			
			buttons.SetActive(true);
			ShowPlayLevelUp();
		}
		
		private void ShowPlayLevelUp()
		{
			// Only a real level rise triggers the scene's level-up handling.
			if(serverData.old_level < serverData.new_level )
			{
				PlayerUpLevel();
			}
		}
	}
}
