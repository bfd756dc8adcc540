/*
 * Shows one shop goods cell. SetData fills the name, icon, description, price, currency icon and
 * owned count from a GoodsBasic and its shop record. Clicking buy sends CCMD15019 with the shop
 * type and id, then subscribes to server data. When SCMD15019 arrives, the cell redraws itself and
 * unsubscribes. Every click also passes the goods to BagDelegate.
 */
using BrateLix.Resources;

using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Shop.Vo;
using BrateLix.OpenDynamicData;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;

using UnityEngine;

using BrateLix.HUD.Windows;

using System;

using BralaVio.FightCorpse.HUD.WindowDialog;

using BralaVio.FightCorpse.Common;

using GtkEggs.Framework.Managers;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class BagGoodsItem : BaseWindow {
		
		public UILabel infoName, infoMsg;
		
		public UITexture icon;
		
		public GameObject btnBuy ;
		
		public UILabel cost, labHas;

		public GameObject goldIcon, cashIcon;

		private GoodsBasic _basic;

        public BagGoodsItem()
            : base()
        {
        }

		private void Awake () {
			// Only btnBuy gets a listener, so the switch sees only that name.
			btnBuy.AddComponent <UIEventListener>().onClick = OnClickHandler;
		}

		private void OnClickHandler (GameObject go){
			switch(go.name){
				case "btnBuy":
					ShopGoodsVo shopVo = ShopManager.Instance.GetShopGoodsVO(_basic.goods_id);
					// Goods without a shop record send no request, but they still reach the
					// delegate below.
					if (shopVo == null) break;
					// This subscription is removed in OnReceiveServerData once SCMD15019 arrives.
					NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
					CCMD15019 bean = new CCMD15019();
					bean.type = shopVo.type;
					bean.id = shopVo.id;
					SendDataToServer((ushort)CMD.CCMD15019,bean);
                    break;
			}
			BagDelegate.Instance.RunDelegate (_basic);
		}
		
		public void SetData(GoodsBasic basic)
        {
			_basic = basic;
			// Null data hides the cell and also leaves _basic null.
			if (basic == null) {
				gameObject.SetActive(false);
				return;
			}
			gameObject.SetActive(true);
			ShopGoodsVo shopVo = ShopManager.Instance.GetShopGoodsVO(_basic.goods_id);
			cost.text = "0";
			if (shopVo != null){
				cost.text = shopVo.price.ToString();
			}
			labHas.text = string.Empty;
			infoName.text = basic.goods_name;
			icon.mainTexture = basic.goodsIcon();
			//  如果为点卷，则显示点卷图标，否则显示金币图标
			if(shopVo != null && shopVo.type == 2){
				cashIcon.SetActive(true);
				goldIcon.SetActive(false);
			}else{
				cashIcon.SetActive(false);
				goldIcon.SetActive(true);
			}

			infoMsg.text = basic.intro;
			// The "#" in the localized text is replaced with the number currently owned.
			labHas.text = LanguageManager.Instance.GetValueByKey("LABEL6").Replace("#",GoodsListManage.Instance.GetGoodsCountById(_basic.goods_id).ToString());
			btnBuy.SetActive(true);
			
		}
		
		
		private void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch (cmd)
			{
				case (ushort)CMD.SCMD15019:
					// Redrawing after the purchase refreshes the owned count.
					SetData(_basic);
					NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
					break;
			}
		}
	}
}
