/*
 * Builds a paged carousel from the shop goods list. Each equipment item gets its own EnhanceItem
 * page, while other items share pages two at a time. curIndex marks the centred page, UpdateItems
 * places every page by its distance from it, and the prev and next buttons step it. Replies 15019
 * and 15030 rebuild the pages, and 15030 also swaps the home scene player's gun. Hide and show
 * callbacks registered with DelegateBagWindow slide the content off and on screen; OnClose removes
 * them along with the network handler.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Shop.Vo;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 武器库（BagBgWindow）：商店的武器一件一页、道具两件一页，左右翻页，居中的一页放大
    /// </summary>
    public class EnhancelScrollView : BaseWindow
    {
        public Transform content;   //放 EnhanceItem 的节点
        public GameObject btnPrev;
        public GameObject btnNext;
        private const float ITEM_WIDTH = 300f;
        private const float SIDE_SCALE = 0.8f;

        private List<EnhanceItem> items = new List<EnhanceItem>();
        private int curIndex;

        public override void Initialize()
        {
            UIEventListener.Get(btnPrev).onClick = OnPrev;
            UIEventListener.Get(btnNext).onClick = OnNext;
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            //强化窗口打开时移出武器库，关闭时移回
            DelegateBagWindow.Instance.AddHideWin(OnHideWin);
            DelegateBagWindow.Instance.AddShowWin(OnShowWin);
            ShowItems();
        }

        private void ShowItems()
        {
            // Old pages are destroyed and the list is emptied, so page indexes restart at 0 on
            // each rebuild.
            foreach (EnhanceItem item in items)
            {
                Destroy(item.gameObject);
            }
            items.Clear();
            List<GoodsBasic> stages = new List<GoodsBasic>();
            foreach (ShopGoodsVo vo in ShopManager.Instance.shopGoodsList)
            {
                GoodsBasic basic = GoodsListManage.Instance.getBasicGood(vo.goods_id);
                //商城窗口的商品（isShow 1）不在武器库里
                if (basic == null || vo.isShow == 1)
                {
                    continue;
                }
                if (EquipManager.Instance.isEquip(basic.type))
                {
                    AddItem(true).SetEquipInfo(basic, GoodsListManage.Instance.getOneTypeGoods(basic.goods_id));
                }
                else
                {
                    stages.Add(basic);
                }
            }
            // Non-equipment goods are paired: 5 items give pages of 2, 2 and 1, the last one taken
            // with GetRange(4, 1).
            for (int i = 0; i < stages.Count; i += 2)
            {
                AddItem(false).SetStageInfo(stages.GetRange(i, Mathf.Min(2, stages.Count - i)));
            }
            // After a rebuild the current page is clamped into range: with 4 pages, a curIndex of
            // 6 becomes 3, and with no pages it becomes 0.
            curIndex = Mathf.Clamp(curIndex, 0, Mathf.Max(0, items.Count - 1));
            UpdateItems();
        }

        private EnhanceItem AddItem(bool isEquip)
        {
            GameObject go = InstantiateHUDObject("EnhanceItem");
            go.name = "EnhanceItem" + items.Count;
            go.transform.parent = content;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            EnhanceItem item = go.GetComponent<EnhanceItem>();
            // The page index is the item's position in items, which UpdateItems compares with
            // curIndex.
            item.ScrollViewItemIndex = items.Count;
            item.SetIsDisplay(isEquip, !isEquip);
            items.Add(item);
            return item;
        }

        /// <summary>
        /// 按当前页排列
        /// </summary>
        private void UpdateItems()
        {
            foreach (EnhanceItem item in items)
            {
                // With curIndex 2, page 0 gets offset -2, x -600 and scale 0.8. Page 3 gets x 300
                // and is marked right of centre. Page 2 stays at x 0 with scale 1.
                int offset = item.ScrollViewItemIndex - curIndex;
                item.InRightArea = offset > 0;
                item.UpdateScrollViewItems(offset * ITEM_WIDTH, 0f, offset == 0 ? 1f : SIDE_SCALE);
                item.SetSelectColor(offset == 0);
            }
            // The buttons hide at the ends, which keeps curIndex within 0 to Count-1, since OnPrev
            // and OnNext do no bounds check.
            btnPrev.SetActive(curIndex > 0);
            btnNext.SetActive(curIndex < items.Count - 1);
        }

        private void OnPrev(GameObject button)
        {
            curIndex--;
            UpdateItems();
        }

        private void OnNext(GameObject button)
        {
            curIndex++;
            UpdateItems();
        }

        /// <summary>
        /// 武器库移入（true）或移出
        /// </summary>
        public void OnPlayTweenPosition(bool isShow)
        {
            if (isShow)
            {
                // Showing first snaps the content a screen height below, so it always slides up
                // from off screen; hiding tweens from wherever the content is.
                content.localPosition = new Vector3(0, -Screen.height, 0);
            }
            TweenPosition.Begin(content.gameObject, 0.3f, isShow ? Vector3.zero : new Vector3(0, -Screen.height, 0));
        }

        private void OnHideWin()
        {
            OnPlayTweenPosition(false);
        }

        private void OnShowWin()
        {
            OnPlayTweenPosition(true);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            //购买、装备后刷新；装备后主城角色换上新枪
            if (cmd == 15019 || cmd == 15030)
            {
                ShowItems();
            }
            // Runs after the rebuild and reads the gun body id from RoleManager.
            if (cmd == 15030)
            {
                (SceneManager.Instance.CurrentSence as HomeScene).ChangePlayer(RoleManager.Instance.roleBaseInfo.gunBodyId);
            }
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            DelegateBagWindow.Instance.RemoveHideWin(OnHideWin);
            DelegateBagWindow.Instance.RemoveShowWin(OnShowWin);
            (SceneManager.Instance.CurrentSence as HomeScene).PlayPosition(false);
            base.OnClose(button);
        }
    }
}
