/*
 * One row for an item. SetData stores the EquipVO, draws its icon and name and calls ResetData,
 * which reads the owned count from the backpack. OnBuy looks up the shop entry for the item's
 * basic id and sends command 15019 directly through NetManager; the row itself never listens for
 * the reply.
 */
using UnityEngine;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Shop.Vo;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 道具条目：图标、名称、拥有数量和购买按钮（购买结果 15019 由所在窗口收到后 ResetData）
    /// </summary>
    public class DaoJuListItem : MonoBehaviour
    {
        public UITexture icon;
        public UILabel labName;
        public UILabel labNum;
        public GameObject btnBuy;

        [HideInInspector]
        public EquipVO equipVO;

        private void Awake()
        {
            UIEventListener.Get(btnBuy).onClick = OnBuy;
        }

        public void SetData(EquipVO vo)
        {
            equipVO = vo;
            icon.mainTexture = vo.basic.goodsIcon();
            labName.text = vo.basic.goods_name;
            ResetData();
        }

        /// <summary>
        /// 按背包刷新数量
        /// </summary>
        public void ResetData()
        {
            // When the backpack holds this kind of item, its id is copied into equipVO; otherwise
            // the id keeps its previous value.
            GoodsInfo info = GoodsListManage.Instance.getOneTypeGoods(equipVO.basicId);
            if (info != null)
            {
                equipVO.id = info.id;
            }
            equipVO.num = GoodsListManage.Instance.GetGoodsCountById(equipVO.basicId);
            labNum.text = "x" + equipVO.num;
        }

        private void OnBuy(GameObject button)
        {
            ShopGoodsVo shopVo = ShopManager.Instance.GetShopGoodsVO(equipVO.basicId);
            // An item with no shop entry makes the buy button do nothing.
            if (shopVo == null)
            {
                return;
            }
            CCMD15019 bean = new CCMD15019();
            bean.type = shopVo.type;
            bean.id = shopVo.id;
            NetManager.Instance.SendData((ushort)15019, bean);
        }
    }
}
