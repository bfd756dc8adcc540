/*
 * Drives the arena window: it asks the arena manager for ranking data, fills one scroll list with
 * the challenge, ranking or fight-record tab from the server reply, and keeps two one-second
 * countdowns on screen. Server replies arrive through the network callback. That callback rebuilds
 * the lists and moves into battle when a challenge is accepted. The challenge-list refresh
 * countdown and the challenge-count restore countdown each turn a deadline into a DateTime. Both
 * timer ids are created on wake and started or stopped as state changes. Release stops both timers
 * and drops the network handler, and it is called before leaving for battle or on close.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Arena;
using Welrinex.GameBase.SDK;
using BrateLix.Net;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.VO.Friend;
using BralaVio.FightCorpse.HUD.WindowDialog;
using BrateLix.Scene.Characters;
using BrateLix.Resources;
using BrateLix.UI;
using BralaVio.FightCorpse.Utils;
using System;
using BrateLix.Local;
using GtkEggs.Framework.Managers;
using BrateLix.Configure;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
	
	/// <summary>
	/// Tab contents are kept in the three FriendVO lists and redrawn from scratch on every tab
	/// switch, so switching tabs sends no server request.
	/// </summary>
	public class ArenaWindow : BaseWindow {
		
		/// <summary>
		/// Shows the localized score prefix plus the score from the latest full arena reply.
		/// </summary>
		public UILabel labScore;
		public UILabel labRank;
		public GameObject PlayerMsg;
		public GameObject btnAward;
        public GameObject[] tabsArr;
		public UIScrollView listView;
		public UITable listContent;

        private GameObject curSelTab;
		/// <summary>
		/// 0 = challenge list, 1 = ranking, 2 = fight record, passed to AddArenaItem to choose how
		/// each row is decorated.
		/// </summary>
		private int curTabType;
		/// <summary>
		/// Running rank counter for the ranking tab: reset to 1 in ShowRankList and increased once
		/// per row, so it relies on rankList arriving already sorted.
		/// </summary>
		private int rankNum;
		/// <summary>
		/// Countdown label inside the current refresh row; ChallengeReFreshTime reads it on each
		/// tick, and it turns null once clearList destroys that row.
		/// </summary>
		private UILabel labFreshTime;
        private BralaVio.FightCorpse.Scene.HomeScene homeScene;
		// 对手刷新时间到期时间
		private DateTime freshTime;
		private int freshTimeId;
		//  挑战次数恢复时间到期时间
		private DateTime challengeNumTimer;
		private int challengeNumTimeId;

		/// <summary>
		/// Start empty so a tab click before the first server reply draws nothing instead of
		/// failing.
		/// </summary>
		List<FriendVO> challengeList = new List<FriendVO>();
		List<FriendVO> rankList = new List<FriendVO>();
		List<FriendVO> fightList = new List<FriendVO>();

        public ArenaWindow()
            : base()
        {
        }
		
		public override void OnAwake ()
		{
			// The title bar shows arena score and honour; it is cleared first so the base list
			// does not add extra entries.
			base.OnAwake ();
			mTitleInfo.Clear();
			mTitleInfo.Add(TitleType.None);
			mTitleInfo.Add(TitleType.ArenaScore);
			mTitleInfo.Add(TitleType.Hounor);

			homeScene = (BralaVio.FightCorpse.Scene.HomeScene)SceneManager.Instance.CurrentSence;

			// Both timers tick every second and are only started later, by EnableReFreshButton and
			// ShowChallengeNum.
			freshTimeId = TimerManager.Instance.Add(new TimerEvent(ChallengeReFreshTime), 1, false);
			challengeNumTimeId = TimerManager.Instance.Add (new TimerEvent (ChallengeNumRestoreTime), 1, false);
			
			transform.FindChild ("Anchor/List/tabs/btn1/labSel").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("ARENNA_LABLE_0");
			transform.FindChild ("Anchor/List/tabs/btn1/labNormal").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("ARENNA_LABLE_1");
			transform.FindChild ("Anchor/List/tabs/btn2/labNormal").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("ARENNA_LABLE_2");
			transform.FindChild ("Anchor/List/tabs/btn2/labSel").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("ARENNA_LABLE_3");
			transform.FindChild ("Anchor/List/tabs/btn3/labSel").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("ARENNA_LABLE_4");
			transform.FindChild ("Anchor/List/tabs/btn3/labNormal").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("ARENNA_LABLE_5");
			
			transform.FindChild ("Anchor/PlayerMsg/GameObject/btnAward/Label").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("ARENNA_LABLE_6");
			transform.FindChild ("Anchor/PlayerMsg/GameObject/lableMemo").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_46");

			// Each localized tab has selected and normal labels, and OnTabClick toggles between
			// them.
			btnAward.AddComponent<UIEventListener> ().onClick = OnViewAward;
			
			InitTab(tabsArr);
		}
		
		public override void OnStart ()
		{
			OnMainRoleInfoUpdate ();
			ShowChallengeNum ();
			// The handler is subscribed before the rank request, so the 49003 reply cannot arrive
			// unheard.
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			ArenaManager.Instance.GetArenaRank ();
			//	初始的时候送过来距离到期时间的秒数
			freshTime = System.DateTime.Now.AddSeconds (ArenaManager.Instance.freshTime);
			
			base.OnStart ();
		}
		
		private void OnViewAward(GameObject button){
			ChallengeAwardWindow window = ShowWindow("ChallengeAwardWindow").GetComponent<ChallengeAwardWindow>();
			window.type = 1;
		}
		
		public override void OnTabClick (GameObject button)
		{
			// Re-clicking the active tab does nothing; server handlers set curSelTab to null first
			// so the same tab redraws anyway.
			if (curSelTab == button)
				return;
			
			curSelTab = button;

			// The scroll position is reset before the old rows are destroyed, so the new list
			// starts at the top.
			listView.ResetPosition();
			clearList();
			
			foreach (GameObject tab in tabsArr)
            {
                tab.transform.Find("selbg").gameObject.SetActive(false);
                tab.transform.Find("labSel").gameObject.SetActive(false);
                tab.transform.Find("labNormal").gameObject.SetActive(true);
				tab.transform.Find("Background").gameObject.SetActive(true);
			}

            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);
            button.transform.Find("labNormal").gameObject.SetActive(false);
			button.transform.Find("Background").gameObject.SetActive(false);
			// Tabs are matched by GameObject name, so a renamed tab button draws an empty list.
			switch (button.name) {
			case "btn1" :
				ShowChallengeList ();
				break;
			case "btn2" :
				ShowRankList ();
				break;
			case "btn3" :
				ShowRecordList();
				break;
			}
		}
		

		private void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch (cmd)
			{
			 // Full arena reply: it replaces all three lists, mirrors the data into the arena
			 // manager and redraws the challenge tab.
			 case (ushort)CMD.SCMD49003:
					SCMD49003 revData = (SCMD49003)data;
					challengeList = revData.challengeList;
					rankList = revData.rankList;
					fightList = revData.fightList;

					ArenaManager.Instance.arenaRankAwardList = revData.areanRankAwardList;
					ArenaManager.Instance.arenaRankList = revData.rankList;
					ArenaManager.Instance.fightTime = revData.fightTime;
					ArenaManager.Instance.freshTime = revData.freshTime;
					freshTime = System.DateTime.Now.AddSeconds(ArenaManager.Instance.freshTime);
					// Cleared so OnTabClick does not return early when the challenge tab is
					// already selected.
					curSelTab = null;
					ShowChallengeNum();
					OnTabClick(tabsArr[0]);
					
					// The new rank and score go both to the in-memory role and to local player
					// storage, and listeners are then told through the role update event.
					RoleManager.Instance.roleBaseInfo.arena_rank = revData.arena_rank;
					RoleManager.Instance.roleBaseInfo.arena_score = revData.arena_score;
					LocalManager.Instance.UpdatePlayer("arena_rank",revData.arena_rank.ToString());
					LocalManager.Instance.UpdatePlayer("arena_score",revData.arena_score.ToString());
					if(RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent != null)
						RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent();

					labScore.text = LanguageManager.Instance.GetValueByKey("ARENA_SCORE")+ RoleManager.Instance.roleBaseInfo.arena_score;
					labRank.text = LanguageManager.Instance.GetValueByKey("ARENA_RANK") + RoleManager.Instance.roleBaseInfo.arena_rank;

				break;
				case (ushort)CMD.SCMD49002:
					SCMD49002 bean = (SCMD49002)data;
					// A null userInfo means the challenge was not accepted, and the window stays
					// as it is.
					if(bean.userInfo != null){
						// 在跳转到预加载scene之前先释放arena数据
						Release();

						ArenaManager.Instance.OtherPlayerBaseVO = bean.userInfo;
						ArenaManager.Instance.arena_Id = bean.arena_id;
						// Enters scene 601 with the opponent and arena id already stored in the
						// manager for the battle to read.
						SceneManager.Instance.RequestEnterScence(0,601);
					}
				break;
				case (ushort)CMD.SCMD49006:
					// 仅仅是刷新挑战列表
					revData = (SCMD49003)data;
					challengeList = revData.challengeList;
					ArenaManager.Instance.freshTime = revData.freshTime;
					freshTime = System.DateTime.Now.AddSeconds(ArenaManager.Instance.freshTime);
					curSelTab = null;
					OnTabClick(tabsArr[0]);
				break;
				case (ushort)CMD.SCMD49007:
					// Answer to the CCMD49007 sent when the restore countdown ends; it re-checks
					// the count and may start a new countdown.
					ShowChallengeNum();
				break;
			}
		}
		
		private void clearList(){
			// The count is read once; this is correct because Unity's Destroy takes effect at end
			// of frame, so children stay indexed during the loop.
			for (int i = 0, max = listContent.transform.childCount; i < max; i++) {
				Transform child = listContent.transform.GetChild (i);
				Destroy(child.gameObject);
			}
		}
		
		// 显示挑战次数及恢复时间
		private void ShowChallengeNum(){

			// A countdown is only shown while below the cap with restore time left; for example 3
			// of 5 with 120 s starts the timer, and its tick draws the text.
			if(ArenaManager.Instance.challenge_num < RoleManager.Instance.roleBaseInfo.arena_max_num 
				&& ArenaManager.Instance.challenge_time > 0){
				// 如果挑战次数小于挑战次数上限 则显示次数 与 恢复时间
				// 设置恢复时间到期时间点

				challengeNumTimer = System.DateTime.Now.AddSeconds(ArenaManager.Instance.challenge_time);
				// 开启挑战次数恢复时间 timer
				TimerManager.Instance.Start (challengeNumTimeId);
			}else{
				// 没有该值，则表示次数已全部恢复
				string idString = ArenaManager.Instance.challenge_num.ToString() + "/" + RoleManager.Instance.roleBaseInfo.arena_max_num.ToString();
				// Slot 1 of the home scene's info bar shows the plain count, for example "5/5".
				homeScene.MainInfoSetValue(1,idString);
			}
			
		}
	
		// 挑战次数恢复时间
		private void ChallengeNumRestoreTime(){
			
			// Runs every second while started, and repeats the cap check because the manager's
			// values may change between ticks.
			if(ArenaManager.Instance.challenge_num < RoleManager.Instance.roleBaseInfo.arena_max_num 
				&& ArenaManager.Instance.challenge_time > 0){
				// 如果挑战次数小于挑战次数上限 则显示次数 与 恢复时间
				string idString = ArenaManager.Instance.challenge_num.ToString() + "/" + RoleManager.Instance.roleBaseInfo.arena_max_num.ToString();
				// Adds remaining time in NGUI's green colour tag, for example "3/5
				// [33ff00]01:20[-]".
				idString += "  [33ff00]" + TimerUtils.GetIntervalTime(challengeNumTimer, false, true, true) + "[-]";
				homeScene.MainInfoSetValue(1,idString);
				// 如果倒数时间到 则关闭timer 并向服务器发送请求
				int howLong = (int)DateTime.Now.Subtract(challengeNumTimer).TotalSeconds;
		        if (howLong >= 0) {
					TimerManager.Instance.Stop(challengeNumTimeId);
					// The timer is stopped first so only one request is sent; the server's 49007
					// reply then calls ShowChallengeNum.
					SendDataToServer((ushort)CMD.CCMD49007);
		        }
			}else{
				// 挑战次数已全部恢复
				TimerManager.Instance.Stop(challengeNumTimeId);
				string idString = ArenaManager.Instance.challenge_num.ToString() + "/" + RoleManager.Instance.roleBaseInfo.arena_max_num.ToString();
				homeScene.MainInfoSetValue(1,idString);
			}
			
			
			
		}

		// 显示挑战列表
		private void ShowChallengeList(){
			curTabType = 0;
			// The trailing refresh row is added only when there are opponents, so an empty list
			// shows no refresh button.
			if(challengeList.Count > 0){
				foreach(FriendVO vo in challengeList){
					AddArenaItem(curTabType, vo);
				}
				GameObject newItem = null;
				Transform newItemTrans = null;
				newItem = ResourcesManager.Instance.InstantiateHUDObject("ArenaFreshItem");
				newItemTrans = newItem.transform;
				newItem.AddComponent<UIDragScrollView>().scrollView = listView;
				newItemTrans.parent = listContent.transform;
				newItemTrans.localPosition = Vector3.zero;
				newItemTrans.localScale = Vector3.one;

				EnableReFreshButton(newItemTrans);
			}
		}
		
		// 利用倒计时显示 或 刷新挑战列表 按钮
		private void EnableReFreshButton(Transform trans){

			GameObject button = trans.FindChild("btnViewInfo").gameObject;
			// Cached so the countdown tick can update this row and later find it again through the
			// label's parents.
			labFreshTime = button.transform.FindChild("labDisabel").GetComponent<UILabel>();
			UILabel labDesc = button.transform.FindChild("Label").GetComponent<UILabel>();
			
			// A positive value is seconds left on the refresh cooldown: the button is disabled,
			// the countdown shown, and the tick timer drives the rest.
			if(ArenaManager.Instance.freshTime > 0){
				labFreshTime.gameObject.SetActive(true);
				button.GetComponent<UIButton>().enabled = false;
				labDesc.gameObject.SetActive(false);
	            labFreshTime.gameObject.SetActive(true);
				listContent.repositionNow = true;
				TimerManager.Instance.Start(freshTimeId);
				
			}else{
				//  可进行刷新挑战列表
				labFreshTime.gameObject.SetActive(false);
				labDesc.gameObject.SetActive(true);
				labDesc.text = LanguageManager.Instance.GetValueByKey("ARENA_FEFRESH_BUTTON");
				
				labFreshTime.gameObject.SetActive(false);
				button.GetComponent<UIButton>().enabled = true;
				// A fresh listener component is added on each call, so a re-enable after cooldown
				// attaches its own listener to the same button.
				button.gameObject.AddComponent<UIEventListener>().onClick = OnFreshChallengeList;
				TimerManager.Instance.Stop(freshTimeId);
			}
			
		}
		
		// 刷新挑战列表倒计时
		private void ChallengeReFreshTime(){
			// Unity makes destroyed objects equal null, so a tick after the list is cleared exits
			// here instead of throwing.
			if(labFreshTime == null || labFreshTime.transform == null)
				return;
			labFreshTime.text = LanguageManager.Instance.GetValueByKey("ARENA_FEFRESH_BUTTON_DISABEL") + TimerUtils.GetIntervalTime(freshTime, false, true, true);
			
	        int howLong = (int)DateTime.Now.Subtract(freshTime).TotalSeconds;
	        if (howLong >= 0) {
				// 冷却时间已到 停止timer 并可进行刷新挑战列表
				TimerManager.Instance.Stop(freshTimeId);
				// Set to zero so EnableReFreshButton takes the enabled branch.
				ArenaManager.Instance.freshTime = 0;
				// The label sits under btnViewInfo, which sits under the row root, so two parents
				// up is the same transform passed in first.
				EnableReFreshButton(labFreshTime.transform.parent.transform.parent);
	        }
		}
		
		// 显示排名列表
		private void ShowRankList(){
			rankNum = 1;
			curTabType = 1;
			foreach(FriendVO vo in rankList){
				AddArenaItem(curTabType, vo);
			}
		}
		
		// 显示战斗记录列表
		private void ShowRecordList(){
			curTabType = 2;
			foreach(FriendVO vo in fightList){
				AddArenaItem(curTabType, vo);
			}
		}
		
		// 添加竞技场列表
		private void AddArenaItem(int type, FriendVO friendVO){
			GameObject newItem = null;
			Transform newItemTrans = null;
			// Each row is named after player_id, and OnShowUserInfo and OnChallengePlayer parse
			// that name back into an id.
			newItem = ResourcesManager.Instance.InstantiateHUDObject("ArenaItem");
			newItemTrans = newItem.transform;

			newItemTrans.FindChild("buttons/btnViewInfo").gameObject.SetActive(false);
			newItem.name = friendVO.player_id.ToString();

			Transform t;

			UILabel tzLabel = newItemTrans.FindChild("buttons/btnViewInfo/labTianZhan").GetComponent<UILabel>();
			UILabel fcLabel = newItemTrans.FindChild("buttons/btnViewInfo/labFuChou").GetComponent<UILabel>();

			tzLabel.text = LanguageManager.Instance.GetValueByKey("ARENA_TIAOZHAN");
			fcLabel.text = LanguageManager.Instance.GetValueByKey("ARENA_FUCHOU");
			if(type == 0){
				// 挑战列表
				t = newItemTrans.FindChild("buttons/btnViewInfo");
				// State 0 marks an opponent who can still be challenged; any other state hides the
				// button and centres the win marker.
				if(friendVO.state == 0){
					// 挑战列表
					t.gameObject.SetActive(true);
					t.gameObject.AddComponent<UIEventListener>().onClick = OnChallengePlayer;
				}else{
					t = newItemTrans.FindChild("buttons/win");
					t.gameObject.SetActive(true);
					t.localPosition = Vector3.zero;
					newItemTrans.FindChild("buttons/btnViewInfo").gameObject.SetActive(false);
				}
				
			}else if(type == 1){
				// 排名列表
				if(rankNum < 4){
					t = newItemTrans.FindChild("buttons/ranknum");
					t.gameObject.SetActive(true);
					t.GetComponent<UISprite>().spriteName = "arenajz0" + rankNum.ToString();
				}else{
					t = newItemTrans.FindChild("buttons/labRanknum");
					t.gameObject.SetActive(true);
					t.GetComponent<UILabel>().text = rankNum.ToString();
				}
				rankNum ++;
			}else if(type == 2){	
				// 记录列表
				Transform winTrans = newItemTrans.FindChild("buttons/win");
				winTrans.gameObject.SetActive(true);


				// Win values 1 and 2 give a record with a button; the record id goes into the
				// hidden fid label, which OnFuVhouChallengePlayer reads back.
				if(friendVO.win == 1 || friendVO.win == 2){
					newItemTrans.FindChild("buttons/fid").GetComponent<UILabel>().text = friendVO.id.ToString();
					
					winTrans.GetComponent<UISprite>().spriteName = "arenawd11";
					winTrans.gameObject.SetActive(false);
					t = newItemTrans.FindChild("buttons/btnViewInfo");
					t.gameObject.SetActive(true);
					tzLabel.gameObject.SetActive(false);
					fcLabel.gameObject.SetActive(true);

					if( friendVO.win == 2){
						// 不可以复仇
						t.GetComponent<UIButton>().enabled = false;
						t.FindChild("Background").GetComponent<UISprite>().spriteName = "hsanniu01";
						// The float cast keeps the division from being integer division: 221/255
						// would give 0, while (float)221/255 is about 0.867.
						fcLabel.gradientTop = new Color((float)221/255,(float)223/255,(float)226/255);
						fcLabel.gradientBottom = new Color((float)109/255,(float)109/255,(float)109/255);
					}else{
						t.gameObject.AddComponent<UIEventListener>().onClick = OnFuVhouChallengePlayer;
					}
					
				}else{
					winTrans.localPosition = Vector3.zero;
				}
			}

			if(friendVO.career == 1){
				newItemTrans.FindChild("avatar").GetComponent<UISprite>().spriteName = "arenaface01";
			}else{
				newItemTrans.FindChild("avatar").GetComponent<UISprite>().spriteName = "arenaface02";
			}

			newItemTrans.FindChild("labLevel").GetComponent<UILabel>().text = "Lv" + friendVO.level.ToString();
			newItemTrans.FindChild("labName").GetComponent<UILabel>().text = friendVO.nickname;
			newItemTrans.FindChild("labJingJi").GetComponent<UILabel>().text = friendVO.arena_score.ToString();
			newItemTrans.FindChild("spVip").gameObject.SetActive(friendVO.isVip);
			newItem.AddComponent<UIDragScrollView>().scrollView = listView;
			newItemTrans.parent = listContent.transform;
			newItemTrans.localPosition = Vector3.zero;
			newItemTrans.localScale = Vector3.one;
			// The row-wide click opens the user info window, separate from the listener on the
			// inner button.
			newItem.AddComponent<UIEventListener>().onClick = OnShowUserInfo;
			listContent.repositionNow = true;
		}
		
		private void OnShowUserInfo (GameObject button)
		{
				int uid = int.Parse(button.name);
				UserInfoWindow window = ShowWindow("UserInfoWindow").GetComponent<UserInfoWindow>();
				window.uid = uid;
				window.OnCloseEvent = OnUserInfoWindowClose;

		}

		private void OnFreshChallengeList (GameObject button){
			ArenaManager.Instance.FreshChallengeList();
		}
		
		private void OnUserInfoWindowClose(){
			
		}
		
		
		public void OnChallengePlayer(GameObject button){
			// 发送挑战对手 网络数据
			CCMD49002 bean = new CCMD49002();
			// The button is buttons/btnViewInfo, so two parents up is the row root, whose name
			// holds the player id.
			bean.uid = int.Parse(button.transform.parent.parent.name);
			SendDataToServer((ushort)CMD.CCMD49002, bean);
		}

		public void OnFuVhouChallengePlayer(GameObject button){
			CCMD49002 bean = new CCMD49002();
			// The fid label is a sibling of the button under the same buttons node, filled in
			// AddArenaItem for record rows.
			int fid = int.Parse(button.transform.parent.FindChild("fid").GetComponent<UILabel>().text);
			bean.fid = fid;

			bean.uid = int.Parse(button.transform.parent.parent.name);

			SendDataToServer((ushort)CMD.CCMD49002, bean);
		}
		
		private void OnMainRoleInfoUpdate(){
		}
		
		// 其他界面覆盖到此界面
		public override void OnBack(){
			base.OnBack();
			// The restore countdown pauses while another window covers this one and resumes in
			// OnFront; the refresh timer is not touched here.
			TimerManager.Instance.Stop(challengeNumTimeId);
		}
		
		// 此界面从别的界面返回的时候
		public override void OnFront(){
			base.OnFront();
			TimerManager.Instance.Start(challengeNumTimeId);
		}
		
		// 释放资源
		private void Release(){
			
			TimerManager.Instance.Stop(freshTimeId);
			TimerManager.Instance.Stop (challengeNumTimeId);
			RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= OnMainRoleInfoUpdate;
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
		}
		
		public override void OnClose(GameObject button)
		{
			Release();
			((BralaVio.FightCorpse.Scene.HomeScene)SceneManager.Instance.CurrentSence).PlayPosition(false);
			base.OnClose(button);

		}
	}
}
