/*
 * Builds the monthly check-in list from DialyCheckManager, with one DialyCheckItem for each entry.
 * Pressing a day's claim button sends command 61000 with that day's id. Each 61000 reply rebuilds
 * the whole list from the manager's data. If the reply carries goods, GetGoodsWin opens with them.
 * The server-data handler is added in OnStart and removed only in OnClose, so the window keeps
 * listening until it closes through OnClose.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.DialyCheck;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 每日签到：本月每天的奖励和状态（DialyCheckManager），领取今天可签的一天（61000）
    /// </summary>
    public class DialyCheckWindow : BaseWindow
    {
        public UITable listContent;
        public UILabel labTotal;

        public override void OnStart()
        {
            base.OnStart();
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            ShowList();
        }

        private void ShowList()
        {
            // Old items are cleared first because ShowList runs again on every 61000 reply.
            Clear(listContent);
            labTotal.text = LanguageManager.Instance.GetValueByKey("DIALY_CHECK_TOTAL").Replace("#", DialyCheckManager.Instance.totalDay.ToString());
            int day = 0;
            foreach (DialyCheckVO vo in DialyCheckManager.Instance.dialyCheckList)
            {
                // Day numbers follow list order starting at 1, so the third entry is labelled day
                // 3 and named "day3".
                day++;
                Transform item = InstantiateHUDObject("DialyCheckItem").transform;
                item.name = "day" + day;
                item.parent = listContent.transform;
                item.localPosition = Vector3.zero;
                item.localScale = Vector3.one;
                item.FindChild("labDay").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("DIALY_CHECK_DAY").Replace("#", day.ToString());
                item.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadGoodsIcon("icon_" + vo.goods);
                item.FindChild("labNum").GetComponent<UILabel>().text = "x" + vo.num;
                item.FindChild("labGot").gameObject.SetActive(vo.status == 2);
                GameObject btnGet = item.FindChild("btnGet").gameObject;
                btnGet.SetActive(vo.status == DialyCheckManager.STATUS_WAIT);
                // Copying the id into a per-iteration local gives each button's delegate its own
                // day id instead of one shared loop variable.
                int id = vo.id;
                UIEventListener.Get(btnGet).onClick = delegate(GameObject button) { CheckIn(id); };
            }
            // Asks the UITable to lay out the newly added children.
            listContent.repositionNow = true;
        }

        private void CheckIn(int id)
        {
            CCMD61000 cmd = new CCMD61000();
            cmd.id = id;
            SendDataToServer(61000, cmd);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd != 61000)
            {
                return;
            }
            ShowList();
            if (data.gotGoodsDic.Count > 0)
            {
                ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>().SetData(data.gotGoodsDic);
            }
        }

        public override void OnClose(GameObject button)
        {
            // Expects the current scene to be a HomeScene when the window closes.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            (SceneManager.Instance.CurrentSence as HomeScene).PlayPosition(false);
            base.OnClose(button);
        }
    }
}
