/*
 * Builds a shop list from ShopManager's goods under three tabs, keeping an item on a tab when its
 * gold, honour or price field is above zero. Each tab click clears the list and fills it again
 * with one instantiated ShopItem prefab per shown item. The buy button sends command 15019 with
 * the item's type and id. When the server sends back a message with that same command, the current
 * tab is rebuilt. The try button changes the main role's Cloth for a preview; OnStart saves the
 * old value and OnClose puts it back. OnClose also removes the two event handlers that OnStart
 * adds.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Shop.Vo;
using BrateLix.Resources;
using BrateLix.Net.Command;
using BrateLix.Net;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.Shop;
using BralaVio.FightCorpse.Scene;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ShopWindow : BaseWindow
    {
        /// <summary>
        /// Tab buttons; each needs children named selbg, labSel, labNormal and Background, and its
        /// name (btn1, btn2 or btn3) picks which goods are listed.
        /// </summary>
        public GameObject[] tabsArr;
        public GameObject PlayerMsg;
        public UIButton btnXianShi;//限时抢购
        public UIButton btnRongYu;//荣誉
        public UIButton btnZhuanShi;//钻石兑换
        public GameObject btnCash;//充值
        public UIScrollView listView;
        public UITable listContent;

        /// <summary>
        /// Currently selected tab; used to ignore repeat clicks and as the tab to rebuild after a
        /// 15019 reply.
        /// </summary>
        private GameObject curSelTab;

        /// <summary>
        /// 0 for the gold list, 1 for honour, 2 for price; passed to ShopItem.SetData so the item
        /// knows which cost it belongs to.
        /// </summary>
        private int curTabType = 0;
        /// <summary>
        /// Cloth value saved in OnStart before any try-on, so OnClose can restore it.
        /// </summary>
        private int roleCloth;
        private PlayerInfoUI playerInfo;

        /// <summary>
        /// Index into tabsArr of the tab opened on start; it must be a valid index or OnStart
        /// throws.
        /// </summary>
        public int startIndex = 0;

        public override void OnAwake()
        {
            transform.FindChild("Anchor/List/tabs/btn1/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_235");
            transform.FindChild("Anchor/List/tabs/btn1/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_235");
            transform.FindChild("Anchor/List/tabs/btn2/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_237");
            transform.FindChild("Anchor/List/tabs/btn2/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_238");
            transform.FindChild("Anchor/List/tabs/btn3/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_239");
            transform.FindChild("Anchor/List/tabs/btn3/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_240");
            btnCash.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("BUTTON_CHONGZHI");
            // A click on the cash button is passed to MainInfoWindow's add-cash handler through
            // OnChongZhi.
            btnCash.AddComponent<UIEventListener>().onClick = OnChongZhi;
            base.OnAwake();
            // Runs after base.OnAwake, so whatever title list the base set up is replaced by gold,
            // cash and honour.
            this.mTitleInfo.Clear();
            this.mTitleInfo.Add(TitleType.Gold);
            this.mTitleInfo.Add(TitleType.Cash);
            this.mTitleInfo.Add(TitleType.Hounor);
        }

        public override void OnStart()
        {
            InitTab(tabsArr);
            // Added at runtime; OnTryItem later uses it to redraw the role preview.
            playerInfo = PlayerMsg.AddComponent<PlayerInfoUI>();
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent += OnMainRoleInfoUpdate;
            // Both subscriptions are removed in OnClose; without that the handlers would keep
            // firing after the window is gone.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            OnMainRoleInfoUpdate();
            // Saved before the first tab is shown, so it is the cloth from before any try-on.
            roleCloth = RoleManager.Instance.roleBaseInfo.Cloth;
            // curSelTab is still null here, so this first click is not ignored and the start tab's
            // list is built.
            OnTabClick(tabsArr[startIndex].gameObject);
            base.OnStart();
            this.ShowOnTop();
        }

        public override void OnShowAnimationEnd()
        {
            base.OnShowAnimationEnd();
            // DelayShow runs 0.2 s after the show animation and calls the current scene's
            // OnShowLiBao(true, false).
            this.Invoke("DelayShow", 0.2f);
        }

        void DelayShow()
        {
            SceneManager.Instance.CurrentSence.OnShowLiBao(true, false);
        }

        public override void OnTabClick(GameObject button)
        {
            // Clicking the tab that is already selected does nothing; OnReceiveServerData clears
            // curSelTab first to force a rebuild.
            if (curSelTab == button)
            {
                return;
            }
            this.clearList();
            curSelTab = button;
            // All tabs are set to their normal look first, then only the clicked one gets the
            // selected look.
            foreach (GameObject tmp in tabsArr)
            {
                tmp.transform.Find("selbg").gameObject.SetActive(false);
                tmp.transform.Find("labSel").gameObject.SetActive(false);
                tmp.transform.Find("labNormal").gameObject.SetActive(true);
                tmp.transform.Find("Background").gameObject.SetActive(true);
            }
            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);
            button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);
            // A button with any other name leaves the list empty, because it was already cleared
            // above.
            switch (button.name)
            {
                case "btn1":
                    ShowGoldGoods();
                    break;
                case "btn2":
                    ShowRongYuGoods();
                    break;
                case "btn3":
                    ShowZuanShiGoods();
                    break;
            }
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                // Same command id that SubmitHandler sends; the current tab is re-clicked with
                // curSelTab set to null so its list is built again from ShopManager's data.
                case 15019:
                    GameObject curButton = curSelTab;
                    curSelTab = null;
                    OnTabClick(curButton);
                    break;
            }
        }

        private void clearList()
        {
            // The child count is read once before the loop; Unity's Destroy takes effect at the
            // end of the frame, so GetChild(i) still finds every old child while the loop runs.
            for (int i = 0, cnt = listContent.transform.childCount; i < cnt; i++)
            {
                Transform cld = listContent.transform.GetChild(i);
                GameObject.Destroy(cld.gameObject);
            }
        }
        //显示金币
        private void ShowGoldGoods()
        {
            curTabType = 0;
            // Tabs filter on different fields, so an item with gold 100 and honour 50 shows on
            // both the gold tab and the honour tab.
            foreach (ShopGoodsVo shopGoodsVO in ShopManager.Instance.shopGoodsList)
            {
                if (shopGoodsVO.gold > 0)
                {
                    this.AddShopItem(curTabType, shopGoodsVO);
                }
            }
        }

        private void ShowRongYuGoods()
        {
            curTabType = 1;
            foreach (ShopGoodsVo shopGoodsVO in ShopManager.Instance.shopGoodsList)
            {
                if (shopGoodsVO.honour > 0)
                {
                    this.AddShopItem(curTabType, shopGoodsVO);
                }
            }
        }

        private void ShowZuanShiGoods()
        {
            curTabType = 2;
            foreach (ShopGoodsVo shopGoodsVO in ShopManager.Instance.shopGoodsList)
            {
                if (shopGoodsVO.price > 0)
                {
                    this.AddShopItem(curTabType, shopGoodsVO);
                }
            }
        }

        private void AddShopItem(int type, ShopGoodsVo shopGoodsVO)
        {
            GameObject obj = null;
            Transform transform = null;
            Transform item = null;
            // Items with no basic data or with isShow equal to 0 get no list entry, even when they
            // pass the tab's filter.
            if (shopGoodsVO.basic == null || shopGoodsVO.isShow == 0)
            {
                return;
            }
            obj = ResourcesManager.Instance.InstantiateHUDObject("ShopItem");
            item = obj.transform.FindChild("btnBuy");
            Transform tryButton = obj.transform.FindChild("btnTry");
            tryButton.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("TRY_WEAR");
            transform = obj.transform;
            // Only goods whose basic type is 5 get a working try button; all other items hide it.
            if (shopGoodsVO.basic.type == 5)
            {
                transform.FindChild("btnTry").gameObject.AddComponent<UIEventListener>().onClick = OnTryItem;
                tryButton.gameObject.SetActive(true);
            }
            else
            {
                tryButton.gameObject.SetActive(false);
            }
            item.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_221");
            // The ShopItem component keeps the goods object; OnSelItem, OnBuyItem and OnTryItem
            // read it back from there.
            obj.GetComponent<ShopItem>().SetData(type, shopGoodsVO);
            item.gameObject.AddComponent<UIEventListener>().onClick = OnBuyItem;
            // The item takes the list's layer and is put under the table, then its local position
            // and scale are reset so the table can place it when repositionNow is handled.
            transform.gameObject.layer = listContent.gameObject.layer;
            transform.parent = listContent.transform;
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            // The item root's listener shows the goods tips; buy and try have their own listeners
            // on their child buttons.
            obj.AddComponent<UIEventListener>().onClick = OnSelItem;
            listContent.repositionNow = true;
        }

        private void OnSelItem(GameObject button)
        {
            ShopGoodsVo shopGoodsVo = button.GetComponent<ShopItem>().shopGoodsVO;
            EquipUtils.ShowGoodsTipsByGoodsId(shopGoodsVo.goods_id);
        }

        /// <summary>
        /// Set by OnBuyItem just before SubmitHandler reads it.
        /// </summary>
        private ShopGoodsVo selShopGoodsVO;
        private void OnBuyItem(GameObject button)
        {
            // btnBuy is a direct child of the item root, so its parent holds the ShopItem.
            selShopGoodsVO = button.transform.parent.GetComponent<ShopItem>().shopGoodsVO;
            SubmitHandler();
        }

        private void SubmitHandler()
        {
            // The request carries the shop entry's type and id, not its goods_id.
            CCMD15019 purchase = new CCMD15019();
            purchase.type = selShopGoodsVO.type;
            purchase.id = selShopGoodsVO.id;
            SendDataToServer(15019, purchase);
        }

        private void OnTryItem(GameObject button)
        {
            ShopGoodsVo shopGoodsVO = button.transform.parent.GetComponent<ShopItem>().shopGoodsVO;
            // Only the preview changes here; the saved roleCloth is put back in OnClose.
            RoleManager.Instance.roleBaseInfo.Cloth = shopGoodsVO.goods_id;
            playerInfo.ReFreshData(RoleManager.Instance.roleBaseInfo);
        }

        private void OnChongZhi(GameObject button)
        {
            // FindObjectOfType returns the first active MainInfoWindow it finds in the scene.
            MainInfoWindow mainInfo = FindObjectOfType<MainInfoWindow>();
            mainInfo.OnClickAddCash(button);
        }

        private void OnMainRoleInfoUpdate()
        {
        }

        public override void OnClose(GameObject button)
        {
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= OnMainRoleInfoUpdate;
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            // Undoes any try-on so the role keeps the cloth it had when the shop opened.
            RoleManager.Instance.roleBaseInfo.Cloth = roleCloth;
            (SceneManager.Instance.CurrentSence as HomeScene).PlayPosition(false);
            base.OnClose(button);
        }
    }
}
