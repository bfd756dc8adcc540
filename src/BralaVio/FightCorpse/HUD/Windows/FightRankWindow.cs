/*
 * Fight ranking window that requests the ranking from the server when it starts and fills two
 * scrolling tables from the reply, one for the friend ranking and one for the world ranking. It
 * listens on NetManager.OnReceiveServerData from OnStart until OnClose and reacts only to the
 * FIGHT_RANK command. Each row is built from a prefab, numbered from 1 within its own list, and
 * opens the user info window when clicked.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;
using BrateLix.Resources;
using BrateLix.Net;
using BrateLix.Scene.VO.Friend;
using BrateLix.Net.Command;
using System.Collections.Generic;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene;
using BrateLix.Scene;



namespace BralaVio.FightCorpse.HUD.Windows
{
	public class FightRankWindow : BaseWindow
	{
		
		public UIScrollView listView1;
		public UITable listContent1;
		public UILabel labMyInfo;		
		public UIScrollView listView2;
		public UITable listContent2;
		
		private List<FriendVO> worldList = new List<FriendVO>();
		private List<FriendVO> friendList = new List<FriendVO>();
		/// <summary>
		/// Next rank number to draw; ShowList resets it to 1 before each list.
		/// </summary>
		private int rankNum;
		
		public override void OnAwake ()
		{
			base.OnAwake ();
			
			mTitle = LanguageManager.Instance.GetValueByKey("FIGHT_RANK");
		}
		
		public override void OnStart ()
		{
			base.OnStart ();
			
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			
			labMyInfo.text = string.Empty;
			  
			SendDataToServer((ushort)ActionType.FIGHT_RANK);
		}
		
		
		void OnReceiveServerData (int cmd, BaseCommand data)
		{
			switch (cmd) {
			case (int)ActionType.FIGHT_RANK:
				
				// The reply to this command is cast to SCMD30018, and a reply of any other type
				// would throw here.
				SCMD30018 serverData = (SCMD30018)data;
				friendList = serverData.ffriendList;
				worldList = serverData.worldList;
				
				
				// The localized template's #1, #2 and #3 placeholders receive this player's value,
				// friend rank and world rank.
				string infoStr= LanguageManager.Instance.GetValueByKey("MY_FRANK");
				infoStr= infoStr.Replace("#1",serverData.myFData.ToString());
				infoStr= infoStr.Replace("#2",serverData.myFriendRank.ToString());
				infoStr= infoStr.Replace("#3",serverData.myWorldRank.ToString());
				labMyInfo.text = infoStr;
				
				ShowList();
				break;
			}
		}
		
		private void ShowList()
		{
			rankNum = 1;
			foreach (FriendVO fVo in friendList) 
			{
				AddArenaItem(0, fVo);
			}
			
			rankNum = 1;
			foreach (FriendVO fVo in worldList) 
			{
				AddArenaItem(1, fVo);
			}
		}
		
		/// <summary>
		/// A type of 0 targets the friend table, and any other value targets the world table.
		/// </summary>
		private void AddArenaItem(int type, FriendVO friendVO)
		{
			UIScrollView sc;
			UITable tableCont;
			if( type ==0)
			{
				sc = listView1;
				tableCont = listContent1;
				
			}
			else
			{
			sc = listView2;
				tableCont = listContent2;
			}
			
			GameObject go = null;
			Transform trans = null;
			
			go = ResourcesManager.Instance.InstantiateHUDObject("FRankItem");
			trans = go.transform;
			// The row's name holds the player id so OnShowUserInfo can parse it back on click.
			go.name = friendVO.player_id.ToString();
			
			Transform temp;
			// Ranks 1 to 3 use a medal sprite, for example rank 2 becomes "arenajz02"; later ranks
			// show the number as text.
			if(rankNum<4)
			{
				temp = trans.FindChild("buttons/ranknum");
			    temp.gameObject.SetActive(true);
				temp.GetComponent<UISprite>().spriteName="arenajz0"+rankNum.ToString();
				
			}else
			{
				temp = trans.FindChild("buttons/labRanknum");
			    temp.gameObject.SetActive(true);
				temp.GetComponent<UILabel>().text = rankNum.ToString();
			}
			rankNum++;
			
			trans.FindChild("avatar").GetComponent<UISprite>().spriteName = "seer_tx_0"+friendVO.career;
			trans.FindChild("labLevel").GetComponent<UILabel>().text = "Lv" + friendVO.level;
			trans.FindChild("labName").GetComponent<UILabel>().text = friendVO.nickname;
			trans.FindChild("labJingJi").GetComponent<UILabel>().text = friendVO.arena_score.ToString();
			trans.FindChild("spVip").gameObject.SetActive(friendVO.isVip);
			
			// Highlights the row that belongs to the local player.
			if (friendVO.player_id == RoleManager.Instance.roleBaseInfo.id) {
				trans.FindChild("selectedbg").gameObject.SetActive(true);
			}
			go.AddComponent<UIEventListener>().onClick = OnShowUserInfo;
			go.AddComponent<UIDragScrollView>().scrollView = sc;
			// Reparenting keeps the world transform, so position and scale are reset to fit the
			// table's layout.
			trans.parent = tableCont.transform;
			trans.localPosition = Vector3.zero;
			trans.localScale = Vector3.one;
			tableCont.repositionNow = true;
		}
		private void OnShowUserInfo(GameObject button)
		{
			// Parses the player id that AddArenaItem stored in the row's name.
			int uid = int.Parse(button.name);
			UserInfoWindow winUserInfo = ShowWindow("UserInfoWindow").GetComponent<UserInfoWindow>();
			winUserInfo.uid = uid;
		}
		
		
        public override void OnClose(GameObject button)
        {
			// Unsubscribes so replies no longer reach a closed window. The cast that follows
			// requires the current scene to be a HomeScene.
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			((HomeScene)(SceneManager.Instance.CurrentSence)).PlayPosition(false);
				
            base.OnClose(button);
        }
		
	}
}
