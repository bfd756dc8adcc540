/*
 * Drives an equipment panel with six slot items and a rotatable player model. OnAwake runs initUI,
 * which finds the slot transforms, localizes their labels, builds one WeaponItem per slot, wires
 * the drag and turn controls to a RehandlingPlayer added to playerBox, and caches the
 * DelegateBagWindow singleton. OnStart then fills the slots through ShowPlayerEquip, from the
 * local equip list or from playerBaseVo's goods list. Later equip and unequip events come in
 * through OnEquipGoodsCallBack. ChangeEquip and UnLoadEquip both map an equip type to a slot
 * through the shared obj field, and slot clicks are passed back to delegayeBag.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using GameBase.HUD.Windows;
    using UnityEngine;
    using System.Collections.Generic;
    using GameBase.Resources;
    using GameBase.HUD.Windows.Datas;
    using LitJson;
    using GameBase.PostPressing;
    using BralaVio.FightCorpse.HUD.DelegateClass;
    using BralaVio.FightCorpse.VO.Equip;
    using BralaVio.FightCorpse.Common;
    using BralaVio.FightCorpse.Scene.Tutorial;
    using BralaVio.FightCorpse.HUD.Equipment;
    using BralaVio.FightCorpse.HUD.GameTopSelect;
    using BrateLix.Scene.Characters;
    using BrateLix.Scene.BackPack;
    using BrateLix.Scene.VO.BackPack;
    using BrateLix.Resources;
    using BrateLix.Scene.VO.Player;
    public class PlayerInfoUI : GameBehaviour
    {

        /// <summary>
        /// Assigned at the end of initUI from the singleton; it receives slot clicks and the
        /// right-hand button's type toggle.
        /// </summary>
        private DelegateBagWindow delegayeBag;

        private Transform thisTrans;
        private Transform clothes;
        private Transform fashion;

        private Transform gun1;
        private Transform hat;
        private Transform pants;
        private Transform shoes;

        /// <summary>
        /// Slot items built by MakeWeaponItem; they stay null when the clothes child is missing,
        /// because all six are created inside that one check.
        /// </summary>
        private GameObject clothesObj;
        private GameObject fashionObj;
        private GameObject gun1Obj;
        private GameObject hatObj;
        private GameObject pantsObj;
        private GameObject shoesObj;

        private Transform playerTrans;
        private GameObject playerObj;
        private RehandlingPlayer playerCls;

        private Transform btnInfo;
        private UILabel btnTxt;

        /// <summary>
        /// Scratch reference to the slot picked by the type switch, shared by ChangeEquip and
        /// UnLoadEquip.
        /// </summary>
        private GameObject obj;
        private UITexture icon;
        private UIButton btnTrunRight;
        private UIButton btnTrunLeft;

        // 玩家武器装备列表
        private List<WeaponItem> weaponItemList = new List<WeaponItem>();

        /// <summary>
        /// When null, ShowPlayerEquip reads the local current equip list; when set, it reads this
        /// object's goodsList instead. It must be set before OnStart to affect the first fill.
        /// </summary>
        public PlayerBaseVo playerBaseVo = null;

        public PlayerInfoUI()
        {
        }

        public override void OnAwake()
        {
            base.OnAwake();
            // Runs at awake so the slot objects, playerCls and delegayeBag exist before OnStart
            // fills the slots.
            initUI();
        }


        public override void OnStart()
        {
            // Slots are filled before base.OnStart.
            ShowPlayerEquip();
            base.OnStart();
        }

        /// <summary>
        /// 对右侧按钮显示进行设置
        /// </summary>
        public void ShowBtnTxt(string txt)
        {
            btnTxt.text = txt;
        }

        private void OnClickWeapon(GameObject go)
        {
            // The id comes from parsing the text of a labID child label, and -1 means the slot
            // holds nothing; int.Parse throws if the text is not a number.
            int id = int.Parse(go.transform.FindChild("labID").GetComponent<UILabel>().text);
            if (id != -1)
            {
                delegayeBag.RunSelOnBody(id);
            }
        }

        private void OnChangeTypeHandler(GameObject go)
        {
            if (delegayeBag != null)
            {
                delegayeBag.RunChangeType();
            }
        }

        private void initUI()
        {
            thisTrans = transform;
            clothes = thisTrans.FindChild("clothes");
            fashion = thisTrans.FindChild("fashion");
            gun1 = thisTrans.FindChild("gun1");
            hat = thisTrans.FindChild("hat");
            pants = thisTrans.FindChild("pants");
            // playerBox is required: later lines use its GameObject for the drag listener and the
            // RehandlingPlayer with no null check.
            playerTrans = thisTrans.FindChild("playerBox");
            playerObj = playerTrans.gameObject;
            shoes = thisTrans.FindChild("shoes");

            btnInfo = thisTrans.FindChild("btnInfo");
            // The info button is optional; without it btnTxt stays null, so ShowBtnTxt would then
            // throw.
            if (btnInfo != null)
            {
                btnTxt = btnInfo.FindChild("Label").GetComponent<UILabel>();

                UIEventListener listener = btnInfo.gameObject.AddComponent<UIEventListener>();
                listener.onClick = OnChangeTypeHandler;
            }

            // Only clothes is checked, so the other five slot children are expected whenever
            // clothes exists.
            if (clothes != null)
            {
                clothes.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_135");
                gun1.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_136");
                fashion.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_137");
                hat.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_138");
                shoes.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_140");
                pants.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_141");

                clothesObj = MakeWeaponItem(clothes);
                gun1Obj = MakeWeaponItem(gun1);
                hatObj = MakeWeaponItem(hat);
                shoesObj = MakeWeaponItem(shoes);
                pantsObj = MakeWeaponItem(pants);
                fashionObj = MakeWeaponItem(fashion);
            }

            UIEventListener playerlistener = playerObj.AddComponent<UIEventListener>();
            // Dragging on the player model forwards the drag delta to RehandlingPlayer to rotate
            // it.
            playerlistener.onDrag = OnDragHandler;

            btnTrunRight = thisTrans.FindChild("btnTrunRight").GetComponent<UIButton>();
            UIEventListener listenerright = btnTrunRight.gameObject.AddComponent<UIEventListener>();
            listenerright.onClick = OnTrunHandler;

            btnTrunLeft = thisTrans.FindChild("btnTrunLeft").GetComponent<UIButton>();
            UIEventListener listenerleft = btnTrunLeft.gameObject.AddComponent<UIEventListener>();
            // Both turn buttons share OnTrunHandler, which tells them apart by GameObject name.
            listenerleft.onClick = OnTrunHandler;

            // The model component is added at runtime and starts from the role's own base info;
            // ReFreshData can swap this data later.
            playerCls = playerObj.AddComponent<RehandlingPlayer>();
            playerCls.playerBaseVo = RoleManager.Instance.roleBaseInfo;

            delegayeBag = DelegateBagWindow.Instance;
        }

        /// <summary>
        /// Instantiates the WeaponItem prefab at 98x98 and parents it at the slot's origin. The
        /// item starts empty and sends clicks to OnItemClick. It is also recorded in weaponItemList
        /// so that ReFreshData can refresh it.
        /// </summary>
        private GameObject MakeWeaponItem(Transform parent)
        {
            Transform run = null;
            WeaponItem ui = ResourcesManager.Instance.InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
            ui.width = 98;
            ui.height = 98;
            ui.bg.spriteName = "bbzbk01";

            ui.icon.transform.localPosition = new Vector3(-1, 3, 0);
            run = ui.transform;
            // The parent is set first so that the scale and position set next are relative to the
            // slot.
            run.parent = parent;
            run.localScale = Vector3.one;
            run.localPosition = Vector3.zero;

            // The cast picks the EquipVO overload of SetData; null leaves the slot empty.
            ui.SetData((EquipVO)null);

            ui.ClickItemDelegateEvent = new ItemDelegateEvent(OnItemClick);
            weaponItemList.Add(ui);
            return ui.gameObject;

        }

        private void OnItemClick(EquipVO item)
        {
            delegayeBag.RunSelOnBody(item);
        }

        /// <summary>
        /// Both branches keep only goods whose type isEquip accepts. They pass isShow false, so
        /// only the slot items change and the model is left as it is. Only the local branch skips
        /// null entries.
        /// </summary>
        public void ShowPlayerEquip()
        {
            if (playerBaseVo == null)
            {
                Dictionary<int, GoodsInfo> currentEquips = GoodsListManage.Instance.CurEquipGoodsList;
                if (currentEquips != null)
                {
                    foreach (GoodsInfo info in currentEquips.Values)
                    {
                        if (info != null)
                        {
                            if (EquipManager.Instance.isEquip(info.type))
                            {
                                ChangeEquip(info.id, false);
                            }
                        }
                    }
                }
            }
            else
            {
                // 换成走服务器的装备列表
                foreach (GoodsInfo info in playerBaseVo.goodsList)
                {
                    if (EquipManager.Instance.isEquip(info.type))
                    {
                        ChangeEquip(info.id, false, info);
                    }
                }
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Passes isShow true, so the model is redressed as well as the slot.
        /// </summary>
        private void WREquip(int id)
        {
            ChangeEquip(id, true);
        }

        private void ChangeEquip(int id, bool isShow)
        {
            ChangeEquip(id, isShow, null);
        }

        /// <summary>
        /// The EquipVO is found by id, or through the GoodsInfo when one is given. Its type then
        /// selects the slot: 1 is gun1, 2 is hat, 5 is fashion, 6 is clothes, 7 is pants and 8 is
        /// shoes. Other types match no case.
        /// </summary>
        private void ChangeEquip(int id, bool isShow, GoodsInfo goodsInfo)
        {
            EquipVO equipVO = null;

            if (goodsInfo == null)
            {
                equipVO = EquipManager.Instance.GetEquipById(id);
            }
            else
            {
                equipVO = EquipManager.Instance.GetEquipByGoodsInfo(goodsInfo);
            }

            if (equipVO != null)
            {
                switch (equipVO.type)
                {
                    case 1:
                        obj = gun1Obj;
                        break;
                    case 2:
                        obj = hatObj;
                        break;
                    case 6:
                        obj = clothesObj;
                        break;
                    case 7:
                        obj = pantsObj;
                        break;
                    case 8:
                        obj = shoesObj;
                        break;
                    case 5:
                        obj = fashionObj;
                        break;
                }

                // 装备更换时对应的Item可能已经被destory了，所以这里要加一个是否为NULL的判断
                if (obj != null)
                {
                    WeaponItem item = obj.GetComponent<WeaponItem>();
                    item.SetData(equipVO);

                    // The icon is set to 78x78 inside the 98x98 slot, which leaves a 10-unit
                    // border.
                    icon = obj.transform.FindChild("icon").GetComponent<UITexture>();
                    icon.width = 78;
                    icon.height = 78;

                    // The Star child is raised by 2 local units; for example, y 10 becomes 12.
                    Transform stsTrans = obj.transform.FindChild("Star");
                    if (stsTrans != null)
                    {
                        Vector3 pos = stsTrans.localPosition;
                        pos.y = pos.y + 2;
                        stsTrans.localPosition = pos;
                    }

                    // The model changes only when isShow is true and the model component exists.
                    if (isShow && playerCls != null)
                    {
                        playerCls.ChangeEquip(equipVO);
                    }

                }
            }
        }

        /// <summary>
        /// Uses the same type-to-slot mapping as ChangeEquip, but only empties the slot item; the
        /// model is not changed.
        /// </summary>
        private void UnLoadEquip(int id)
        {
            EquipVO equipVO = EquipManager.Instance.GetEquipById(id);

            if (equipVO != null)
            {
                switch (equipVO.type)
                {
                    case 1:
                        obj = gun1Obj;
                        break;
                    case 2:
                        obj = hatObj;
                        break;
                    case 6:
                        obj = clothesObj;
                        break;
                    case 7:
                        obj = pantsObj;
                        break;
                    case 8:
                        obj = shoesObj;
                        break;
                    case 5:
                        obj = fashionObj;
                        break;
                }

                if (obj != null)
                {
                    WeaponItem item = obj.GetComponent<WeaponItem>();
                    item.SetData((EquipVO)null);
                }
            }
        }



        /// <summary>
        /// Ids missing from the goods list, and goods that are not equipment, are ignored. On
        /// equip, only type 5 (the fashion slot) redresses the model; for other types only the slot
        /// item changes. On unequip, the matching slot is emptied.
        /// </summary>
        public void OnEquipGoodsCallBack(int id, bool isEquip)
        {
            GoodsInfo info = GoodsListManage.Instance.getGoodsInfo(id);
            if (info != null && EquipManager.Instance.isEquip(info.type))
            {
                if (isEquip)
                {
                    ChangeEquip(id, info.type == 5);
                }
                else
                {
                    UnLoadEquip(id);
                }
            }
        }

        /// <summary>
        /// playerCls is used without a null check, so initUI must have run. Items that Unity has
        /// destroyed compare equal to null and are skipped.
        /// </summary>
        public void ReFreshData(PlayerBaseVo userInfo)
        {
            playerCls.playerBaseVo = userInfo;
            playerCls.ShowPlayer();
            foreach (WeaponItem item in weaponItemList)
            {
                if (item != null)
                {
                    item.ReFresh();
                }
            }
        }

        private void OnDragHandler(GameObject go, Vector2 delta)
        {
            if (playerCls)
            {
                playerCls.OnDragMove(delta);
            }
        }

        /// <summary>
        /// A button press acts like a 60-unit horizontal drag: btnTrunRight gives +60, and any
        /// other sender gives -60.
        /// </summary>
        private void OnTrunHandler(GameObject go)
        {
            Vector2 delta = Vector2.zero;

            if (playerCls)
            {
                if (go.name == "btnTrunRight")
                {
                    delta.x = 60;
                }
                else
                {
                    delta.x = -60;
                }

                playerCls.OnDragMove(delta);
            }
        }

        /// <summary>
        /// 设置人物位置
        /// </summary>
        /// <param name="z"></param>
        public void SetPlayerTop(float z)
        {
            // Forwarded to the model with no null check on playerCls.
            playerCls.SetPlayerTop(z);
        }
    }
}
