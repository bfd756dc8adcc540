/*
 * Lists the player's equipped and backpack equipment of certain goods types as a scrollable column
 * of rows, keeps one row highlighted, and shows the highlighted item in equipInfoPanel in
 * strengthen mode. Each row stores its item id as text in its labID label, and SelectEquip and
 * RefReshData parse that text back to find the matching EquipVO in goodsList or the current
 * GoodsInfo. OnStart builds the list and then subscribes to server data, and OnClose removes that
 * same handler. When either of two command codes arrives, notice badges and strengthen counts are
 * refreshed and the highlighted row is selected again.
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
    using BralaVio.FightCorpse.Utils;
    using BralaVio.FightCorpse.VO.Equip;
    using BrateLix.HUD.Windows;
    using BrateLix.Net;
    using BrateLix.Net.Command;
    using BrateLix.Resources;
    using BrateLix.Scene;
    using BrateLix.Scene.BackPack;
    using BrateLix.Scene.VO.BackPack;

    public class SelEquipStrenWindow : BaseWindow
    {
        /// <summary>
        /// Panel that displays the selected equipment; SelectEquip points its
        /// OnSelectItemDelegateEvent at OnSelectItem, so the panel's callback leads to the
        /// strengthen window.
        /// </summary>
        public EquipInfoPanel equipInfoPanel;
        /// <summary>
        /// EquipVO built from each listed GoodsInfo; GetWeaponById searches it by id and returns
        /// the first match.
        /// </summary>
        private List<EquipVO> goodsList = new List<EquipVO>();
        /// <summary>
        /// Rows that received a non-null item in updateItem; RefReshData walks only these.
        /// </summary>
        private List<GameObject> itemGoList = new List<GameObject>();
        public UITable ListContent;
        /// <summary>
        /// Item currently shown in equipInfoPanel, read by OnSelectItem when the panel calls back.
        /// </summary>
        private EquipVO weaponVo;
        public UIScrollView WeaponScroll;

        /// <summary>
        /// Highlight sprite of the selected row, which is the row's selectbg child; its parent is
        /// the row itself, which RefReshData uses to reselect it.
        /// </summary>
        private UISprite selectItem;

        public override void OnAwake()
        {
            // Each FindChild path must exist under this window; FindChild returns null otherwise
            // and the GetComponent call on it throws.
            this.transform.FindChild("SelectPanle/offset/goodsList/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_115");
            this.transform.FindChild("EquipInfoPanel/offset/labPrice").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_116");
            this.transform.FindChild("EquipInfoPanel/offset/btnParts/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_117");
            this.transform.FindChild("EquipInfoPanel/offset/btnEquip/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_118");
            this.transform.FindChild("EquipInfoPanel/offset/btnStrengthen/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_119");
            this.transform.FindChild("EquipInfoPanel/offset/Quality/labQuality").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_120");
            this.transform.FindChild("EquipInfoPanel/offset/labQiangHuaLevel").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_121");
            base.OnAwake();
        }

        public override void OnStart()
        {
            // The list is built before the network handler is added, so no refresh can reach
            // RefReshData until the rows exist.
            this.ShowWeaponList();
            base.OnStart();
            // OnClose removes a new delegate for the same method, which matches this one because
            // delegates compare equal by target and method.
            NetManager.Instance.OnReceiveServerData = (ReceiveNetWorkData) Delegate.Combine(NetManager.Instance.OnReceiveServerData, new ReceiveNetWorkData(this.OnReceiveServerData));
        }

        public override void OnShowAnimationEnd()
        {
            base.OnShowAnimationEnd();
            // The scroll view is reset again once the show animation has ended, in addition to the
            // reset at the end of ShowWeaponList.
            WeaponScroll.ResetPosition();
        }
 

        /// <summary>
        /// Collects matching goods, rebuilds goodsList, creates one row per item under ListContent
        /// and selects the first row.
        /// </summary>
        private void ShowWeaponList()
        {
            EquipVO item = null;
            List<GoodsInfo> list = new List<GoodsInfo>();
            Dictionary<int, GoodsInfo> curEquipGoodsList = GoodsListManage.Instance.CurEquipGoodsList;
            foreach (GoodsInfo info2 in curEquipGoodsList.Values)
            {
                // Equipped goods are kept for types 1, 2, 6, 7 and 8; the backpack filter below
                // also accepts type 3.
                if (((((info2.type == 1) || (info2.type == 2)) || (info2.type == 6)) || (info2.type == 7)) || (info2.type == 8))
                {
                    list.Add(info2);
                }
            }
            curEquipGoodsList = GoodsListManage.Instance.BackPackGoodsList;
            foreach (GoodsInfo info3 in curEquipGoodsList.Values)
            {
                if ((((((info3.type == 1) || (info3.type == 3)) || (info3.type == 2)) || (info3.type == 6)) || (info3.type == 7)) || (info3.type == 8))
                {
                    list.Add(info3);
                }
            }
            this.goodsList.Clear();
            foreach (GoodsInfo info4 in list)
            {
                item = new EquipVO();
                item.id = info4.id;
                item.basicId = info4.goods_id;
                item.name = info4.name;
                item.initProperties();
                this.goodsList.Add(item);
            }


            // num counts created rows so only the first one (num == 0) is highlighted and
            // selected; an empty list leaves nothing selected and equipInfoPanel untouched.
            int num = 0;
            foreach (GoodsInfo info5 in list)
            {
                item = new EquipVO();
                item.id = info5.id;
                item.basicId = info5.goods_id;
                item.name = info5.name;
                item.initProperties();
                this.goodsList.Add(item);
                GameObject itemGo = ResourcesManager.Instance.InstantiateHUDObject("WeaponListItem");
                Transform transform = itemGo.transform;
                // UIDragScrollView lets a drag that starts on a row scroll WeaponScroll.
                itemGo.AddComponent<UIDragScrollView>().scrollView = this.WeaponScroll;
                transform.parent = this.ListContent.transform;
                transform.localPosition = new Vector3(0f, 0f, 0f);
                transform.localScale = Vector3.one;
                // updateItem fills the row and wires its click; it has to run before SelectEquip
                // below, which reads the id from the labID text that updateItem writes.
                this.updateItem(itemGo, item);
                if (num == 0)
                {
                    this.selectItem = transform.FindChild("selectbg").GetComponent<UISprite>();
                    // Fades the first row's highlight to full alpha over 0.4 seconds.
                    TweenAlpha.Begin(this.selectItem.gameObject, 0.4f, 1f);
                    this.SelectEquip(itemGo);
                }
                num++;
            }
            // Every row was placed at the local origin, so repositionNow makes the UITable lay
            // them out again.
            this.ListContent.repositionNow = true;
            this.WeaponScroll.ResetPosition();
        }

        /// <summary>
        /// Clears a row, then fills it only when item is non-null; a null item leaves the row
        /// empty, unclickable and out of itemGoList.
        /// </summary>
        private void updateItem(GameObject itemGo, EquipVO item)
        {
            Transform transform = itemGo.transform;
            EquipUtils.ShowStar(transform, item);
            UITexture component = null;
            UILabel componnet = null;
            UILabel label2 = null;
            UILabel label3 = null;
            UILabel label4 = null;
            UIButton uiButton = null;
            GameObject gameObject = null;
            GameObject obj3 = null;
            uiButton = transform.GetComponent<UIButton>();
            component = transform.FindChild("icon").GetComponent<UITexture>();
            componnet = transform.FindChild("labName").GetComponent<UILabel>();
            label3 = transform.FindChild("labEquip").GetComponent<UILabel>();
            label4 = transform.FindChild("labStrenNum").GetComponent<UILabel>();
            label2 = transform.FindChild("labID").GetComponent<UILabel>();

            obj3 = transform.FindChild("notice").gameObject;
            obj3.SetActive(false);
            Transform transform2 = transform.FindChild("btnPluse");
            if (transform2 != null)
            {
                gameObject = transform2.gameObject;
                gameObject.SetActive(false);
            }
            label2.text = string.Empty;
            componnet.text = string.Empty;
            label3.text = string.Empty;
            component.mainTexture = (Texture) null;
            transform.GetComponent<UIEventListener>().onClick = null;
            uiButton.enabled = false;
            if (item != null)
            {
                label2.text = item.id.ToString();
                component.mainTexture = item.basic.goodsIcon();
                componnet.text = item.basic.goods_name;
                // location 1 marks the item with an E tag.
                if (item.location == 1)
                {
                    label3.text = "E";
                }
                // The strengthen count appears only for strengthenable items with at least one
                // level: stren_num 3 shows "3", while 0 leaves the label unchanged.
                if (item.CanStren() && (item.stren_num > 0))
                {
                    label4.text = item.stren_num.ToString();
                }
                uiButton.enabled = true;
                uiButton.tweenTarget = component.gameObject;
                uiButton.defaultColor = Color.white;
                transform.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.SelectEquip);
                // The notice badge follows NoticeManager's upgrade check for this id.
                bool visible = NoticeManager.Instance.CheckEquipUpGrade(item.id);
                obj3.SetActive(visible);
                this.itemGoList.Add(itemGo);
            }
        }

        private EquipVO GetWeaponById(int id)
        {
            foreach (EquipVO tvo in this.goodsList)
            {
                if ((tvo != null) && (tvo.id == id))
                {
                    return tvo;
                }
            }
            return null;
        }

        /// <summary>
        /// Moves the highlight to the clicked row and shows its item; the row's labID text must
        /// hold an integer, or int.Parse throws.
        /// </summary>
        public void SelectEquip(GameObject go)
        {
            Transform t=go.transform.FindChild ("labID");
            int id = int.Parse(t.gameObject.GetComponent<UILabel>().text);
            // An id of -1 is ignored and leaves the current selection as it is.
            if (id != -1)
            {
                if(this.selectItem!= null){
                    // A zero-length tween hides the previous highlight at once, while the new one
                    // fades in over 0.4 seconds.
                    TweenAlpha.Begin(this.selectItem.gameObject, 0f, 0f);    
                }
                this.selectItem =  go.transform.FindChild("selectbg").GetComponent<UISprite>();
                TweenAlpha.Begin(this.selectItem.gameObject, 0.4f, 1f);
                
                // weaponVo is null when no EquipVO with this id is in goodsList; OnSelectItem then
                // does nothing.
                this.weaponVo = this.GetWeaponById(id);
                this.equipInfoPanel.ShowTipMsg(this.weaponVo, WeaponTip.TYPE_FOR_STREN);
                this.equipInfoPanel.OnSelectItemDelegateEvent = new MaterialComposeDelegateEvent(this.OnSelectItem);
            }
        }

        private void OnSelectItem()
        {
            if (this.weaponVo != null)
            {
                // Only items whose level is below EquipManager.MAX_STRAN_LEVEL open
                // StrengthenWindow; all others get a message instead.
                if (this.weaponVo.level < EquipManager.MAX_STRAN_LEVEL)
                {
                    StrengthenWindow component = base.ShowWindow("StrengthenWindow").GetComponent<StrengthenWindow>();
                    component.fromType = 1;
                    component.ShowEquipInfo(this.weaponVo);
                }
                else
                {
                    base.AlertMessageTip(LanguageManager.Instance.GetValueByKey("REACH_MAX_STRAN_LEVEL"));
                }
            } 
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                // Either of these command codes triggers a refresh; every other code is ignored.
                case 30014:
                case 15062:
                    this.RefReshData();
                    break;
            }
        }

        /// <summary>
        /// Updates notice badges and strengthen counts from current goods data, then reselects the
        /// highlighted row so equipInfoPanel is shown again.
        /// </summary>
        private void RefReshData()
        {
            foreach (GameObject obj2 in this.itemGoList)
            {
                int id = int.Parse(obj2.transform.FindChild("labID").GetComponent<UILabel>().text);
                GameObject gameObject = obj2.transform.FindChild("notice").gameObject;
                gameObject.SetActive(false);
                bool visible = NoticeManager.Instance.CheckEquipUpGrade(id);
                gameObject.SetActive(visible);
                // GoodsListManage supplies the current stren_num, and the count label is only
                // written when it is above 0.
                GoodsInfo info = GoodsListManage.Instance.getGoodsInfo(id);
                if (info.stren_num > 0)
                {
                    obj2.transform.FindChild("labStrenNum").GetComponent<UILabel>().text = info.stren_num.ToString();
                }
            }


            if(this.selectItem!= null){
                // selectbg is a child of the row, so its parent is the row object that SelectEquip
                // expects.
                SelectEquip(this.selectItem.transform.parent.gameObject);
            }
        }



        public override void OnClose(GameObject button)
        {
            // Removes the handler added in OnStart, then calls PlayPosition(false) on the current
            // scene, which must be a HomeScene or the cast throws.
            NetManager.Instance.OnReceiveServerData = (ReceiveNetWorkData) Delegate.Remove(NetManager.Instance.OnReceiveServerData, new ReceiveNetWorkData(this.OnReceiveServerData));
            ((HomeScene) SceneManager.Instance.CurrentSence).PlayPosition(false);
            base.OnClose(button);
        }
  


    }
}
