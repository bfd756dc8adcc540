/*
 * Shows a chat panel that turns each incoming chat message into a row in a scrolling table, sends
 * word-filtered public messages, and opens user or item detail windows from clicked rows.
 * Initialize sets the tab and button labels from the language table, subscribes to ChatManager's
 * message event and wires the send button. OnStart replays ChatManager's stored messages,
 * subscribes to server data and shortens the home window's notice interval. OnClose restores that
 * interval and removes both subscriptions. Rows keep the data their click handlers need in their
 * object names or in hidden labels, which the handlers parse back.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BrateLix.HUD.Windows;
using BrateLix.Net.Command;
using BrateLix.Scene.Chat;
using BrateLix.Scene.Chat.Model.Vo;
using BrateLix.Net;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Geom;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ChatWindow : BaseWindow
    {
        /// <summary>
        /// Tab buttons; each needs selbg, labSel, labNormal and Background children, which
        /// OnTabClick switches on and off.
        /// </summary>
        public GameObject[] tabsArr;
        public UISprite chatContentBG;
        public UIButton btnSend;
        public UIInput txtMessage;
        public UIScrollView messageList;
        public UITable messageContent;

        /// <summary>
        /// Channel index 0, 1 or 2, set from the tab names btn1, btn2 and btn3 in OnTabClick.
        /// </summary>
        private int currentChannel = 0;

        /// <summary>
        /// Rows added since the last OnStart; once it passes 8, each new row shifts the list by 50
        /// units.
        /// </summary>
        private int messageCount = 0;

        /// <summary>
        /// Found in OnStart and used again in OnClose, so OnClose relies on OnStart having run
        /// first.
        /// </summary>
        private HomeInfoWindow homeInfoWindow;

        /// <summary>
        /// Keyed 0 to 5, each given an empty list in Initialize; Dictionary.Add throws on a
        /// duplicate key, so Initialize must run only once per instance.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ChatVo>> messagesData = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ChatVo>>();

        public override void Initialize()
        {
            this.transform.FindChild("tabs/btn1/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_122");
            this.transform.FindChild("tabs/btn1/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_123");

            this.transform.FindChild("Input/Input/btnSend/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_128");

            this.messagesData.Add(0, new List<ChatVo>());
            this.messagesData.Add(1, new List<ChatVo>());
            this.messagesData.Add(2, new List<ChatVo>());
            this.messagesData.Add(3, new List<ChatVo>());
            this.messagesData.Add(4, new List<ChatVo>());
            this.messagesData.Add(5, new List<ChatVo>());

            // The chat subscription made here is removed in OnClose.
            ChatManager.Instance.OnReciveChatMessageDelegateEvent += this.OnReciveChatMessage;
            btnSend.gameObject.AddComponent<UIEventListener>().onClick = sendMessage;

            this.InitTab(tabsArr);

            base.Initialize();
        }

        public override void OnStart()
        {
            // Reset before the replay, because replayed messages go through OnReciveChatMessage
            // and each one counts as a row again.
            this.messageCount = 0;
            foreach (ChatVo vo in ChatManager.Instance.messageList)
            {
                this.OnReciveChatMessage(vo);
            }

            NoticeManager.Instance.GetAllNotice();

            base.OnStart();
            NetManager.Instance.OnReceiveServerData += this.OnReceiveServerData;

            this.homeInfoWindow = GameObject.FindObjectOfType<HomeInfoWindow>();
            // While chat is open, the home window polls notices at a quarter of the network
            // interval, floored and raised to at least 2. An interval of 12 gives 3, and one of 6
            // gives 1, which becomes 2.
            this.homeInfoWindow.noticeIntavel = Mathf.FloorToInt(NetManager.Instance.NOTICE_TIME_INTVAL / 4);

            if (this.homeInfoWindow.noticeIntavel < 2)
            {
                this.homeInfoWindow.noticeIntavel = 2;
            }
            this.homeInfoWindow.GetAllNotice();
        }


        public override void OnTabClick(GameObject button)
        {
            // Every tab is first reset to its unselected look, then the clicked one alone gets its
            // selected look.
            foreach (GameObject obj in tabsArr)
            {
                obj.transform.Find("selbg").gameObject.SetActive(false);
                obj.transform.Find("labSel").gameObject.SetActive(false);
                obj.transform.Find("labNormal").gameObject.SetActive(true);
                obj.transform.Find("Background").gameObject.SetActive(true);
            }

            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);
            button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);

            // Any button name other than btn1, btn2 or btn3 leaves the channel unchanged.
            switch (button.name)
            {
                case "btn1":
                    if (this.currentChannel != 0)
                    {
                        this.currentChannel = 0;
                    }
                    break;
                case "btn2":
                    if (this.currentChannel != 1)
                    {
                        this.currentChannel = 1;
                    }
                    break;
                case "btn3":
                    if (this.currentChannel != 2)
                    {
                        this.currentChannel = 2;
                    }
                    break;
                default:
                    break;
            }
        }

        public void OnReciveChatMessage(ChatVo chatVo)
        {
            // Private rows show the coloured nickname, an optional VIP tag and the text. Public
            // rows show plain white text and, when goods info is present, an item button.
            GameObject messageRow = ResourcesManager.Instance.InstantiateHUDObject("MessageItem");
            Transform messageLayer = messageRow.transform;
            UILabel messageLab = messageLayer.FindChild("Labmessage").GetComponent<UILabel>();
            GameObject goodsButton = messageLayer.FindChild("goods").gameObject;
            if (chatVo.type == (int)MessageType.PRIVATE)
            {
                if (chatVo.vip > 0)
                {
                    messageLab.text = "[4fe6f7]" + chatVo.nickname + "[-][ffff00][VIP" + chatVo.vip + "][-]:" + chatVo.content;
                }
                else
                {
                    messageLab.text = "[4fe6f7]" + chatVo.nickname + "[-]:" + chatVo.content;
                }
                // The row name holds the sender uid so that OnShowUserInfo can parse it back when
                // the row is clicked.
                messageRow.gameObject.AddComponent<UIEventListener>().onClick = OnShowUserInfo;
                messageRow.name = chatVo.uid.ToString();
                goodsButton.SetActive(false);
            }
            else if (chatVo.type == (int)MessageType.PUBLIC)
            {
                messageLab.text = chatVo.content;
                messageLab.color = Color.white;
                if (chatVo.goodsinfo != string.Empty)
                {
                    goodsButton.SetActive(true);
                    // Goods info has the form goodsId|id. For 1001|57, the goods_id label gets
                    // 1001, the id label gets 57, and the icon comes from the basic record of
                    // goods 1001. With fewer than two parts, the button is shown with its labels
                    // untouched.
                    string[] goodsInfo = chatVo.goodsinfo.Split('|');
                    if (goodsInfo.Length > 1)
                    {
                        try
                        {
                            int goodsId = int.Parse(goodsInfo[0]);
                            int id = int.Parse(goodsInfo[1]);
                            goodsButton.transform.FindChild("goods_id").GetComponent<UILabel>().text = goodsId.ToString();
                            goodsButton.transform.FindChild("id").GetComponent<UILabel>().text = id.ToString();
                            GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(goodsId);
                            GameObject icon = goodsButton.transform.FindChild("icon").gameObject;
                            icon.GetComponent<UITexture>().mainTexture = goodsBasic.goodsIcon();
                            UIButton btn = goodsButton.AddComponent<UIButton>();
                            btn.tweenTarget = icon;
                            goodsButton.GetComponent<UIEventListener>().onClick = OnShowGoodsInfo; ;
                        }
                        catch
                        {
                            // Any parse or lookup failure hides only the icon; the goods button
                            // itself stays active.
                            goodsButton.transform.FindChild("icon").gameObject.SetActive(false);
                        }
                    }
                }
            }
            messageLayer.FindChild("labTime").GetComponent<UILabel>().text = string.Empty;
            messageRow.AddComponent<UIDragScrollView>().scrollView = this.messageList;
            // The row is reparented under the table with its position and scale reset, then given
            // the parent's layer for itself and its children; repositionNow makes the table lay
            // out its rows again.
            messageLayer.parent = messageContent.transform;
            messageLayer.localPosition = Vector3.zero;
            messageLayer.localScale = Vector3.one;
            NGUITools.SetLayer(messageRow, messageLayer.parent.gameObject.layer);
            NGUITools.SetChildLayer(messageRow.transform, messageLayer.parent.gameObject.layer);

            messageContent.repositionNow = true;

            this.messageCount += 1;
            // From the ninth row on, every new message moves the scroll view up by 50 units.
            if (this.messageCount > 8)
            {
                this.messageList.MoveRelative(new Vector3(0, 50, 0));
            }
        }

        private void sendMessage(GameObject button)
        {
            // The text is trimmed and passed through the word filter with '*' as the replacement
            // character. If it is empty afterwards, nothing is sent and the input field keeps its
            // text.
            string messageContent = this.txtMessage.value.Trim();
            WordFilter.Instance.SourctText = messageContent;
            messageContent = WordFilter.Instance.Filter('*');
            if (messageContent == string.Empty)
            {
                return;
            }
            // Longer text is cut to its first 50 characters, so a 60-character message sends
            // characters 0 to 49.
            if (messageContent.Length > 50)
            {
                messageContent = messageContent.Substring(0, 50);
            }

            // Every send is a public message whatever tab is selected, and the field is cleared
            // only after sending.
            ChatManager.Instance.SendMessage(messageContent, MessageType.PUBLIC);
            this.txtMessage.value = string.Empty;
        }
        private void OnShowUserInfo(GameObject button)
        {
            // Only private rows get this handler, and their names hold the sender uid.
            int uid = int.Parse(button.name);
            GameObject go = this.ShowWindow("UserInfoWindow");
            UserInfoWindow window = go.GetComponent<UserInfoWindow>();
            window.uid = uid;
        }

        private void OnShowGoodsInfo(GameObject button)
        {
            // Reads the second goods-info field (the item id), not the goods id, and requests it
            // with command 30002; the reply arrives in OnReceiveServerData.
            int id = int.Parse(button.transform.FindChild("id").GetComponent<UILabel>().text);
            CCMD30002 ccmd = new CCMD30002();
            ccmd.gid = id;
            SendDataToServer((ushort)30002, ccmd);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Only reply 30002 is handled: its goods info becomes an equip value shown in a
            // view-only WeaponTip.
            switch (cmd)
            {
                case 30002:
                    {
                        SCMD30002 ccmd = (SCMD30002)data;
                        EquipVO equip = BralaVio.FightCorpse.Common.EquipManager.Instance.GetEquipByGoodsInfo(ccmd.goodsInfo);
                        GameObject go = this.ShowWindow("WeaponTip");
                        WeaponTip tip = go.GetComponent<WeaponTip>();
                        tip.viewOnly = true;
                        tip.ShowTipMsg(equip, WeaponTip.TYPE_ONBODY);
                    }
                    break;
            }
        }

        public override void OnClose(GameObject button)
        {
            // Undoes OnStart: restores the full notice interval and drops both subscriptions
            // before the base close.
            this.homeInfoWindow.noticeIntavel = NetManager.Instance.NOTICE_TIME_INTVAL;
            NetManager.Instance.OnReceiveServerData -= this.OnReceiveServerData;
            ChatManager.Instance.OnReciveChatMessageDelegateEvent -= this.OnReciveChatMessage;
            base.OnClose(button);
        }
    }
}
