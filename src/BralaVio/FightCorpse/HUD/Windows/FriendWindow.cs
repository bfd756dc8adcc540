/*
 * Friend window with four tabs, whose array index is the list type passed to each FriendItem: 0
 * friends, 1 recommended, 2 applications, 3 search. A tab click clears the list and requests data,
 * 15600 for tabs 0 and 1 and 15601 for tab 2. The search page uses FriendManager.SearchFriend
 * instead. A reply is shown only if it belongs to the current tab, and the three item buttons do
 * different things per tab, decided by curType at click time.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Friend;
using BrateLix.Scene.VO.Friend;
using BralaVio.FightCorpse.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 好友：好友、推荐、申请、搜索四页，每个玩家一个 FriendItem（类型 0 好友 1 推荐 2 申请 3 搜索结果）
    /// </summary>
    public class FriendWindow : BaseWindow
    {
        public GameObject[] tabsArr;
        public UIScrollView listView;
        public UITable listContent;
        /// <summary>搜索页：名字输入框与搜索按钮</summary>
        public GameObject searchBox;
        public UIInput txtName;
        public GameObject btnSearch;

        /// <summary>
        /// Stays -1 until OnStart clicks the first tab.
        /// </summary>
        private int curType = -1;

        public override void Initialize()
        {
            InitTab(tabsArr);
            UIEventListener.Get(btnSearch).onClick = OnSearch;
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        public override void OnStart()
        {
            OnTabClick(tabsArr[0]);
            base.OnStart();
        }

        public override void OnTabClick(GameObject button)
        {
            foreach (GameObject go in tabsArr)
            {
                // The chosen tab shows selbg and labSel; the others show labNormal and Background.
                go.transform.Find("selbg").gameObject.SetActive(go == button);
                go.transform.Find("labSel").gameObject.SetActive(go == button);
                go.transform.Find("labNormal").gameObject.SetActive(go != button);
                go.transform.Find("Background").gameObject.SetActive(go != button);
            }
            // A button outside tabsArr gives -1, which shows an empty list and requests nothing.
            curType = System.Array.IndexOf(tabsArr, button);
            searchBox.SetActive(curType == 3);
            // Clearing first keeps the old tab's players off screen while the request is pending.
            ShowList(new List<FriendVO>());
            if (curType == 0 || curType == 1)
            {
                SendDataToServer(15600);
            }
            else if (curType == 2)
            {
                SendDataToServer(15601);
            }
        }

        private void OnSearch(GameObject button)
        {
            // A blank or whitespace-only name sends no search.
            string name = txtName.value.Trim();
            if (name != string.Empty)
            {
                FriendManager.Instance.SearchFriend(name);
            }
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 15600:
                case 15601:
                case 15604:
                case 15605:
                    // 15600, 15601, 15604 and 15605 all refresh from whichever list matches the
                    // current tab; the search tab ignores them.
                    if (curType == 0)
                        ShowList(data.friendList);
                    else if (curType == 1)
                        ShowList(data.friendRecommondList);
                    else if (curType == 2)
                        ShowList(data.friendApplyList);
                    break;
                case 15602:
                    // Search results arrive under 15602 in friendRecommondList and show only on
                    // the search tab.
                    if (curType == 3)
                        ShowList(data.friendRecommondList);
                    break;
            }
        }

        private void ShowList(List<FriendVO> list)
        {
            Clear(listContent);
            foreach (FriendVO vo in list)
            {
                GameObject go = InstantiateHUDObject("FriendItem");
                // Each item is named by its player id.
                go.name = vo.player_id.ToString();
                go.transform.parent = listContent.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                // Lets dragging an item scroll the list.
                go.AddComponent<UIDragScrollView>().scrollView = listView;
                FriendItem item = go.GetComponent<FriendItem>();
                item.SetDate(vo, curType);
                UIEventListener.Get(item.btnViewInfo.gameObject).onClick = OnViewInfo;
                UIEventListener.Get(item.btnGive.gameObject).onClick = OnGive;
                UIEventListener.Get(item.btnAdd.gameObject).onClick = OnAdd;
            }
            listContent.repositionNow = true;
        }

        private int Uid(GameObject button)
        {
            // Finds the FriendItem above the pressed button to get its player id.
            return NGUITools.FindInParents<FriendItem>(button).friendVO.player_id;
        }

        /// <summary>好友：删除；推荐：查看资料；申请：同意</summary>
        private void OnViewInfo(GameObject button)
        {
            // On the search tab this button does nothing.
            if (curType == 0)
                FriendManager.Instance.DeleteFriend(Uid(button));
            else if (curType == 1)
                ShowUserInfo(Uid(button));
            else if (curType == 2)
                FriendManager.Instance.AgreeFriend(Uid(button));
        }

        /// <summary>好友：查看资料；申请：拒绝</summary>
        private void OnGive(GameObject button)
        {
            // On the application tab this button rejects by calling DeleteFriend; on tabs 1 and 3
            // it does nothing.
            if (curType == 0)
                ShowUserInfo(Uid(button));
            else if (curType == 2)
                FriendManager.Instance.DeleteFriend(Uid(button));
        }

        private void OnAdd(GameObject button)
        {
            // Sends a friend request for the item's player, whatever the tab.
            FriendManager.Instance.ApplyAddFriend(Uid(button));
        }

        private void ShowUserInfo(int uid)
        {
            ShowWindow("UserInfoWindow").GetComponent<UserInfoWindow>().uid = uid;
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            (BrateLix.Scene.SceneManager.Instance.CurrentSence as HomeScene).PlayPosition(false);
            base.OnClose(button);
        }
    }
}
