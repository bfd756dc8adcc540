/*
 * Lists collected catalogue entries with their cash reward and lets each unclaimed one be claimed
 * once with command 30004. Entries are filtered by status, sorted and built into rows whose names
 * encode goods id and star. The claim button reads the goods id back from that name. Each 30004
 * reply rebuilds the list and pops up any goods received.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.TuJian;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 图鉴：已收集的物品（按星级）及其奖励，未领的可领取一次
    /// </summary>
    public class TuJianWindow : BaseWindow
    {
        /// <summary>已收集未领奖</summary>
        public const int TUJIAN_GOT = 1;

        public UIScrollView listView;
        public UITable listContent;

        public override void OnStart()
        {
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            ShowTuJianList();
            base.OnStart();
        }

        private void ShowTuJianList()
        {
            Clear(listContent);
            List<TuJianVO> list = new List<TuJianVO>();
            foreach (TuJianVO vo in GoodsListManage.Instance.TuJianDic.Values)
            {
                // Status 0 entries are not collected and are left out; 1 means claimable, and
                // higher values are shown as already claimed.
                if (vo.status >= TUJIAN_GOT)
                {
                    list.Add(vo);
                }
            }
            // Sorted by goods_id and then by star, so one item's stars sit together, e.g. 7_1,
            // 7_2, 8_1.
            list.Sort((a, b) => a.goods_id != b.goods_id ? a.goods_id.CompareTo(b.goods_id) : a.star.CompareTo(b.star));
            foreach (TuJianVO vo in list)
            {
                GameObject go = InstantiateHUDObject("TuJianItem");
                Transform trans = go.transform;
                // OnGetAward parses this name, so the leading goods id and the underscore must
                // stay; e.g. goods 1203 at star 2 gives 1203_2.
                go.name = vo.goods_id + "_" + vo.star;
                trans.parent = listContent.transform;
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                go.AddComponent<UIDragScrollView>().scrollView = listView;

                GoodsBasic basic = GoodsListManage.Instance.getBasicGood(vo.goods_id);
                // Falls back to the raw goods id when there is no basic config for the item.
                trans.FindChild("labName").GetComponent<UILabel>().text = basic != null ? basic.goods_name : vo.goods_id.ToString();
                EquipUtils.ShowStar(trans, vo.star);
                trans.FindChild("labAward").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("TUJIAN_AWARD").Replace("#", vo.cash.ToString());
                Transform btnGet = trans.FindChild("btnGet");
                // Only status 1 gets a click handler; claimed rows keep the button but show the
                // claimed text.
                if (vo.status == TUJIAN_GOT)
                {
                    btnGet.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_10");
                    UIEventListener.Get(btnGet.gameObject).onClick = OnGetAward;
                }
                else
                {
                    btnGet.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("TUJIAN_AWARD_GOT");
                }
            }
            listContent.repositionNow = true;
        }

        private void OnGetAward(GameObject button)
        {
            CCMD30004 cmd = new CCMD30004();
            // The button's parent is the row named goods_star, and the part before the underscore
            // is the goods id, so 1203_2 gives 1203. Only the goods id is sent, not the star.
            cmd.goods_id = int.Parse(button.transform.parent.name.Split('_')[0]);
            SendDataToServer(30004, cmd);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd == 30004)
            {
                ShowTuJianList();
                if (data.gotGoodsDic.Count > 0)
                {
                    ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>().SetData(data.gotGoodsDic);
                }
            }
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
