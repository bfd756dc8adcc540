/*
 * Lets the player pick friends from a server-loaded list and mirrors the picks in a row of avatar
 * and level slots. OnStart sends a request for the friend list, and its reply, handled in
 * OnReceiveServerData, fills the list through ShowFriendList and AddFriendItem. A connect event
 * carrying that same code shows a failure message instead. Clicking a row toggles its checkbox and
 * adds or removes the friend in selFriendVOList, subject to VIP status and a VIP-level limit, then
 * passes the list to OnSelectFriendDelegateEvent and redraws the slots. Both network handlers are
 * removed in OnClose.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using ReceiveNetWorkData = BrateLix.Net.NetManager.ReceiveNetWorkData;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using BralaVio.FightCorpse.Common;
    using BralaVio.FightCorpse.Configs;
    using BralaVio.FightCorpse.Scene;
    using BralaVio.FightCorpse.VO.Role;
    using BrateLix.HUD.Windows;
    using BrateLix.Net;
    using BrateLix.Net.Command;
    using BrateLix.Resources;
    using BrateLix.Scene;
    using BrateLix.Scene.Characters;
    using BrateLix.Scene.Friend;
    using BrateLix.Scene.VO.Friend;

    public class SelectFriendWindow : BaseWindow
    {

        /// <summary>
        /// Called after each accepted toggle with selFriendVOList itself, so the receiver holds the
        /// live list rather than a copy.
        /// </summary>
        [HideInInspector]
        public SelectFriendDelegateEvent OnSelectFriendDelegateEvent;

        public GameObject friendList;
        private UIScrollView listView;
        private UITable listContent;

        public UILabel labMessage;

        private GameObject curSelTab;
        /// <summary>
        /// Player id to preselect: a row added with this id is selected as soon as it is created.
        /// </summary>
        [HideInInspector]
        public int curFriendId;

        private GameObject selFriendItem;

        /// <summary>
        /// Slot sprites and labels used by index, so slot i shows the i-th selected friend; both
        /// lists need at least as many entries as the number of friends that can be selected.
        /// </summary>
        public List<UISprite> friendAvatar = new List<UISprite>();
        public List<UILabel> friendLevel = new List<UILabel>();


        /// <summary>
        /// Counter that gives each created row a distinct item_N name.
        /// </summary>
        private int fIndex;

        public SelectFriendWindow()
        {
            selFriendVOList = new List<FriendVO>();
        }


        public List<FriendVO> selFriendVOList;

        public delegate void SelectFriendDelegateEvent(List<FriendVO> list);

        public override void OnAwake()
        {
            this.transform.FindChild("Anchor/offset/Anchor_TOP/offset/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_91");
             
            // Subscribed here in OnAwake and removed in OnClose, so the window is listening before
            // OnStart sends the friend list request.
            NetManager.Instance.OnReceiveServerData = (ReceiveNetWorkData)Delegate.Combine(NetManager.Instance.OnReceiveServerData, new ReceiveNetWorkData(this.OnReceiveServerData));

            this.labMessage.text = LanguageManager.Instance.GetValueByKey("LOADING_FRIEND");


            // All slots start hidden until a friend is selected.
            foreach (UISprite item in this.friendAvatar)
            {
                item.gameObject.SetActive(false);
            }

            foreach (UILabel item in this.friendLevel)
            {
                item.gameObject.SetActive(false);
            }

            base.OnAwake();
        }

        public override void OnStart()
        {
            this.fIndex = 0;
            this.friendList.SetActive(true);
            this.listView = this.friendList.transform.FindChild("ListView").GetComponent<UIScrollView>();
            this.listContent = this.friendList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
            this.listView = this.friendList.transform.FindChild("ListView").GetComponent<UIScrollView>();
            this.listContent = this.friendList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
            // The matching -= in OnClose uses a new delegate for the same method, which removes
            // this one.
            NetManager.Instance.OnConnectEvent += new ConnectDelegateEvent(this.ConnectDelegateEvent);

            // Requests the friend list; the reply with the same code arrives in
            // OnReceiveServerData.
            this.SendDataToServer((ushort)30013);
            base.OnStart();
            NGUITools.BringForward(base.gameObject);
        }

        private void ConnectDelegateEvent(int socketSN, NETWOKR_CONNECT_STATE state, int errorCode)
        {
            // A connect event whose error code equals the request code replaces the loading text
            // with a failure message.
            if (errorCode == 30013)
            {
                labMessage.text = LanguageManager.Instance.GetValueByKey("LOADING_FRIEND_FAIL");
            }
        }

        private void Update()
        {
            // Each frame, if the window's own layer differs from the GUI layer, the window and its
            // children are moved onto it; only the root's layer is checked.
            if (this.gameObject.layer != LayerType.LayerGUI)
            {
                NGUITools.SetLayer(this.gameObject, LayerType.LayerGUI);
                NGUITools.SetChildLayer(this.transform, LayerType.LayerGUI);
            }
        }

        private void OnShowUserInfo(GameObject button)
        {
            // The user id is taken from the name of the button's grandparent object, which must
            // parse as an integer.
            GameObject obj2 = button.transform.parent.parent.gameObject;
            int uid = int.Parse(obj2.name);
            GameObject obj3 = this.ShowWindow("UserInfoWindow");
            obj3.GetComponent<UserInfoWindow>().uid = uid;
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 30013:
                    {
                        this.labMessage.text =string.Empty;
                        this.ShowFriendList();
                        return;
                    }
            }
        }

        private void ShowFriendList()
        {
            // An empty list only sets a message; the loop below then adds nothing.
            if (FriendManager.Instance.friendList.Values.Count < 1)
            {

                this.labMessage.text = LanguageManager.Instance.GetValueByKey("NO_FRIEND");
            }

            foreach (FriendVO avo in FriendManager.Instance.friendList.Values)
            {
                // Elapsed hours are truncated to an int, and only friends above 0x17 are listed:
                // 30.5 hours becomes 30 and is shown, while 23.9 becomes 23 and is skipped.
                int hours = (int)DateTime.Now.Subtract(avo.flight_time).TotalHours;
                if (hours > 0x17)
                {
                    this.AddFriendItem(0, avo);
                }
            }
        }

        private void AddFriendItem(int type, FriendVO friendVO)
        {
            GameObject itemGO = BrateLix.Resources.ResourcesManager.Instance.InstantiateHUDObject("FriendItem2");
            ((UnityEngine.Object)itemGO).name = "item_" + fIndex;
            fIndex++;

            // career 1 gets one face sprite, and every other value gets the other.
            if(friendVO.career==1){
                 itemGO.transform.FindChild("avatar").GetComponent<UISprite>().spriteName = "arenaface01";
            }else{
                 itemGO.transform.FindChild("avatar").GetComponent<UISprite>().spriteName = "arenaface02";
            }

            UnityEngine.Transform itemTransform = itemGO.transform;
            itemTransform.FindChild("spVip").gameObject.SetActive(friendVO.isVip);

            // labId holds player_id as text, and OnSelItem parses it to look the friend up.
            itemTransform.FindChild("labId").GetComponent<UILabel>().text = friendVO.player_id.ToString();
            itemTransform.FindChild("labLevel").GetComponent<UILabel>().text = "Lv" + friendVO.level;
            itemTransform.FindChild("labName").GetComponent<UILabel>().text = friendVO.nickname;
            itemGO.AddComponent<UIDragScrollView>().scrollView = this.listView;

            // The layer is set before the row is parented to listContent, matching the GUI layer
            // that Update enforces.
            NGUITools.SetChildLayer(itemTransform, LayerType.LayerGUI);

            itemTransform.parent = this.listContent.transform;
            itemTransform.localPosition = Vector3.zero;
            itemTransform.localScale = Vector3.one;

            itemGO.gameObject.AddComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnSelItem);
            // Preselection goes through OnSelItem, so its VIP checks apply and a non-VIP player
            // sees the alert here.
            if (curFriendId == friendVO.player_id)
            {
                OnSelItem(itemGO);
            }
            this.listContent.repositionNow = true;
        }

        public void OnSelItem(GameObject button)
        {
            // Without VIP, no selection changes: an alert shows and the VIP window opens.
            if (!RoleManager.Instance.roleBaseInfo.isVip)
            {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("VIP_FRIEND_F"));
                OpenVipWindow();
                return;
            }

            selFriendItem = button;
            // The checkbox's current value tells whether this friend is already selected before
            // this click toggles it.
            bool isSelValue = selFriendItem.transform.FindChild("buttons/btnCheck").GetComponent<UIToggle>().value;
            int uid = int.Parse(selFriendItem.transform.FindChild("labId").GetComponent<UILabel>().text);
            // friendList must contain this id; for a missing key, the indexer throws
            // KeyNotFoundException.
            FriendVO fVo = FriendManager.Instance.friendList[uid];

            if (!isSelValue)
            {
                // A sixth selection is refused silently: with 5 already chosen, Count > 4 returns
                // before any change.
                if (selFriendVOList.Count > 4)
                {
                    return;
                }

                //可招募朋友数判断

                VIPVO vipVO = EquipManager.Instance.GetVIPVO(RoleManager.Instance.roleBaseInfo.vipLevel);
                // The VIP level's friend allowance caps selections; for example, an allowance of 2
                // with 2 already chosen opens the VIP window and adds nothing.
                if (vipVO.friend <= selFriendVOList.Count)
                {
                    OpenVipWindow();
                    return;
                }



                selFriendItem.transform.FindChild("buttons/btnCheck").GetComponent<UIToggle>().value = true;

                selFriendVOList.Add(fVo);
            }
            else
            {
                // Unchecks the row and drops the friend; List.Remove removes the first equal entry
                // and does nothing if there is none.
                selFriendItem.transform.FindChild("buttons/btnCheck").GetComponent<UIToggle>().value = false;

                selFriendVOList.Remove(fVo);
            }

            if (OnSelectFriendDelegateEvent != null)
            {
                OnSelectFriendDelegateEvent(selFriendVOList);
            }



            // Slots are hidden and then refilled from selFriendVOList in order, so removing a
            // friend shifts later picks one slot to the left.
            foreach (UISprite item in this.friendAvatar)
            {
                item.gameObject.SetActive(false);
            }

            foreach (UILabel item in this.friendLevel)
            {
                item.gameObject.SetActive(false);
            }


            for (int i = 0; i < selFriendVOList.Count; i++)
            {
                FriendVO fvo = selFriendVOList[i];

                UISprite avatar = friendAvatar[i];
                UILabel level = friendLevel[i];

               level.gameObject.SetActive(true);

                level.text =  "Lv."+fvo.level;

                avatar.gameObject.SetActive(true);
                UISprite avatarSpt = avatar;
                // Avatar width and height are both set to 0x4b, which is 75.
                int width = 0x4b;
                avatar.width = width;
                avatarSpt.height = width;

                if(fvo.career==1){
                     avatar.spriteName = "avatar1";
               }else{
                      avatar.spriteName = "avatar2";
               }
            }
        }

        private void OpenVipWindow()
        {
            // Requires the current scene to be a HomeScene; otherwise the cast throws.
            HomeScene curSene = (HomeScene)SceneManager.Instance.CurrentSence;
            curSene.OnShowVIPWin();
        }


        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnConnectEvent -= new ConnectDelegateEvent(this.ConnectDelegateEvent);

            NetManager.Instance.OnReceiveServerData = (ReceiveNetWorkData)Delegate.Remove(NetManager.Instance.OnReceiveServerData, new ReceiveNetWorkData(this.OnReceiveServerData));
            base.OnClose(button);
        }
    }
}
