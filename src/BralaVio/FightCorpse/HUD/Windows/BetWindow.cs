/*
 * Draw window. On start it fills each row in betArr with the costs of the draw type equal to that
 * row's index and wires both of the row's buttons to OnBet. OnBet works out the type from the row
 * that holds the clicked button and the count from the button's name, then sends command 15300.
 * The reply handler rebuilds goodsList with one WeaponItem per returned goods entry. The server
 * listener added in OnStart is removed again in OnClose.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 抽奖：金币、钻石、友情值抽奖（betgoods.txt 类型 0 1 2），单抽或十连抽（15300），显示抽到的物品
    /// </summary>
    public class BetWindow : BaseWindow
    {
        //按类型排列，子节点 labCost1、labCost2、btnOne、btnTen
        public GameObject[] betArr;
        //抽到的物品
        public UITable goodsList;

        public override void OnAwake()
        {
            base.OnAwake();
            this.mTitleInfo.Clear();
            this.mTitleInfo.Add(TitleType.Gold);
            this.mTitleInfo.Add(TitleType.Cash);
            this.mTitleInfo.Add(TitleType.Love);
        }

        public override void OnStart()
        {
            base.OnStart();
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            // The array index is used as the draw type key into the betgoods configuration, so
            // betArr must be ordered by those types.
            for (int type = 0; type < betArr.Length; type++)
            {
                BetGoodsConfigVo config = BetGoodsConfig.Instance.GetBetGoodsConfig(type);
                Transform bet = betArr[type].transform;
                bet.FindChild("labCost1").GetComponent<UILabel>().text = config.cost1.ToString();
                bet.FindChild("labCost2").GetComponent<UILabel>().text = config.cost2.ToString();
                UIEventListener.Get(bet.FindChild("btnOne").gameObject).onClick = OnBet;
                UIEventListener.Get(bet.FindChild("btnTen").gameObject).onClick = OnBet;
            }
        }

        private void OnBet(GameObject button)
        {
            CCMD15300 cmd = new CCMD15300();
            // The clicked button's direct parent has to be the row object itself; otherwise
            // IndexOf returns -1 and that is sent as the type.
            cmd.type = System.Array.IndexOf(betArr, button.transform.parent.gameObject);
            // Any button not named exactly "btnOne" requests ten draws.
            cmd.num = button.name == "btnOne" ? 1 : 10;
            cmd.costtype = 0;
            SendDataToServer(15300, cmd);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd != 15300)
            {
                return;
            }
            // Earlier results are removed first, so only the latest draw is shown.
            Clear(goodsList);
            foreach (GoodsInfo info in data.goodsList)
            {
                WeaponItem item = InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
                item.transform.parent = goodsList.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                EquipVO equipVO = EquipManager.Instance.GetEquipByGoodsInfo(info);
                item.SetData(equipVO);
                item.labCount.text = equipVO.basic.goods_name;
            }
            // Asks the table to lay out the new items again.
            goodsList.repositionNow = true;
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
