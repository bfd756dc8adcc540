/*
 * Shows a box drop's items and price, then claims the drop with command 30005. Show prepares the
 * DropVO, rolling items and a local drop code when it has no serverKey yet. If the price is above
 * 0, the pay button runs the scene's payment check first; otherwise it submits at once. The 30005
 * reply shows any received goods in GetGoodsWin and closes the window. OnClose unsubscribes and
 * restores the home scene view when isFromHome is set. Show must run before the pay button is
 * pressed, since Submit reads dropVO.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 宝箱掉落（金选、金喜、豪华、终极）：显示宝箱物品，购买后领取
    /// </summary>
    public class DropBoxWindow : BaseWindow
    {
        public UILabel labMsg;
        public UILabel labPrice;
        public GameObject btnPay;
        //物品格，子节点 icon、labCount
        public GameObject[] itemArr;

        //多掉落：必得部分加随机部分
        [HideInInspector]
        public bool dropMore;
        [HideInInspector]
        public bool isFromHome;

        private DropVO dropVO;

        public DropBoxWindow()
        {
            isModle = true;
        }

        public override void OnStart()
        {
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            UIEventListener.Get(btnPay).onClick = OnPay;
            base.OnStart();
        }

        public void Show(DropVO vo)
        {
            //还没有掉落码：选出物品并生成本地掉落码
            if (string.IsNullOrEmpty(vo.serverKey))
            {
                // With dropMore the drop is rolled by DropUtils with the extra argument 30,
                // otherwise with the id only; the result replaces vo for the rest of this method.
                vo = dropMore ? DropUtils.GetDropVO(vo.id, 30) : DropUtils.GetDropVO(vo.id);
                List<int> ids = new List<int>();
                foreach (ItemVO item in vo.items)
                {
                    ids.Add(item.id);
                }
                // The item ids are registered with LocalManager, and the returned value, as a
                // string, becomes the code that Submit sends to the server.
                vo.serverKey = LocalManager.Instance.MakeLocalDrop(vo.id, ids).ToString();
            }
            dropVO = vo;
            labMsg.text = vo.msg2;
            labPrice.text = vo.price.ToString();
            for (int i = 0; i < itemArr.Length; i++)
            {
                // Slots beyond the item count are hidden, and items beyond the slot count are not
                // shown.
                itemArr[i].SetActive(i < vo.items.Count);
                if (i < vo.items.Count)
                {
                    ItemVO item = vo.items[i];
                    itemArr[i].transform.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadGoodsIcon(item.icon);
                    itemArr[i].transform.FindChild("labCount").GetComponent<UILabel>().text = "x" + item.num;
                }
            }
        }

        private void OnPay(GameObject button)
        {
            if (dropVO.price > 0)
            {
                // Here Submit runs only as the payment check's callback.
                SceneManager.Instance.CurrentSence.PayMentCheck(dropVO.payid, Submit);
            }
            else
            {
                Submit();
            }
        }

        private void Submit()
        {
            CCMD30005 cmd = new CCMD30005();
            cmd.code = dropVO.serverKey;
            // The price is sent to the server as text.
            cmd.price = dropVO.price.ToString();
            SendDataToServer((ushort)30005, cmd);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd != 30005)
            {
                return;
            }
            if (data.gotGoodsDic.Count > 0)
            {
                ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>().SetData(data.gotGoodsDic);
            }
            // Close comes after the reward window, so the box closes even when no goods came back.
            Close();
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            SceneManager.Instance.CurrentSence.StoAllAI(false);
            if (isFromHome)
            {
                (SceneManager.Instance.CurrentSence as HomeScene).PlayPosition(false);
            }
            base.OnClose(button);
        }
    }
}
