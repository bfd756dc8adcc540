/*
 * Shows the detail panel for one dungeon map at one difficulty and starts the run. SetData picks
 * the required level and drop table by difficulty, fills the labels, hides every drop slot and
 * monster frame, then fills the drop slots with the items marked for display. Start slides the
 * panel in from off-screen and sets the three notice markers, and OnReceiveServerData refreshes
 * those markers and the energy label. The buttons wired in Awake raise OnStarFuBenDelegateEvent
 * with the map id, or open the strengthen, VIP or skill windows. SetData has to run before the
 * start button is clicked, because OnStart reads mapVO.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.map;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BrateLix.HUD;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenDetail : MonoBehaviour
    {
        public UILabel labPower;
        public UILabel labName;
        public UILabel labRCLevel;
        public UILabel labInfo;
        public UITexture[] Monsters;
        public WeaponItem[] Drop;
        public GameObject btnStart;
        public GameObject btnUpEquip;
        public GameObject btnUpVIP;
        public GameObject btnUpSkill;
        /// <summary>
        /// Notice markers: notice1 shows while the role is not VIP, notice2 when NoticeManager
        /// reports an equipment upgrade, and notice3 when it reports a skill upgrade.
        /// </summary>
        public GameObject notice1;
        public GameObject notice2;
        public GameObject notice3;
        public GameObject mapList;

        /// <summary>
        /// Set by SetData; OnStart reads its id.
        /// </summary>
        [HideInInspector]
        public MapVO mapVO;

        /// <summary>
        /// Invoked by OnStart with the map id and 0 as the second argument.
        /// </summary>
        [HideInInspector]
        public StarFuBenDelegateEvent OnStarFuBenDelegateEvent;

        void Awake()
        {
            // Each button must already carry a UIEventListener, because the code fetches it and
            // does not add one.
            this.btnStart.GetComponent<UIEventListener>().onClick = OnStart;
            this.btnUpEquip.GetComponent<UIEventListener>().onClick = OnUpEquip;
            this.btnUpVIP.GetComponent<UIEventListener>().onClick = OnUpVip;
            this.btnUpSkill.GetComponent<UIEventListener>().onClick = OnUpSkill;
        }

        void Start()
        {
            // Parks the panel two screen widths to the left, so -2560 on a 1280-wide screen, then
            // tweens it to x = -235 over 0.3 seconds.
            this.transform.localPosition = new Vector3(-2 * Screen.width, 0, 0);
            TweenPosition.Begin(gameObject, 0.3f, new Vector3(-235,0,0));

            notice1.SetActive(!RoleManager.Instance.roleBaseInfo.isVip);
            notice2.SetActive(NoticeManager.Instance.CheckEquipUpGrade());
            notice3.SetActive(NoticeManager.Instance.CheckSkillUpGrade());
        }

        private SelectFriendWindow selectFriendWindow;

        /// <summary>
        /// Expects model to be FuBenManager.EASY, NORMAL or HELL. Any other value leaves level at 1
        /// and dropVO null, so the panel shows no drops.
        /// </summary>
        public void SetData(MapVO vO, int model)
        {
            mapVO = vO;

            labName.text = vO.name;
            // Shows current over maximum energy, for example "30/60".
            labPower.text = RoleManager.Instance.roleBaseInfo.energy + "/" + RoleManager.Instance.roleBaseInfo.max_energy;

            int level = 1;
            DropVO dropVO = null;
            // Each difficulty has its own required-level field and drop table id: bastLevel with
            // dropid, middle with dropid1, and difficult with dropid2.
            switch (model)
            {
                case FuBenManager.EASY:
                    level = vO.bastLevel;
                    dropVO = DropManager.Instance.GetDropVOById(mapVO.dropid);
                    break;
                case FuBenManager.NORMAL:
                    level = vO.middle;
                    dropVO = DropManager.Instance.GetDropVOById(mapVO.dropid1);
                    break;
                case FuBenManager.HELL:
                    level = vO.difficult;
                    dropVO = DropManager.Instance.GetDropVOById(mapVO.dropid2);
                    break;
            }

            // The localized prefix is followed directly by the level number.
            labRCLevel.text = LanguageManager.Instance.GetValueByKey("FUBEN_WINDOW_RE_LEVEL") + level;
            labInfo.text = vO.msg;

            // All slots are hidden first, so items from a previous SetData call do not stay
            // visible.
            foreach (var item in this.Drop)
            {
                item.gameObject.SetActive(false);
            }

            foreach (var item in this.Monsters)
            {
                item.transform.parent.gameObject.SetActive(false);
            }

            if (dropVO != null)
            {
                // k is the next free drop slot. Only items with isshow == 1 are used, and nothing
                // more is placed once the slots run out. For example, with 3 slots and isshow
                // values 1,0,1,1,1, the first, third and fourth items fill slots 0 to 2.
                int k = 0;
                foreach (ItemVO item in dropVO.items)
                {
                    if (item.isshow == 1 && k < this.Drop.Length)
                    {
                        GoodsBasic good = GoodsListManage.Instance.getBasicGood(item.goods_id);
                        if (good != null)
                        {
                            // If no goods of this type are found, a goods object is built from the
                            // type id instead.
                            GoodsInfo tempGoods = GoodsListManage.Instance.getOneTypeGoods(item.goods_id);
                            if (tempGoods == null)
                            {
                                tempGoods = GoodsListManage.Instance.MakeGoodsInfoByTypeId(item.goods_id);
                                this.name = tempGoods.name;
                            }
                            // Star is set to 1 before the equipment lookup, and that value is
                            // later passed to the tip in OnShowGoodsInfo.
                            tempGoods.star = 1;

                            BralaVio.FightCorpse.VO.Equip.EquipVO equip = EquipManager.Instance.GetEquipByGoodsInfo(tempGoods);
                            if (equip != null)
                            {
                                this.Drop[k].SetData(equip);
                                this.Drop[k].gameObject.SetActive(true);
                                this.Drop[k].spDonate.SetActive(false);
                                this.Drop[k].ClickItemDelegateEvent = OnShowGoodsInfo;
                            }

                            // k advances whenever the basic goods exists, even when no equipment
                            // was found. In that case the slot stays hidden and the next item uses
                            // the following slot.
                            k += 1;
                        }
                    }
                }
            }

            // Activates the panel if it is hidden, so calling SetData also shows it.
            if (!this.gameObject.activeInHierarchy)
            {
                this.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Called by a filled drop slot when it is clicked; shows the tip for that goods id and
        /// star.
        /// </summary>
        public void OnShowGoodsInfo(BralaVio.FightCorpse.VO.Equip.EquipVO item)
        {
            EquipUtils.ShowGoodsTipsByGoodsId(item.basic.goods_id, item.star);
        }

        private void OnStart(GameObject go)
        {
            if (OnStarFuBenDelegateEvent != null)
            {
                OnStarFuBenDelegateEvent(mapVO.id, 0);
            }
        }

        private void OSelFriendClose()
        {
            TweenPosition.Begin(this.mapList, 0.2f, new Vector3(-232, 0,0));
        }

        /// <summary>
        /// If the main weapon is already at EquipManager.MAX_STRAN_LEVEL, an alert tip is shown and
        /// no window opens. Otherwise the strengthen window opens on that weapon.
        /// </summary>
        void OnUpEquip(GameObject go)
        {
            var equip =  EquipManager.Instance.GetMainWeapon();
            if (equip.level >= EquipManager.MAX_STRAN_LEVEL)
            {
                SceneManager.Instance.CurrentSence.AlertMessageTip("当前武器已经达到最大等级！");
                return;
            }

            var strengthenGo = HUDManager.Instance.ShowWindow("StrengthenWindow");
            StrengthenWindow strengthenWindow = strengthenGo.GetComponent<StrengthenWindow>();
            strengthenWindow.ShowEquipInfo(equip);
        }

        void OnUpVip(GameObject go)
        {
            // The VIP window is flagged as not opened from home.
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

        /// <summary>
        /// Ignores cmd and data: any server message refreshes the notices and the energy label.
        /// </summary>
        public void OnReceiveServerData(int cmd, BrateLix.Net.Command.BaseCommand data)
        {
            this.notice1.SetActive(!RoleManager.Instance.roleBaseInfo.isVip);
            this.notice2.SetActive(NoticeManager.Instance.CheckEquipUpGrade());
            this.notice3.SetActive(NoticeManager.Instance.CheckSkillUpGrade());
            labPower.text = RoleManager.Instance.roleBaseInfo.energy + "/" + RoleManager.Instance.roleBaseInfo.max_energy;
        }
    }
}
