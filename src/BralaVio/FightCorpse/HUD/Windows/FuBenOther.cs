/*
 * An alternative dungeon preparation panel that lists the fight items the player can bring and
 * holds the chosen friends. Start clears the shared fight-friend list, builds one DaoJuListItem
 * per fight item under the scrolling table, and sets the notice markers. OnStart raises
 * OnStarFuBenDelegateEvent with the map id and 1. OnReceiveServerData resets the item entries on
 * command 15019 and refreshes the notices on any command. The upgrade, VIP and skill buttons open
 * their windows in the same way as in FuBenDetail.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.VO.map;
using BrateLix.Resources;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Handler;
using BrateLix.Scene;
using BrateLix.Scene.Friend;
using BrateLix.Scene.VO.Friend;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.HUD;
using BrateLix.Scene.Characters;
using BrateLix.Net.Command;
using BrateLix.Net;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenOther : MonoBehaviour
    {
        /// <summary>
        /// Assigned from outside; OnStart reads its id.
        /// </summary>
        [HideInInspector]
        public MapVO mapVO;

        [HideInInspector]
        public StarFuBenDelegateEvent OnStarFuBenDelegateEvent;

        public GameObject btnStart;
        public UIScrollView scrollView;
        public UITable listcontent;

        public GameObject btnUpEquip;
        public GameObject btnUpVIP;
        public GameObject btnUpSkill;

        public GameObject notice1;
        public GameObject notice2;
        public GameObject notice3;

        private bool isStarted;

        /// <summary>
        /// Keeps the created entries so that command 15019 can reset each one.
        /// </summary>
        private List<DaoJuListItem> daoJuListItemList = new List<DaoJuListItem>();
        /// <summary>
        /// Replaced as a whole by OSelFriend, which stores the given list reference rather than a
        /// copy.
        /// </summary>
        public List<FriendVO> friendVOList = new List<FriendVO>();

        void Awake()
        {
            this.btnUpEquip.GetComponent<UIEventListener>().onClick = OnUpEquip;
            this.btnUpVIP.GetComponent<UIEventListener>().onClick = OnUpVip;
            this.btnUpSkill.GetComponent<UIEventListener>().onClick = OnUpSkill;
            // Each button must already carry a UIEventListener, because none is added here.
            this.btnStart.GetComponent<UIEventListener>().onClick = OnStart;
        }

        void Start()
        {
            isStarted = false;
            // Clears FriendManager's shared FightFriends list each time this panel starts.
            FriendManager.Instance.FightFriends.Clear();
            this.ShowDaoJu();

            this.notice1.SetActive(!RoleManager.Instance.roleBaseInfo.isVip);
            this.notice2.SetActive(NoticeManager.Instance.CheckEquipUpGrade());
            this.notice3.SetActive(NoticeManager.Instance.CheckSkillUpGrade());
        }

        private void ShowDaoJu()
        {
            List<EquipVO> list = EquipManager.Instance.GetFightDaoJu();
            foreach (EquipVO item in list)
            {
                GameObject go = MainManager.Instance.ResourcesManager.InstantiateGameObject(ResourcesManager.HUD_Prefab_Path + "/DaoJuListItem");
                UnityEngine.Transform item1 = go.transform;
                // UIDragScrollView lets a drag on an entry scroll the list.
                go.AddComponent<UIDragScrollView>().scrollView = this.scrollView;
                item1.parent = listcontent.transform;
                // This is only a starting position: repositionNow asks the UITable to lay out all
                // children again.
                item1.localPosition = new Vector3(-15, -44, 0);
                item1.localScale = Vector3.one;
                DaoJuListItem cls = go.GetComponent<DaoJuListItem>();
                cls.SetData(item);
                this.daoJuListItemList.Add(cls);
                listcontent.repositionNow = true;
            }
        }

        private void OnStart(GameObject go)
        {
            if (OnStarFuBenDelegateEvent != null)
            {
                OnStarFuBenDelegateEvent(mapVO.id, 1);
            }
        }

        public void OnReceiveServerData(int cmd ,BaseCommand data)
        {
            // Command 15019 makes every item entry reset its data. Other commands only refresh the
            // notices below.
            switch (cmd)
            {
                case 15019:
                    foreach (var item in daoJuListItemList)
                    {
                        item.ResetData();
                    }
                    break;
            }

            this.notice1.SetActive(!RoleManager.Instance.roleBaseInfo.isVip);
            this.notice2.SetActive(NoticeManager.Instance.CheckEquipUpGrade());
            this.notice3.SetActive(NoticeManager.Instance.CheckSkillUpGrade());
        }

        public void OSelFriend(List<FriendVO> list)
        {
            friendVOList = list;
        }

        void OnUpEquip(GameObject go)
        {
            var equip =  EquipManager.Instance.GetMainWeapon();
            // At EquipManager.MAX_STRAN_LEVEL an alert tip is shown and no window opens.
            if (equip.level >= EquipManager.MAX_STRAN_LEVEL)
            {
                SceneManager.Instance.CurrentSence.AlertMessageTip("当前武器已经达到最大等级！");
                return;
            }
            GameObject strengthenGo = SceneManager.Instance.CurrentSence.ShowWindow("StrengthenWindow");
            StrengthenWindow strengthenWindow = strengthenGo.GetComponent<StrengthenWindow>();

            strengthenWindow.ShowEquipInfo(equip);
        }

        void OnUpVip(GameObject go)
        {
            GameObject vipWindow = SceneManager.Instance.CurrentSence.ShowWindow("VipWindow");
            VipWindow vipWin = vipWindow.GetComponent<VipWindow>();
            vipWin.isOpenInHome = false;
        }

        void OnUpSkill(GameObject go)
        {
            GameObject skillWindow = SceneManager.Instance.CurrentSence.ShowWindow("SkillWindow");
            SkillWindow sKillWin = skillWindow.GetComponent<SkillWindow>();
            sKillWin.isOpenInHome = false;
        }
    }
}
