/*
 * Sell and decompose window for backpack goods. ShowList rebuilds the list from BackPackGoodsList
 * through WeaponWindow's helpers and selects again the entry chosen before, matched by id, or
 * clears the selection when it is gone. Selling asks InPutNumWin for an amount and sends 15306
 * with type 1; decomposing sends type 2 with amount 1. The gold held before sending is saved, and
 * on the 15306 reply any gain pops toward the main window's first value item before the list is
 * rebuilt.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 出售与分解：背包里的物品，选一件按数量出售（InPutNumWin）或分解成材料（15306 type 1 出售 2 分解）
    /// </summary>
    public class DecomposeWindow : BaseWindow
    {
        public UITable goodsList;
        public UILabel labName;
        public UILabel labPrice;
        public GameObject btnSell;
        public GameObject btnDecompose;

        private EquipVO curGoods;
        private int oldGold;

        public DecomposeWindow()
        {
            isModle = true;
        }

        public override void OnStart()
        {
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            UIEventListener.Get(btnSell).onClick = OnSell;
            UIEventListener.Get(btnDecompose).onClick = OnDecompose;
            ShowList();
            base.OnStart();
        }

        private void ShowList()
        {
            Clear(goodsList);
            EquipVO sel = null;
            foreach (GoodsInfo info in GoodsListManage.Instance.BackPackGoodsList.Values)
            {
                EquipVO vo = WeaponWindow.MakeEquip(info);
                WeaponWindow.AddGoodsItem(goodsList, vo, OnSelectGoods);
                // New EquipVO objects are built on every rebuild, so the selection is kept by id;
                // if the item is gone, sel stays null and the buttons are hidden.
                if (curGoods != null && curGoods.id == vo.id)
                {
                    sel = vo;
                }
            }
            goodsList.repositionNow = true;
            OnSelectGoods(sel);
        }

        private void OnSelectGoods(EquipVO vo)
        {
            curGoods = vo;
            // With nothing selected both buttons are hidden, so Send is only reached while
            // curGoods is set.
            btnSell.SetActive(vo != null);
            btnDecompose.SetActive(vo != null);
            labName.text = vo != null ? vo.basic.goods_name + " x" + vo.num : string.Empty;
            labPrice.text = vo != null ? LanguageManager.Instance.GetValueByKey("SELL_PRICE") + vo.basic.sell_price : string.Empty;
        }

        private void OnSell(GameObject go)
        {
            InPutNumWin win = ShowWindow("InPutNumWin").GetComponent<InPutNumWin>();
            win.ShowData(curGoods);
            win.OnSelNumDelegateEvent = OnSellNum;
        }

        private void OnSellNum(int num)
        {
            Send(1, num);
        }

        private void OnDecompose(GameObject go)
        {
            Send(2, 1);
        }

        private void Send(int type, int num)
        {
            CCMD15306 cmd = new CCMD15306();
            cmd.type = type;
            cmd.goodsIdList.Add(curGoods.id);
            cmd.goodsNumList.Add(num);
            // Saved before the request so the reply handler can show the gain; e.g. 500 before and
            // 740 after gives a pop of 240.
            oldGold = RoleManager.Instance.roleBaseInfo.gold;
            SendDataToServer(15306, cmd);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd == 15306)
            {
                int gold = RoleManager.Instance.roleBaseInfo.gold - oldGold;
                if (gold > 0)
                {
                    //金币飞向主界面的金币栏
                    GameObject main = GameObject.Find("MainInfoWindow");
                    // Without a MainInfoWindow the pop starts at Vector3.zero with no target item.
                    ValueItem value = main != null ? main.GetComponent<MainInfoWindow>().ValueArr[0].GetComponent<ValueItem>() : null;
                    PopGoodsItem pop = InstantiateHUDObject("PopGoodsItem").GetComponent<PopGoodsItem>();
                    pop.transform.parent = transform;
                    pop.SetData(value != null ? value.transform.position : Vector3.zero, 1, value, gold);
                }
                ShowList();
            }
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
