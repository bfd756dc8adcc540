/*
 * Shows one mail and its optional single award. OnShowMailDetail reads the award string: ids 1 to
 * 4 show a currency sprite with the second field as the count, and other ids show a goods icon
 * with star display and the third field as the count. The get button sends command 61001 with the
 * mail id. A mail without an award hides the goods panel and sends 61001 at once. OnStart
 * subscribes to server data and OnClose unsubscribes.
 */
using BrateLix.Scene.VO.BackPack;
using System;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.Mail;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Net.Command;
using BrateLix.Net;
using BralaVio.FightCorpse.Net.SendMSG;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class MailDetailWindow : BaseWindow
	{
		public UILabel labawardNum;
		public UISprite awardIcon;
		public UITexture goodsIcon;
		public UISprite goodsbg;
		public UILabel labContent;
		public UIButton btnGetGoods;
		public GameObject goods_content;
		/// <summary>
		/// Set by OnShowMailDetail; OnGetGoods reads its id, so OnShowMailDetail must run first.
		/// </summary>
		MailVO mailVO;

		public MailDetailWindow ()
		{
		}
		public override void OnStart ()
		{
			transform.FindChild("Anchor/btnGetAll/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_10");
			btnGetGoods.gameObject.AddComponent<UIEventListener>().onClick=OnGetGoods;
			NetManager.Instance.OnReceiveServerData+=OnReceiveServerData;
			base.OnStart ();
		}
		void OnGetGoods(GameObject button)
		{
			CCMD61001 cmd = new CCMD61001 ();
			cmd.id = mailVO.id;
			SendDataToServer(61001,cmd);
		}
		void OnReceiveServerData (int cmd, BaseCommand data)
		{
			switch(cmd)
			{
				case 61001:
				// Closes only while the goods panel is shown; for award-less mails it was hidden,
				// so their automatic 61001 reply leaves the window open.
				if(goods_content.activeInHierarchy)
				{
					Close();
				}
				break;
			}
		}
		public void OnShowMailDetail(MailVO vo)
		{
			mailVO = vo;

			if(mailVO.award!=string.Empty)
			{
				string[] goods=mailVO.award.Split('|');

				// E.g. "2|100" shows the cash sprite with "X100", and "1001|3|2" shows goods 1001
				// with "X2".
				int id=int.Parse(goods[0]);
				goodsbg.gameObject.SetActive(false);
				if(id==1)
				{
					awardIcon.spriteName="gold";
					labawardNum.text="X"+goods[1];
				}
				else if(id==2)
				{
					awardIcon.spriteName="cash";
					labawardNum.text="X"+goods[1];

				}else if(id==3)
				{
					awardIcon.spriteName="energy01";
					labawardNum.text="X"+goods[1];

				}else if(id==4)
				{
					awardIcon.spriteName="love";
					labawardNum.text="X"+goods[1];

				}
				else
				{
					awardIcon.gameObject.SetActive(false);
					goodsbg.gameObject.SetActive(true);

					GoodsBasic item = GoodsListManage.Instance.getBasicGood(id);
						
					if(item!=null)
					{
						if(!item.isEquip())
						{
							goodsIcon.mainTexture = item.goodsIcon();
							goodsIcon.height = 78;
							goodsIcon.width = 78;
				
							EquipUtils.ShowStar(goodsbg.transform,0);
						}
						else
						{
							// For equipment the second field is the star count; non-equipment
							// shows 0 stars.
							int needStar=int.Parse(goods[1]);
							EquipUtils.ShowStar(goodsbg.transform,needStar);
						}
					}

					// Goods entries need a third field for the count.
					labawardNum.text="X"+goods[2];

				}
			}
			else
			{
				goods_content.SetActive(false);
				transform.FindChild("Anchor/btnGetAll/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_10");
				btnGetGoods.gameObject.SetActive(false);
				CCMD61001 cmd = new CCMD61001 ();
				cmd.id = mailVO.id;
				SendDataToServer(61001,cmd);
			}
			labContent.text=mailVO.content;
			
		}
		public override void OnClose (GameObject button)
		{
			NetManager.Instance.OnReceiveServerData-=OnReceiveServerData;
			base.OnClose (button);
		}
	}
}
