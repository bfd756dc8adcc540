/*
 * Runs a card-flip reward window for drop 10006. The cards are dealt face up, gathered face down
 * and laid out again; the player then picks one card and may afterwards pay for the rest. OnStart
 * loads the drop, subscribes to server data and calls InitUI, which chains ShowCardAnimator1, 2
 * and 3 through Invoke. OnClickCard chooses the awarded item, swaps card faces so the picked card
 * shows it, and submits CMD30005 at price "0". That reply reveals the other cards. Paying makes a
 * code from items 1 to 5 and submits at the drop price, and that reply closes the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.HUD;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Model;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class DRemakeWindow: BaseWindow
	{		
		public UILabel labTips;
		
		public GameObject btnPay;
		public GameObject btnClose;
		public List<Transform> cardGoItems;
		
		public GameObject labPay;
		public GameObject labGet;
		public GameObject qinahuacg_cg;
		
		private string code = string.Empty;
		private DropVO dropItem;
		/// <summary>
		/// Drop id used to load the drop and to make every local drop code here.
		/// </summary>
		private const int dropId = 10006;
		/// <summary>
		/// isclick blocks a second pick; isclickBuy marks the paid submit, which sends the drop
		/// price and closes the window on reply.
		/// </summary>
		private bool isclick;
		private bool isclickBuy;
		/// <summary>
		/// The picked card's index, which the reply skips when revealing the other cards.
		/// </summary>
		private int index;
		
		/// <summary>
		/// Cards 0 to 2 form the top row at x -160, 0 and 160 with y 88; cards 3 to 5 use the same
		/// x values with y -97.
		/// </summary>
		private float cardX = 160;
		private int curCardIndex;
		
		public DRemakeWindow()
		{		
		}
		
		public override void OnStart ()
		{
			dropItem = DropUtils.GetDropVO (dropId, 11, 5);
			
			btnPay.SetActive(false);
			btnClose.SetActive(false);
			// One handler serves both buttons and branches on the object's name, so they must be
			// named btnPay and btnClose.
			btnPay.AddComponent<UIEventListener>().onClick = OnClickHandler;		
			btnClose.AddComponent<UIEventListener>().onClick = OnClickHandler;
			
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			
			base.OnStart ();
			
			//####交战失败画面特效别名ordersinlayer显示在最上面
			if(qinahuacg_cg != null)
			{
				SetEeffctRenderQueue(qinahuacg_cg.transform.parent.gameObject);
			}
			
			labGet.SetActive(false);
			labPay.SetActive(true);
			
			InitUI();
		}
		
		public void OnClickHandler(GameObject go) {
			switch (go.name) {
			case "btnPay":
				isclickBuy = true;			
				//生成一个本地掉落码
				List<int> itemIdList = new List<int> ();
				// The paid code covers items 1 to 5, so the drop needs at least six items.
				for( int i = 1; i<6; i++) 
				{
					itemIdList.Add(dropItem.items[i].id);
				}
				code = LocalManager.Instance.MakeLocalDrop (dropId, itemIdList).ToString();
				
				SceneManager.Instance.CurrentSence.PayMentCheck(dropItem.payid, new DelegateEvent(SubmitHandler));
				break;
			case "btnClose":
				tClose();
				break;
			}
		}
		
		private void SubmitHandler()
		{
			CCMD30005 ccmd = new CCMD30005();
			ccmd.code = code;
			// The card pick sends price "0"; only the pay button sends the drop price.
			if (isclickBuy)
			{
				ccmd.price = dropItem.price.ToString ();
			}
			else 
			{
				ccmd.price = "0";
			}
			SendDataToServer(CmdNames.CMD30005, ccmd);
		}
		
		private void OnReceiveServerData (int cmd, BaseCommand data)
		{
			switch (cmd) 
			{
			case CmdNames.CMD30005:
				if( data.gotGoodsDic.Values.Count > 0 ) {
					AlertMessageTip( LanguageManager.Instance.GetValueByKey("GET_AWARD_SUCCESS") );
				}

				// After payment the window closes. After the pick, every card but the picked one
				// is turned face up without the got label, which needs six cards.
				if (isclickBuy)
				{
					tClose();
				}
				else 
				{
					
					//#### 显示奖励 #####
					for( int i = 0; i < 6; i ++ )
					{
						if( i != index )
						{
							//### 翻专栏
							JustOpen(cardGoItems[i], false);
						}
					}
				}
				break;
			}
		}

		//##### 点击卡牌 #####
		private void OnClickCard(GameObject go)
		{
			// Picks are ignored once one has been made, and until ShowCardAnimator3 has shown the
			// close button.
			if (isclick || !btnClose.activeInHierarchy)
			{
				return;
			}
			
			// The awarded index ie is 0 unless a roll from 1 to 9999 exceeds 7000; then
			// Random.Range picks from 0 up to but not including Count - 1, so with six items it
			// gives 0 to 4.
			int ie = 0;
			if (UnityEngine.Random.Range(1, 10000) > 7000)
			{
				ie = UnityEngine.Random.Range(0, dropItem.items.Count - 1);
			}
			
			isclick = true;
			// The fifth character of the card's name must be its index digit.
			index = int.Parse( go.name.Substring(4, 1) );
			//### 换卡背
			if (index != ie)
			{
				ChanageUI (cardGoItems [index], dropItem.items [ie], true);
				ChanageUI (cardGoItems [ie], dropItem.items [index], false);
			}
			else 
			{
				JustOpen (cardGoItems [ie], true);
			}
				
			// The code for the pick covers only item ie.
			List<int> itemIdList = new List<int> ();
			itemIdList.Add (dropItem.items[ie].id);
			code = LocalManager.Instance.MakeLocalDrop (dropId, itemIdList).ToString();
			
			SubmitHandler ();

			btnPay.SetActive (true);
		}
		
		/// <summary>
		/// Rewrites a card's icon, name and stars from vo; with isopen it also hides the back and
		/// shows the got label.
		/// </summary>
		private void ChanageUI(Transform trans, ItemVO vo, bool isopen)
		{
			UITexture goods = trans.FindChild ("goods").GetComponent<UITexture>();
			UILabel lab = trans.FindChild ("labGet").GetComponent<UILabel>();
			if (isopen)
			{
				lab.gameObject.SetActive(true);
				GameObject bg = trans.FindChild ("bg").gameObject;
				bg.SetActive (false);
			}
		
			goods.mainTexture = ResourcesManager.Instance.LoadGoodsIcon (vo.icon);
			lab = trans.FindChild ("Label").GetComponent<UILabel>();
			lab.text = vo.name + "x" + vo.num;
			GameObject startgo = trans.FindChild ("star").gameObject;
			startgo.SetActive (false);
			if (vo.star > 0)
			{
				startgo.SetActive (true);
				// Slots star1 to star5 are shown up to vo.star, so star 3 shows star1 to star3.
				for (int jj = 1; jj < 6; jj++)
				{
					if (jj <= vo.star)
					{
						startgo.transform.FindChild("star" + jj).gameObject.SetActive (true);
					}
					else
					{
						startgo.transform.FindChild("star" + jj).gameObject.SetActive (false);
					}
				}
			}
		}
		
		//### 直接翻牌奖励
		private void JustOpen (Transform trans, bool isopen)
		{
			// Turns a card face up by hiding its back; the got label appears only for the player's
			// own card.
			UILabel lab = trans.FindChild ("labGet").GetComponent<UILabel>();
			if (isopen)
			{
				lab.gameObject.SetActive(true);
			}
			GameObject bg = trans.FindChild ("bg").gameObject;
			bg.SetActive (false);
		}
		
		private void InitUI()
		{
			labTips.text = dropItem.msg1;
			
			UITexture ut = null;
			UILabel ul = null;
			ItemVO itemVo = null;
			
			// Card i shows drop item i, so the drop needs at least as many items as there are
			// cards. Cards start face up, off-screen to the left, at three times their scale.
			for (int i = 0; i < cardGoItems.Count; i++) 
			{
				itemVo =dropItem.items[i];
				Transform ctrans = cardGoItems[i];
				ut = ctrans.FindChild("goods").GetComponent<UITexture>();
				ul = ctrans.FindChild("labGet").GetComponent<UILabel>();
				ul.gameObject.SetActive(false);
				
				ul = cardGoItems[i].FindChild("Label").GetComponent<UILabel> ();
				
				ul.text = itemVo.name + "x" + itemVo.num;
				ut.mainTexture = ResourcesManager.Instance.LoadGoodsIcon (itemVo.icon);
				cardGoItems [i].gameObject.AddComponent<UIEventListener>().onClick = OnClickCard;
				
				ctrans.FindChild ("bg").gameObject.SetActive (false);
				ctrans.localPosition = new Vector3(-Screen.currentResolution.width , 0, 0);
				ctrans.localScale = Vector3.one * 3;
				
				//### 星级设置
				GameObject obj = cardGoItems[i].FindChild("star").gameObject;
				obj.SetActive (false);
				if (itemVo.star > 0)
				{
					obj.SetActive (true);
					for (int j = 1; j < 6; j++)
					{
						if (j <= itemVo.star)
						{
							obj.transform.FindChild("star" + j).gameObject.SetActive (true);
						}
						else
						{
							obj.transform.FindChild("star" + j).gameObject.SetActive (false);
						}
					}
				}
			}
			
			ShowCardAnimator1 ();
		}
		
		private void ShowCardAnimator1 ()
		{
			// Each call slides one card into its grid spot over 0.5 s, scales it to 1.3 and
			// schedules the next card 0.2 s later. For example, card 4 goes to x = -160 + 1 * 160
			// = 0, y = -97. After the last card the counter is reset and ShowCardAnimator2 runs 1
			// s later.
			if (curCardIndex < cardGoItems.Count)
			{
				Transform ts = cardGoItems [curCardIndex];
				
				Vector3 v= new Vector3 (- cardX + curCardIndex * cardX, 88, 0);
				if (this.curCardIndex > 2)
				{
					v.x = -cardX + (curCardIndex - 3) * cardX;
					v.y = -97;
				}
				TweenPosition.Begin (ts.gameObject, 0.5f, v);
				TweenScale.Begin (ts.gameObject, 0.5f, new Vector3 (1.3f, 1.3f, 1.3f));	
				
				Invoke ("ShowCardAnimator1", 0.2f);
				curCardIndex++;
			}
			else 
			{
				curCardIndex = 0;
				Invoke("ShowCardAnimator2", 1);
			}
		}
		
		private void ShowCardAnimator2 ()
		{
			// Turns every card face down and gathers them at the centre; ShowCardAnimator3 deals
			// them back 0.6 s later.
			for (int i = 0; i < cardGoItems.Count; i++)
			{
				Transform ts = cardGoItems [i];
				ts.FindChild("bg").gameObject.SetActive(true);	
				TweenPosition.Begin (ts.gameObject, 0.3f, Vector3.zero);	
			}
			Invoke ("ShowCardAnimator3", 0.6f);
		}
		
		private void ShowCardAnimator3 ()
		{
			curCardIndex = 0;
			// Returns the cards to the same grid spots over 0.1 s, then shows the close button,
			// which also unlocks card picks.
			for (int i = 0; i < cardGoItems.Count; i++)
			{
				Transform ts = cardGoItems [i];

				Vector3 v= new Vector3 (- cardX + curCardIndex * cardX, 88, 0);
				if (this.curCardIndex > 2)
				{
					v.x = -cardX + (curCardIndex - 3) * cardX;
					v.y = -97;
				}
				TweenPosition.Begin (ts.gameObject, 0.1f, v);
				curCardIndex++;
			}		
			
			btnClose.SetActive(true);
		}
		
		/// <summary>
		/// Used by the close button and after the paid reply.
		/// </summary>
		private void tClose() 
		{
			//#### 挑战下一关
			FuBenEndTimerWin.Instance.ShowFightOverPanel();
			
			SceneManager.Instance.CurrentSence.StoAllAI(false);
			Close();
		}
		
		public override void OnClose (GameObject button)
		{
			// Unsubscribes so a closed window gets no further replies.
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			
			base.OnClose (button);		
		}
	}
}
