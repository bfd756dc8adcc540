/*
 * Cash shop list. OnStart builds one CashShopItem row for each entry in ShopManager's cash list,
 * and 0.2 s after the show animation ends the window calls OnShowLiBao on the current scene.
 * Clicking a row stores its CashShopVO and asks the scene for a payment check. DoBuyItem is the
 * callback, and it reports the purchase using the stored entry.
 */
using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.Shop.Vo;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.Shop;
using BralaVio.FightCorpse.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class CashShopWindow : BaseWindow
    {
        public UIScrollView listView;
        public UITable listContent;
        public UILabel labNotice;

        private CashShopVO cashShopVO;

        public override void OnAwake()
        {
            disableMainButton = true;
            labNotice.text = LanguageManager.Instance.GetValueByKey("SHOUCHONG_FANBEI");
            base.OnAwake();
        }
        public override void OnStart()
        {
            base.OnStart();
            ShowList();
            ShowOnTop();
           
        }

        public override void OnShowAnimationEnd()
        {
            base.OnShowAnimationEnd();
            Invoke("DelayShow", 0.2f);
        }

        void DelayShow()
        {
            SceneManager.Instance.CurrentSence.OnShowLiBao(true, false);
        }
        private void clearList()
        {
            for (int i = 0, max = listContent.transform.childCount; i < max; ++i)
            {
                Transform child = listContent.transform.GetChild(i);
                // Destroy takes effect at the end of the frame, so childCount and GetChild indices
                // stay valid for the whole loop.
                GameObject.Destroy(child.gameObject);
            }
        }
        private void ShowList()
        {
            foreach (CashShopVO cashShopVo in ShopManager.Instance.cashShopList)
            {
                AddItem(cashShopVo);
            }
            listView.ResetPosition();
        }

        private void AddItem(CashShopVO cashShopVO)
        {
            Transform item = null;
            CashShopItem cashShopItem = InstantiateHUDObject("CashShopItem").GetComponent<CashShopItem>();
            item = cashShopItem.transform;
            cashShopItem.setData(cashShopVO);
            cashShopItem.gameObject.AddComponent<UIEventListener>().onClick = OnBuyItem;
            // Lets dragging a row scroll the list view.
            cashShopItem.gameObject.AddComponent<UIDragScrollView>().scrollView = listView;

            item.parent = listContent.transform;
            item.localPosition = Vector3.zero;
            item.localScale = Vector3.one;
            // Reposition is flagged for every row; the table lays the rows out afterwards.
            listContent.repositionNow = true;
        }

        public void OnBuyItem(GameObject button)
        {
            cashShopVO = button.GetComponent<CashShopItem>().cashShopVO;
            // DoBuyItem reads the cashShopVO field at the time it is called, so it reports
            // whichever row was clicked last.
            SceneManager.Instance.CurrentSence.PayMentCheck(cashShopVO.identifier, new DelegateEvent(DoBuyItem), false);

        }
        public void DoBuyItem()
        {
            SceneManager.Instance.OnPayCallBack(cashShopVO.id, cashShopVO.identifier, cashShopVO.identifier);
        }

        /// <summary>
        /// Closing requires the current scene to be a HomeScene because of the cast.
        /// </summary>
        public override void OnClose(GameObject button)
        {
            ((HomeScene)SceneManager.Instance.CurrentSence).PlayPosition(false);
            base.OnClose(button);
        }

    }
}
