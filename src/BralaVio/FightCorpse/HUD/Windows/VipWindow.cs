/*
 * Shows what the next VIP level gives and lets the player buy it. The level shown is the current
 * level plus one, capped at 5. OnAwake wires the buy button, and OnStart draws the content and
 * starts listening for server replies. A purchase first goes through the current scene's payment
 * check with the cached pack's payid, then sends command 30007 with the pack id. A 30007 reply
 * plays a sound and redraws from the current role info. OnClose stops listening, and when the
 * window was opened from home it tells the HomeScene to play its position.
 */
using System;
using System.Text;
using BrateLix.Net;
using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.Shop;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.VO.LiBao;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Net.Command;
using BrateLix.Scene.Characters;
using BrateLix.Resources;
using BrateLix.Audio;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Models;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO.Role;
using BralaVio.FightCorpse.Utils;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class VipWindow : BaseWindow {
		
		public GameObject tips;
		public GameObject btnOK;
		public UILabel labMessage;
		public UILabel labMyVip;
		public UILabel labNextVipLevel;
		public UISprite spNextLevel;
		public UILabel labButton;
		
		public GameObject[] vipOneGos;
		public GameObject[] goodsList;

		public bool isOpenInHome = true;
		
		private LiBaoVO liBaoVO;

		/// <summary>
		/// Highest VIP level. It caps the level on display, and once the role's current level
		/// reaches it, buying is switched off in both ShowVipInfo and OnBuyItem.
		/// </summary>
		private const int maxVipLevel = 5;

		public VipWindow()
			: base()
		{
			
		}
		
		public override void OnAwake() {
			base.OnAwake();
			// ShowVipInfo later clears onClick on this same listener when the role is at the top
			// level.
			btnOK.AddComponent<UIEventListener>().onClick = OnBuyItem;
		}

		public override void OnStart() {
			base.OnStart();
			ShowVipInfo();
			Vector3 position = this.transform.localPosition;
			position.z = -600;
			this.transform.localPosition = position;

			// Paired with the removal in OnClose, so replies stop reaching the window once it is
			// closed.
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

			if(tips != null) {
				tips.SetActive(true);
				
			}
		}
		
		
		private void ShowVipInfo() {
			// The cached pack supplies the payid for OnBuyItem and the id for DoBuyItem, so both
			// depend on this having run.
			this.liBaoVO = ShopManager.Instance.GetLiBaoVO(14);
			int vipLevel = 1;
			// Shows the next level, clamped: current 2 shows 3, current 4 shows 5, and current 5
			// still shows 5.
			if(RoleManager.Instance.roleBaseInfo.vipLevel+1 <= maxVipLevel) {
				vipLevel = RoleManager.Instance.roleBaseInfo.vipLevel+1;
			} else {
				vipLevel = maxVipLevel;
			}
			VIPVO vipvo = EquipManager.Instance.GetVIPVO(vipLevel);
		
			// Cleared first, so the text stays empty if no VIPVO exists for the level.
			labMessage.text = string.Empty;
			if(vipvo != null) {
				spNextLevel.spriteName = "vip_icon_0" + vipLevel;
				string shopInfo;
				// An existing VIP sees a caption with the target level in place of '#'. A non-VIP
				// sees the same kind of template with '#' removed.
				if(RoleManager.Instance.roleBaseInfo.isVip) {
					//升级购买
					shopInfo = LanguageManager.Instance.GetValueByKey("VIP_BUTTON_TITLE1");
					shopInfo = shopInfo.Replace("#",vipLevel.ToString());
					labButton.text = shopInfo;
				} else {
					//初次购买
					shopInfo = LanguageManager.Instance.GetValueByKey("VIP_BUTTON_TITLE0");
					shopInfo = shopInfo.Replace("#",string.Empty);
					labButton.text = shopInfo;
				}
				//充值表中vip价格
				shopInfo = LanguageManager.Instance.GetValueByKey("VIP_MY_VIP_TITLE");
				// In this template, #1 becomes the level's total price, #2 a line break and #3 the
				// level number.
				shopInfo = shopInfo.Replace("#1",vipvo.totalPrice.ToString());
				shopInfo = shopInfo.Replace("#2","\n");
				shopInfo = shopInfo.Replace("#3",vipLevel.ToString());
				labMyVip.text = shopInfo;

				// Each stat line is a localized template with '#' replaced by one VIPVO value. The
				// lines are joined by "\n", and the text ends with a trailing newline.
				StringBuilder message = new StringBuilder();
				message.Append(LanguageManager.Instance.GetValueByKey("VIP_TEQUAN1"));
				message.Append("\n");
				message.Append(LanguageManager.Instance.GetValueByKey("VIP_TEQUAN2"));
				message.Append("\n");
				shopInfo = LanguageManager.Instance.GetValueByKey("VIP_TEQUAN_EXP");
				shopInfo = shopInfo.Replace("#",vipvo.exp.ToString());
				message.Append(shopInfo);

				message.Append("\n");
				shopInfo = LanguageManager.Instance.GetValueByKey("VIP_TEQUAN_BULLET_NUM");
				shopInfo = shopInfo.Replace("#",vipvo.bullet_num.ToString());
				message.Append(shopInfo);

				message.Append("\n");
				shopInfo = LanguageManager.Instance.GetValueByKey("VIP_TEQUAN_BULLET_ATTACK");
				shopInfo = shopInfo.Replace("#",vipvo.attack.ToString());
				message.Append(shopInfo);

				message.Append("\n");
				shopInfo = LanguageManager.Instance.GetValueByKey("VIP_TEQUAN_BULLET_HP");
				shopInfo = shopInfo.Replace("#",vipvo.hp.ToString());
				message.Append(shopInfo);

				message.Append("\n");
				shopInfo = LanguageManager.Instance.GetValueByKey("VIP_TEQUAN_BULLET_DEF");
				shopInfo = shopInfo.Replace("#",vipvo.def.ToString());
				message.Append(shopInfo);

				message.Append("\n");
				shopInfo = LanguageManager.Instance.GetValueByKey("VIP_TEQUAN_CRIT_HURT");
				shopInfo = shopInfo.Replace("#",vipvo.crit_hurt.ToString());
				message.Append(shopInfo);

				message.Append("\n");
				shopInfo = LanguageManager.Instance.GetValueByKey("VIP_TEQUAN_WEAPON_SPEED");
				shopInfo = shopInfo.Replace("#",vipvo.weapon_speed.ToString());
				message.Append(shopInfo);

				message.Append("\n");
				shopInfo = LanguageManager.Instance.GetValueByKey("VIP_TEQUAN_ATT_DISTAN");
				shopInfo = shopInfo.Replace("#",vipvo.att_distan.ToString());
				message.Append(shopInfo);

				message.Append("\n");
				shopInfo = LanguageManager.Instance.GetValueByKey("VIP_TEQUAN_ATT_DISTAN");
				shopInfo = shopInfo.Replace("#",vipvo.att_distan.ToString());
				message.Append(shopInfo);
				message.Append("\n");
				labMessage.text = message.ToString();


				
				// All slots are hidden first, so slots filled by an earlier redraw with more items
				// do not stay visible.
				foreach(GameObject tmp in goodsList){
					tmp.SetActive(false);
				}

				// daoju holds comma-separated "id|count" entries, and entry i fills slot i. For
				// example, "101|2,205|1" shows goods 101 as "x2" in slot 0 and goods 205 as "x1"
				// in slot 1.
				string[] daoju = vipvo.daoju.Split(',');
				for(int i = 0;i<daoju.Length;i++) {
					string[] goods = daoju[i].Split('|');
					int id = int.Parse(goods[0]);
					GameObject go = goodsList[i];
					go.SetActive(true);
					GoodsBasic basic = GoodsListManage.Instance.getBasicGood(id);
					// When the goods id is unknown, the slot is still shown, but its icon, labels
					// and click handler are not set here.
					if(basic != null) {
						Transform trans = go.transform.FindChild("Texture");
						trans.GetComponent<UITexture>().mainTexture = basic.goodsIcon();
						go.transform.FindChild("labNum").GetComponent<UILabel>().text = "x"+goods[1];
						// The hidden labID label keeps the id so ShowGoodsInfo can read it back
						// from the clicked slot.
						go.transform.FindChild("labID").GetComponent<UILabel>().text = id.ToString();
						UIEventListener.Get(go).onClick = ShowGoodsInfo;
						go.GetComponent<UIButton>().tweenTarget =  trans.gameObject;

					}

				}
			}
			// Compares the current level, not the level on display. The caption is replaced with a
			// fixed text and greyed, the click handler is removed, and the UIButton is disabled.
			if(RoleManager.Instance.roleBaseInfo.vipLevel >= maxVipLevel) {
				UILabel label =  btnOK.transform.FindChild("labButton").GetComponent<UILabel>();
				label.text = "已升到满级";
				label.color = Color.gray;
				btnOK.GetComponent<UIEventListener>().onClick = null;
				UIButton uibutton = btnOK.GetComponent<UIButton>();
        		uibutton.enabled = false;
        		uibutton.SetState(UIButtonColor.State.Disabled,true);
			}
				
				

		}

		public void ShowGoodsInfo(GameObject button) {
			// Reads back the id that ShowVipInfo wrote into the slot's labID label.
			int goodsID = int.Parse(button.transform.FindChild("labID").GetComponent<UILabel>().text);
			EquipUtils.ShowGoodsTipsByGoodsId(goodsID);
		}

		public void OnBuyItem(GameObject button) {
			if(RoleManager.Instance.roleBaseInfo.vipLevel >= maxVipLevel) return;
			// DoBuyItem is handed to the payment check as a callback, not called directly.
			SceneManager.Instance.CurrentSence.PayMentCheck(this.liBaoVO.payid,DoBuyItem);
		}
		
		public void DoBuyItem() {
			CCMD30007 command = new CCMD30007();
			command.id = liBaoVO.id;
			SendDataToServer((ushort)30007,command);
		}

		private void OnReceiveServerData(int cmd,BaseCommand data) {
			switch(cmd)
			{			
			case 30007: //成功激活VIP
				AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1139),HUDManager.mRoot.gameObject);
				// Redraws from RoleManager's role info, which moves the display to the next level
				// and can disable the button.
				ShowVipInfo();
				
				break;
			}
		}
		
		public override void OnClose(GameObject button)
		{
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			// When the flag is set, the current scene is treated as a HomeScene.
			if(isOpenInHome)
			{
				(SceneManager.Instance.CurrentSence as HomeScene).PlayPosition(false);
			}
			base.OnClose(button);
		}

		
	}
}
