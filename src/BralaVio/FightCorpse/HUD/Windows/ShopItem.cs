/*
 * Fills one shop entry from a ShopGoodsVo, with stars, name, icon and a price shown as gold,
 * honour or the plain price. Goods of basic type 5 also get a moved buy button and a visible try
 * button.
 */
using UnityEngine;

using BrateLix.Chat;
using BrateLix.Core;
using BrateLix.HUD.Windows;
using BrateLix.HUD.Windows.Alert;
using BrateLix.Inits.Vo;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Vo;
using BrateLix.Resources;
using BrateLix.Scene.Shop.Vo;
using BrateLix.Utils;
using BrateLix.Configs;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.Timer;
using BrateLix.HUD.Tooltip;

using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;

//購物城條目
namespace BralaVio.FightCorpse.HUD.Windows{
	public class ShopItem : MonoBehaviour
	{
		
		public UILabel labPrice;
		
		public UILabel labName;
		
		public UITexture icon;

		public UISprite price_icon;

		public GameObject btnBuy;
		public GameObject btnTry;
		public ShopGoodsVo shopGoodsVO;


		public void SetData(int type,ShopGoodsVo vO)
		{
			shopGoodsVO=vO;


			GoodsInfo goods = GoodsListManage.Instance.MakeGoodsInfoByTypeId(shopGoodsVO.goods_id);
			var equipVO = EquipManager.Instance.GetEquipByGoodsInfo(goods);
			// Stars are shown before the basic check, so an entry with no basic data still gets
			// its stars but keeps its old name, icon and price.
			EquipUtils.ShowStar(transform, equipVO);

			if(shopGoodsVO.basic==null)
				return;

			labName.text=shopGoodsVO.basic.goods_name;

			icon.mainTexture = shopGoodsVO.basic.goodsIcon();

			// vO.type 3 always shows price in gold and ignores the type argument. Otherwise type 1
			// shows honour with a 50×50 icon, and any other type shows price with the sprite left
			// as it was.
			if(vO.type==3)
			{
				labPrice.text=shopGoodsVO.price.ToString();
				price_icon.spriteName = "gold";
			}else
			{
				if(type==1)
				{
					labPrice.text = shopGoodsVO.honour.ToString();
					price_icon.spriteName = "honour";
					price_icon.width = 50;
					price_icon.height = 50;
				}else
				{
					labPrice.text = shopGoodsVO.price.ToString();
				}
				
				// No branch hides btnTry or moves btnBuy back, so both stay as set if this entry
				// is later filled with other goods.
				if(shopGoodsVO.basic.type==5)
				{
					this.btnBuy.transform.localPosition=new Vector3(71,-99f,0);
					this.btnTry.gameObject.SetActive(true);
				}
			}
		}


	}
}
