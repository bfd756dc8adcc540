/*
 * Shows one chapter's star-count reward chests and asks the server for a chest. SetData builds one
 * FubenAwardItem per reward, ordered by star. When an item asks for its award, OnGetAward either
 * shows an already-claimed tip or sends command 30003 with the city id and star. The window
 * listens to NetManager's server data from OnStart until OnClose, and a 30003 reply that carries
 * goods opens GetGoodsWin with them.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 章节星级宝箱：列出各星级奖励，星数够时领取
    /// </summary>
    public class FuBenAwardWindow : BaseWindow
    {
        public UIScrollView scrollView;
        public UITable listContent;

        public FuBenAwardWindow()
        {
            isModle = true;
        }

        public override void OnStart()
        {
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            base.OnStart();
        }

        public void SetData(CityVO cityVO)
        {
            List<FuBenAwardVO> list = MapManager.Instance.GetFuBenAwardList(cityVO.id);
            // Sorts ascending by star, so rewards of 9, 3 and 6 stars are listed as 3, 6, 9.
            list.Sort((a, b) => a.star.CompareTo(b.star));
            foreach (FuBenAwardVO vo in list)
            {
                GameObject go = InstantiateHUDObject("FubenAwardItem");
                // City 12 with star 3 gives the name "12_3".
                go.name = vo.cityid + "_" + vo.star;
                go.transform.parent = listContent.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.AddComponent<UIDragScrollView>().scrollView = scrollView;
                FubenAwardItem item = go.GetComponent<FubenAwardItem>();
                item.SetData(cityVO, vo, scrollView);
                // Assignment replaces any handler the item already had.
                item.OnGetAwardDelegateEvent = OnGetAward;
            }
            // Asks the NGUI table to lay out the new items once, after all of them are added.
            listContent.repositionNow = true;
        }

        private void OnGetAward(FuBenAwardVO vo)
        {
            //2：已领取
            if (vo.status == NoticeManager.AWARD_GOT)
            {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("FUBEN_AWARD_GOT"));
                return;
            }
            CCMD30003 cmd = new CCMD30003();
            cmd.cityId = vo.cityid;
            cmd.star = vo.star;
            SendDataToServer((ushort)30003, cmd);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // The goods count is read only when the command is 30003, so other commands never
            // touch gotGoodsDic, and a claim that returned no goods opens nothing.
            if (cmd == 30003 && data.gotGoodsDic.Count > 0)
            {
                ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>().SetData(data.gotGoodsDic);
            }
        }

        public override void OnClose(GameObject button)
        {
            // Unsubscribing from the shared NetManager stops replies from reaching this window
            // after it closes.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
