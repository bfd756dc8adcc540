/*
 * Shows one piece of equipment's next strengthening step: current and projected property values,
 * the required materials with owned counts, the gold and cash costs, and a rotating 3D model of
 * the item. ShowEquipInfo fills the panel from _vo and the strength table. It runs again after
 * every strengthen reply, when a goods list arrives, and when the window returns to the front. The
 * first button sends a strengthen request of type 0 at once; the second opens a gift-pack purchase
 * and sends type 1 once that purchase succeeds. A reply locks both buttons, plays the outcome
 * sound and tip, refreshes the panel, shows each property change as a queued floating tip, then
 * unlocks the buttons.
 */
using BrateLix.Scene.BackPack;
using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Basic;
using BralaVio.FightCorpse.Command;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.TaskData;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Core;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Config;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Utils;
using BrateLix.Scene.Task;
using BralaVio.FightCorpse.Config.CSV;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Scene.MainScene;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Audio;
using BrateLix.Resources;
using LitJson;
using System.Security.Cryptography;
using BralaVio.FightCorpse.Data.VO;
using BrateLix.Scene.Shop;
using BralaVio.FightCorpse.HUD.UIModule;
using BrateLix.Scene.VO.Character;
using BrateLix.Scene.Friend;
using BralaVio.FightCorpse.Scene.Guide;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class StrengthenWindow : BaseWindow
    {
        private UILabel txtTitle;
        private UILabel labUGold1;

        public UILabel labCash;
        public GameObject btnStreng1;
        public GameObject btnStreng2;

        private UITexture icon;
        private UITexture materials1;
        private UITexture materials2;
        private UITexture materials3;
        private UILabel txtmaterialsNum1;
        private UILabel txtmaterialsNum2;
        private UILabel txtmaterialsNum3;
        /// <summary>
        /// Goods record of the equipment being strengthened; it is also the argument passed to
        /// UpdateEquipInfo after a successful strengthen.
        /// </summary>
        private GoodsBasic basic;
        private EquipVO _vo;
        private StrengthVO strengthVO;
        /// <summary>
        /// Scratch record overwritten by each SetItem call.
        /// </summary>
        private GoodsBasic goodsBasic;
        /// <summary>
        /// Inventory entry ids of the materials the player owns, rebuilt on every ShowEquipInfo
        /// call.
        /// </summary>
        List<int> materialsList = new List<int>();
        public GameObject[] StrenProArr;//强化属性

        public GameObject qinahuacg_cg;  //特效成功
        public GameObject qinahuacg_sb;  //特效失败

        public GameObject weapon;
        public GameObject[] starArr;

        public int fromType = 0;
        /// <summary>
        /// Outcome of the last reply, written by OnStrenBack and read by ShowTipInfo.
        /// </summary>
        bool isSuccess = false;
        public UpdateEquipInfoEvent UpdateEquipInfo;
        /// <summary>
        /// 属性变化显示
        /// </summary>
        Dictionary<string, float> prevValue = new Dictionary<string, float>();
        /// <summary>
        /// Property changes still waiting to be shown as tips, keyed by property display name;
        /// ShowChangeValue drains it one entry at a time.
        /// </summary>
        Dictionary<string, float> valueChangeDic = new Dictionary<string, float>();

        public override void Initialize()
        {

            // Button and title labels come from the localization table.
            btnStreng1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_98");
            btnStreng2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("STREN_ONE_KEY");
            transform.FindChild("Anchor_Right/txtTitle").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_99");

            // Both result effects stay hidden until a strengthen request is sent and answered.
            SetEeffctRenderQueue(qinahuacg_cg.transform.parent.gameObject);
            qinahuacg_cg.SetActive(false);
            qinahuacg_sb.SetActive(false);
            base.Initialize();

            // All stars and property rows start hidden; ShowEquipInfo turns on only the ones the
            // equipment needs.
            foreach (GameObject go in starArr)
            {
                go.SetActive(false);
            }
            foreach (GameObject go in StrenProArr)
            {
                go.gameObject.SetActive(false);
            }

            Transform right = transForm.FindChild("Anchor_Right");
            txtTitle = right.FindChild("txtTitle").GetComponent<UILabel>();
            icon = right.FindChild("icon").GetComponent<UITexture>();

            Transform left = transForm.FindChild("LeftConent");

            labUGold1 = left.FindChild("buttons/labUGold1").GetComponent<UILabel>();

            materials1 = left.FindChild("materials/materials1/icon").GetComponent<UITexture>();
            // Material slots start empty, so slots beyond the material count of the current step
            // stay blank.
            materials1.mainTexture = null;
            materials2 = left.FindChild("materials/materials2/icon").GetComponent<UITexture>();
            materials2.mainTexture = null;
            materials3 = left.FindChild("materials/materials3/icon").GetComponent<UITexture>();
            materials3.mainTexture = null;
            txtmaterialsNum1 = left.FindChild("materials/materials1/txtItem1").GetComponent<UILabel>();
            txtmaterialsNum1.text = string.Empty;
            txtmaterialsNum2 = left.FindChild("materials/materials2/txtItem2").GetComponent<UILabel>();
            txtmaterialsNum2.text = string.Empty;
            txtmaterialsNum3 = left.FindChild("materials/materials3/txtItem3").GetComponent<UILabel>();
            txtmaterialsNum3.text = string.Empty;
            // Both buttons share OnClickHandler, which tells them apart by GameObject name.
            UIEventListener btn1 = btnStreng1.AddComponent<UIEventListener>();
            btn1.onClick = OnClickHandler;
            UIEventListener btn2 = btnStreng2.AddComponent<UIEventListener>();
            btn2.onClick = OnClickHandler;

            // The bag window is hidden while this window is open; CloseHandler shows it again.
            DelegateBagWindow.Instance.RunHideWin();

            OnCloseEvent += CloseHandler;

            // This subscription is removed in OnClose.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }
        /// <summary>
        /// 显示
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();


            // Builds the model from _vo, so ShowEquipInfo must have set _vo before the window
            // starts; the model sits at z -250 and is scaled by 400.
            WeaponShow _weaponShow = weapon.AddComponent<WeaponShow>();

            GameObject gun = _weaponShow.ShowWeapon(_vo, new Vector3(0, 0, -250), Vector3.one * 400);

            gun.transform.localRotation = Quaternion.Euler(-90, -180f, 0f);
            GameObject spering = (gun.transform.FindChild("gunBody")).gameObject;
            // Tweens the gunBody child to 359 degrees on z over 5 seconds, ping-pong, so it swings
            // back and forth instead of snapping back to 0.
            TweenRotation tweenRotation = TweenRotation.Begin(spering, 5.0f, Quaternion.Euler(new Vector3(0, 0f, 359f)));
            tweenRotation.style = UITweener.Style.PingPong;         

            // Moves the model onto the GUI layer so the UI camera renders it with the panel.
            NGUITools.SetChildLayer(weapon.transform, LayerType.LayerGUI);
            ShowOnTop();
        }


        private void CloseHandler()
        {
            // Removes itself, so the bag window is shown only once per close.
            OnCloseEvent -= CloseHandler;
            DelegateBagWindow.Instance.RunShowWin();
        }

        /// <summary>
        /// Stores the new value for key and queues its difference from the previous value. The
        /// first time a key is seen, the whole value counts as the change. Example: previous 200
        /// and new 210 queue +10; a first call with 200 queues 200.
        /// </summary>
        void SetPrevValue(string key, float value)
        {
            float changeValue = 0f;
            if (prevValue.ContainsKey(key))
            {
                changeValue = value - prevValue[key];
                prevValue[key] = value;
            }
            else
            {
                changeValue = value;
                prevValue.Add(key, value);
            }

            // The difference is rounded up. Zero changes are not queued, and an entry already
            // queued for the key is overwritten with the latest difference.
            changeValue = Mathf.CeilToInt(changeValue);
            if (changeValue != 0)
            {
                if (valueChangeDic.ContainsKey(key))
                {
                    valueChangeDic[key] = changeValue;
                }
                else
                {
                    valueChangeDic.Add(key, changeValue);
                }
            }
        }

        /// <summary>
        /// Shows one pending change as a floating tip, removes it, then calls itself again after
        /// 0.5 seconds until the queue is empty, so tips appear in sequence. The break is needed
        /// because removing a key inside the foreach would invalidate the enumerator on its next
        /// step.
        /// </summary>
        void ShowChangeValue()
        {
            if (valueChangeDic.Keys.Count > 0)
            {
                string key;
                foreach (var enume in valueChangeDic.Keys)
                {
                    key = enume;
                    GameObject prefab;
                    string str = ResourcesManager.HUD_Prefab_Path + "/SmallTip";
                    prefab = MainManager.Instance.ResourcesManager.InstantiateGameObject(str);

                    SmallTip tip = prefab.GetComponent<SmallTip>();
                    tip.transform.parent = this.transform;
                    tip.transform.localPosition = Vector3.zero;
                    tip.transform.localScale = Vector3.one;
                    // NGUI colour markup: gains are green with a plus sign; losses are red and
                    // already carry their minus sign.
                    if (valueChangeDic[key] > 0)
                    {
                        tip.labMessage.text = "[33ff00]" + key + " +" + valueChangeDic[key] + "[-]";
                    }
                    else
                    {
                        tip.labMessage.text = "[ff0000]" + key+" "+valueChangeDic[key]+"[-]";
                    }
                    valueChangeDic.Remove(key);
                    Invoke("ShowChangeValue", 0.5f);
                    break;
                }
            }
        }

        /// <summary>
        /// 显示装备信息
        /// </summary>
        /// <param name="vo"></param>
        public void ShowEquipInfo(EquipVO vo)
        {
            // Only differences found in this fill are queued. prevValue is kept across calls, so
            // each refresh compares against the values from the previous fill.
            valueChangeDic.Clear();
            _vo = vo;
            _vo.initProperties();
            basic = vo.basic;

            // Turns on the first _vo.star stars; _vo.star must not exceed starArr.Length.
            for (int i = 0; i < _vo.star; i++)
            {
                starArr[i].SetActive(true);
            }

            if (_vo.stren_num > 0)
            {
                txtTitle.text = basic.goods_name + " [ff6600]+" + _vo.stren_num + "[-]";
            }
            else
            {
                txtTitle.text = basic.goods_name;
            }


            // Rows describe the step being strengthened to: stren_num 4 looks up level 5. The
            // level is capped at MAX_STRAN_LEVEL.
            int level = _vo.stren_num + 1;
            if (level > EquipManager.MAX_STRAN_LEVEL)
                level = EquipManager.MAX_STRAN_LEVEL;

            // Table key is "type_subtype_level". If no row exists, the method returns here and the
            // property rows, materials and costs keep whatever the previous fill left.
            strengthVO = EquipManager.Instance.GetStrengthVO(basic.type + "_" + basic.subtype + "_" + level);
            if (strengthVO == null)
            {
                return;
            }
            EquipPropertyVo equipPropertyVo = null;
            string propertyEnumKey = "0";
            Transform trans;
            int pCount = 0;
            // properties[i] pairs with StrenProArr[i] and values[i]; a step with more properties
            // than rows throws. Properties with no definition hide their row.
            for (int i = 0; i < strengthVO.properties.Count; i++)
            {
                propertyEnumKey = strengthVO.properties[i];
                trans = StrenProArr[i].transform;
                equipPropertyVo = GoodsListManage.Instance.getEquipProperty(propertyEnumKey);
                if (equipPropertyVo != null)
                {
                    float oldValue = _vo.GetPropertyValue(propertyEnumKey);
                    trans.FindChild("labName").GetComponent<UILabel>().text = equipPropertyVo.CNName;
                    trans.FindChild("labOPro").GetComponent<UILabel>().text = Mathf.CeilToInt(oldValue).ToString();
                    // Tracks the rounded-up current value under the property's display name, which
                    // is also the label shown in the change tip.
                    SetPrevValue(equipPropertyVo.CNName, Mathf.CeilToInt(oldValue));

                    // values are in ten-thousandths of the current value: old 200 and value 500
                    // give 200 × 1.05 = 210, shown rounded up.
                    float newValue = oldValue * (1 + strengthVO.values[i] / 10000.0f);

                    trans.FindChild("labNPro").GetComponent<UILabel>().text = string.Empty + Mathf.CeilToInt(newValue);
                    trans.gameObject.SetActive(true);
                    pCount++;

                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
            icon.mainTexture = basic.goodsIcon();
            GameObject parent = icon.transform.parent.gameObject;
            // The icon's parent is named after the goods id so that OnShowGoodsInfo can parse it
            // on click.
            parent.name = vo.basic.goods_id.ToString();

            // Reuses an existing listener so repeated refreshes do not stack components.
            UIEventListener iconListen = parent.GetComponent<UIEventListener>();
            if (iconListen == null)
                iconListen = parent.AddComponent<UIEventListener>();
            iconListen.onClick = OnShowGoodsInfo;

            #region 刷新材料
            // pCount now indexes goodsNumList in step with goodsList; the switch fills at most
            // three slots and ignores any further materials.
            pCount = 0;
            materialsList.Clear();
            foreach (int goods_id in strengthVO.goodsList)
            {
                switch (pCount)
                {
                    case 0:
                        SetItem(materials1, txtmaterialsNum1, goods_id, strengthVO.goodsNumList[pCount]);
                        break;
                    case 1:

                        SetItem(materials2, txtmaterialsNum2, goods_id, strengthVO.goodsNumList[pCount]);
                        break;
                    case 2:
                        SetItem(materials3, txtmaterialsNum3, goods_id, strengthVO.goodsNumList[pCount]);
                        break;
                }
                pCount++;
            }
            labUGold1.text = strengthVO.gold.ToString();

            int cash = 0;
            labCash.text = string.Empty;

            // Sums the cash cost of every step from level up to the role's level, inclusive, and
            // skips missing rows. Example: stren_num 4 and role level 7 add levels 5, 6 and 7. If
            // the role level is below level, or no row is found, the cost of the single step is
            // used.
            for (int i = level; i < RoleManager.Instance.roleBaseInfo.level + 1; i++)
            {
                StrengthVO vo2 = EquipManager.Instance.GetStrengthVO(basic.type + "_" + basic.subtype + "_" + i);
                if (vo2 != null)
                {
                    cash += vo2.cash;
                }
            }
            if (cash == 0)
            {
                cash = strengthVO.cash;
            }
            labCash.text = cash.ToString();
            #endregion
        }


        private string GetPropertyString(string proStr)
        {
            if (proStr != string.Empty)
            {
                string[] array = proStr.Split(',');
                foreach (string str in array)
                {
                    string[] array2 = str.Split('|');
                    if (array2.Length > 1)
                    {
                        EquipPropertyVo equipVo = GoodsListManage.Instance.getEquipProperty(array2[0]);
                        if (equipVo != null)
                        {
                            if (equipVo.valueType == 0)
                            {
                            }
                        }
                    }
                    else
                    {
                        return string.Empty;
                    }
                }

            }
            return string.Empty;
        }

      
        /// <summary>
        /// Fills one material slot with the icon and "owned/required". The count turns red and the
        /// method returns false when the player has too few or none. An unknown goods id leaves the
        /// slot untouched and returns true.
        /// </summary>
        private bool SetItem(UITexture texture, UILabel label, int goods_id, int nCount)
        {
            bool bl = true;
            goodsBasic = GoodsListManage.Instance.getBasicGood(goods_id);

            if (goodsBasic != null)
            {
                texture.mainTexture = goodsBasic.goodsIcon();
                GameObject parent = texture.transform.parent.gameObject;
                texture.parent.name = goods_id.ToString();
                GoodsInfo goodsInfo = GoodsListManage.Instance.getOneTypeGoods(goods_id);
                if (goodsInfo != null)
                {
                    // Records the inventory entry id, not the goods id.
                    materialsList.Add(goodsInfo.id);
                    if (goodsInfo.num < nCount)
                    {
                        label.color = Color.red;
                        bl = false;
                    }
                    label.text = goodsInfo.num + "/" + nCount;
                }
                else
                {
                    label.text = "0/" + nCount;
                    label.color = Color.red;
                    bl = false;
                }
                UIEventListener iconListen = parent.GetComponent<UIEventListener>();
                if (iconListen == null)
                    iconListen = parent.AddComponent<UIEventListener>();

                // Expects a UIButton on the slot's parent; its press tween is pointed at the icon.
                UIButton bttonT = parent.GetComponent<UIButton>();
                bttonT.tweenTarget = texture.gameObject;
                iconListen.onClick = OnShowGoodsInfo;
            }
            return bl;
        }

        /// <summary>
        /// 强化按钮点击
        /// </summary>
        /// <param name="go"></param>
        private void OnClickHandler(GameObject go)
        {

            // Strengthen levels of 100 or more block the request with a tip.
            if (_vo.stren_num >= 100)
            {
                AlertMessageTip("该捕捉器已达到最高等级!");
                return;
            }
            CCMD15062 ccmd = new CCMD15062();

            ccmd.gid = _vo.id;

            // Only btnStreng1 sends a request straight away. The other button opens the gift-pack
            // shop with 10 and "WeaponUpLevelLiBao", and OnBuySuccessEvent sends the request
            // later.
            if (go.name == "btnStreng1")
            {
                ccmd.type = 0;
            }
            else
            {
                ShopManager.Instance.ShowLiBaoWin(10, "WeaponUpLevelLiBao").OnBuySuccessEvent = OnBuySuccessEvent;
                return;
            }

            SendDataToServer((ushort)CommandType.STRENGTH_REQ_15062, ccmd);
            // Clears any previous result effect before the reply arrives.
            qinahuacg_cg.SetActive(false);
            qinahuacg_sb.SetActive(false);
        }

        /// <summary>
        /// Sends the type 1 request after the gift-pack purchase succeeds.
        /// </summary>
        private void OnBuySuccessEvent()
        {
            CCMD15062 ccmd = new CCMD15062();
            ccmd.gid = _vo.id;

            ccmd.type = 1;
            SendDataToServer((ushort)CommandType.STRENGTH_REQ_15062, ccmd);
            qinahuacg_cg.SetActive(false);
            qinahuacg_sb.SetActive(false);
        }

        private void OnGetMaterial(GameObject go)
        {

            HomeScene home = (HomeScene)(SceneManager.Instance.CurrentSence);
            home.OnShowBagBgWindow(2);
        }

        /// <summary>
        /// 接收强化信息
        /// </summary>
        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // 15062 carries the strengthen result. 30014 is a goods list update, which refreshes
            // owned material counts.
            switch (cmd)
            {

                case CommandType.STRENGTH_REQ_15062:
                    OnStrenBack((SCMD15062)data);
                    break;
                case CommandType.GOODS_LIST_2_30014:
                    ShowEquipInfo(_vo);
                    break;
            }
        }

        private void OnStrenBack(SCMD15062 data)
        {
            // Locks both buttons so no second request can be sent while the reply is handled;
            // ShowTipInfo unlocks them at its end.
            btnStreng1.GetComponent<UIEventListener>().onClick = null;
            btnStreng1.GetComponent<UIButton>().enabled = false;
            btnStreng2.GetComponent<UIEventListener>().onClick = null;
            btnStreng2.GetComponent<UIButton>().enabled = false;

            // A result of 0 means failure; any other value means success.
            if (data.result == 0)
            {
                isSuccess = false;
            }
            else
            {
                isSuccess = true;
            }

            ShowTipInfo();
        }

        /// <summary>
        /// Runs in this order: outcome sound, panel refresh, queued change tips, message tip,
        /// success callback, then button unlock.
        /// </summary>
        private void ShowTipInfo()
        {
            string str = string.Empty;
            AudioVO audioVO = null;
            if (!isSuccess)
            {
                str = LanguageManager.Instance.GetValueByKey("strength_failed");
                audioVO = SoundsManager.Instance.GetAudioVoById(1140);
            }
            else
            {
                str = LanguageManager.Instance.GetValueByKey("strength_succes");
                audioVO = SoundsManager.Instance.GetAudioVoById(1139);
            }
            AudioManager.Instance.PlaySound(audioVO, this.gameObject);

            // Must run before ShowChangeValue, because this refresh is what fills valueChangeDic
            // with the differences.
            ShowEquipInfo(_vo);
            ShowChangeValue();
            AlertMessageTip(str);
            if (isSuccess)
            {
                // The owner is notified with the goods record only on success.
                if (UpdateEquipInfo != null)
                {
                    UpdateEquipInfo(basic);
                }
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1139), this.gameObject);
            }
            else
            {
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1140), this.gameObject);
            }
            btnStreng1.GetComponent<UIEventListener>().onClick = OnClickHandler;
            btnStreng1.GetComponent<UIButton>().enabled = true;
            btnStreng2.GetComponent<UIEventListener>().onClick = OnClickHandler;
            btnStreng2.GetComponent<UIButton>().enabled = true;

        }

        /// <summary>
        /// 刷新信息
        /// </summary>
        /// <param name="id"></param>
        private void GoodsInfoUpdate(int id)
        {
            ShowEquipInfo(_vo);
        }

        public override void OnClose(GameObject button)
        {
            // Stops reply handling before the base close runs.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }

        /// <summary>
        /// 查看物品详细信息
        /// </summary>
        /// <param name="button"></param>
        public void OnShowGoodsInfo(GameObject button)
        {
            // The button's name was set to a goods id; a non-numeric name makes int.Parse throw
            // FormatException.
            int goodsId = int.Parse(button.name);
            EquipUtils.ShowGoodsTipsByGoodsId(goodsId);
        }

#region 选项卡切换
        public override void OnFront()
        {
            base.OnFront();
            // Refreshes when the window comes back to the front, for example after materials were
            // gained elsewhere.
            ShowEquipInfo(_vo);
        }
#endregion
        /// <summary>
        /// Replaces any existing handler rather than adding to it.
        /// </summary>
        public void AddEvent(UpdateEquipInfoEvent equipInfoEvent)
        {
            UpdateEquipInfo = equipInfoEvent;
        }
    }
}
