/*
 * Shows the player's mail as a two-tab list. Each tab filters MailManager's mailList by mail type,
 * creates one "MailItem" row per mail, and opens MailDetailWindow when a row is clicked. OnStart
 * subscribes to NetManager server data and opens the btnRongYu tab, and OnClose unsubscribes, so
 * the two must stay paired. The get-all button sends command 61001; the reply rebuilds the open
 * tab and, if goods came back, shows them in GetGoodsWin. curSelTab is the only selection state
 * and also stops an already open tab from being rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Mail;
using BralaVio.FightCorpse.Common;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class MailWindow : BaseWindow
    {
        public UIButton btnXianShi;
        public UIButton btnRongYu;
        public GameObject[] tabsArr;
        public UIButton btnGetAllGoods;

        public UIScrollView listView;
        public UITable listContent;
        /// <summary>
        /// The tab button now shown; null until OnStart opens the first tab, and set to null again
        /// to force a rebuild.
        /// </summary>
        private GameObject curSelTab = null;
        public MailWindow()
        {
        }

        public override void OnAwake()
        {
            // Tabs are set up before their child labels get their localized text; base.OnAwake
            // runs last, after the labels are filled.
            InitTab(tabsArr);
            transform.FindChild("Anchor/List/tabs/btnXianShi/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_149");
            transform.FindChild("Anchor/List/tabs/btnXianShi/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_150");

            transform.FindChild("Anchor/List/tabs/btnRongYu/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_151");
            transform.FindChild("Anchor/List/tabs/btnRongYu/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_152");

            transform.FindChild("Anchor/btnGetAll/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_153");
            
            base.OnAwake();
        }

        public override void OnStart()
        {
            btnGetAllGoods.gameObject.AddComponent<UIEventListener>().onClick = OnGetAllGoods;
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

            // curSelTab is still null here, so this call always builds the btnRongYu list instead
            // of returning early.
            OnTabClick(btnRongYu.gameObject);
            SetNotice();
            base.OnStart();
        }

        private void SetNotice()
        {
            NoticeManager.Instance.CheckMailNotice();
            // CheckMailNotice runs first so MAIL_NOTICE1 is fresh; only the first tab in tabsArr
            // gets a notice badge.
            tabsArr[0].GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.MAIL_NOTICE1;
        }

        public override void OnTabClick(GameObject button)
        {
            // Clicking the tab that is already open does nothing, so the list is not cleared and
            // rebuilt for nothing.
            if (curSelTab == button)
            {
                return;
            }

            listView.ResetPosition();
            clearList();

            curSelTab = button;
            // Every tab is first reset to its normal look, then only the clicked one is switched
            // to its selected look.
            foreach (GameObject go in tabsArr)
            {
                go.transform.Find("selbg").gameObject.SetActive(false);
                go.transform.Find("labSel").gameObject.SetActive(false);
                go.transform.Find("labNormal").gameObject.SetActive(true);
                go.transform.Find("Background").gameObject.SetActive(true);
            }
            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);
            button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);
            // A button whose name matches neither case leaves the list empty, because it was
            // cleared above.
            switch (button.name)
            {
                case "btnXianShi":
                    ShowFriendMailList();
                    break;
                case "btnRongYu":
                    ShowSysMailList();
                    break;
            }
            SetNotice();
        }

        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                // Clearing curSelTab before calling OnTabClick gets past its same-tab check, so
                // the open tab reloads from mailList after the goods were claimed.
                case 61001:
                    GameObject go = curSelTab;
                    curSelTab = null;
                    OnTabClick(go);
                    // GetGoodsWin opens only when the reply holds at least one goods entry.
                    if (data.gotGoodsDic.Values.Count > 0)
                    {
                        GetGoodsWin goodsWin = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
                        goodsWin.SetData(data.gotGoodsDic);
                    }
                    break;
            }
        }

        private void clearList()
        {
            // The child count is read once. Unity's Destroy is deferred to the end of the frame,
            // so children stay in place and GetChild(i) stays valid during the loop.
            for (int i = 0, max = listContent.transform.childCount; i < max; i++)
            {
                Transform trans = listContent.transform.GetChild(i);
                Destroy(trans.gameObject);
            }
        }

        private void ShowFriendMailList()
        {
            // Rows are added in mailList's enumeration order, and only mails with type 2 are
            // listed.
            foreach (MailVO mailVO in MailManager.Instance.mailList.Values)
            {
                if (mailVO.type == 2)
                {
                    AddMailItem(mailVO);
                }
            }
        }

        private void ShowSysMailList()
        {
            // Lists only mails with type 1.
            foreach (MailVO mailVO in MailManager.Instance.mailList.Values)
            {
                if (mailVO.type == 1)
                {
                    AddMailItem(mailVO);
                }
            }
        }

        private void AddMailItem(MailVO mailVO)
        {
            GameObject ItemMail = null;
            Transform itemTrans = null;
            ItemMail = ResourcesManager.Instance.InstantiateHUDObject("MailItem");
            itemTrans = ItemMail.transform;
            // The row is named after the mail id so OnShowMailDetail can read it back, e.g. id 37
            // gives the name "37", which parses to 37.
            ItemMail.name = mailVO.id.ToString();

            itemTrans.FindChild("labTitle").GetComponent<UILabel>().text = mailVO.title;
            ItemMail.AddComponent<UIEventListener>().onClick = OnShowMailDetail;
            // UIDragScrollView lets a drag that starts on a row scroll listView.
            ItemMail.AddComponent<UIDragScrollView>().scrollView = listView;

            itemTrans.parent = listContent.transform;
            itemTrans.localPosition = Vector3.zero;
            itemTrans.localScale = Vector3.one;
            // Asks UITable to re-lay out its children, which places the new row that was just
            // parked at the origin.
            listContent.repositionNow = true;
        }

        public void OnShowMailDetail(GameObject button)
        {
            MailVO mailVO = null;
            // Finds the mail with a linear search by id. If no mail matches, for example after the
            // list changed, no detail window opens.
            int id = int.Parse(button.name);

            foreach (MailVO mail in MailManager.Instance.mailList.Values)
            {
                if (id == mail.id)
                {
                    mailVO = mail;
                    break;
                }
            }

            if (mailVO != null)
            {
                MailDetailWindow win = ShowWindow("MailDetailWindow").GetComponent<MailDetailWindow>();
                win.OnShowMailDetail(mailVO);
            }
        }

        private void OnGetAllGoods(GameObject button)
        {
            CCMD61001 cmd = new CCMD61001();
            // The reply to command 61001 is handled by OnReceiveServerData, which reloads the open
            // tab.
            cmd.id = -1;
            SendDataToServer(61001, cmd);
        }
        public override void OnClose(GameObject button)
        {
            // Removes the handler added in OnStart, so a closed window gets no more 61001 replies.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            (BrateLix.Scene.SceneManager.Instance.CurrentSence as HomeScene).PlayPosition(false);
            base.OnClose(button);
        }
    }
}
