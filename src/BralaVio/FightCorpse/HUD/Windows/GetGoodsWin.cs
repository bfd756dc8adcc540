/*
 * Shows a reward popup with one icon per goods id and count, centered as a row. While the popup is
 * open, AI controllers are paused, and a click anywhere on the full-screen background closes it.
 * On close, the popup runs DOverDelegate and resumes AI. When SetData was given isSubmit true, it
 * also opens the fight-over panel.
 */
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Manager;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.HUD.DelegateClass;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 获得物品菩提
    /// </summary>
    public class GetGoodsWin : BrateLix.HUD.Windows.BaseWindow
    {
        public UILabel labTitle;
        public UILabel labMessage;
        public Transform goodsList;
        /// <summary>
        /// Set by SetData and read only in OnClose.
        /// </summary>
        private bool _isSubmit;

        #region 覆盖父类的初始化函数
        /// <summary>
        /// 覆盖父类的初始化函数
        /// </summary>	
        public override void Initialize()
        {
            // These labels are localized before base initialization, and the title and message
            // after it.
            transform.FindChild("Anchor/labMessage").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_92");
            transform.FindChild("Anchor/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_93");

            base.Initialize();
            labTitle.text = LanguageManager.Instance.GetValueByKey("HUO_DE_JIANGLI");
            labMessage.text = LanguageManager.Instance.GetValueByKey("PRESS_CONTIUNCE");
        }
        #endregion

        #region 覆盖父类OnStart
        public override void OnStart()
        {
            // AI is paused here and resumed in OnClose.
            BaseAIController.isStop = true;
            base.OnStart();

            Transform clickbg = transform.FindChild("clickbg");
            // The collider is sized to the screen resolution so that a click anywhere triggers
            // OnClose.
            clickbg.GetComponent<BoxCollider>().size = new Vector3(Screen.currentResolution.width, Screen.currentResolution.height);
            clickbg.gameObject.AddComponent<UIEventListener>().onClick = this.OnClose;
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1139), gameObject);
        }
        #endregion

        public void SetData(Dictionary<int, int> dic)
        {
            // Plain reward display: closing does not open the fight-over panel.
            SetData(dic, false);
        }

        public void SetData(Dictionary<int, int> dic, bool isSubmit)
        {
            _isSubmit = isSubmit;
            // A null dictionary still records the isSubmit flag, but no icons are added and the
            // row is not re-centered.
            if (dic == null)
            {
                return;
            }
            WeaponItem cls = null;
            int length = 0;
            bool isTrue = false;
            // Each key is a goods type id and its value a count; icon n sits at x = n*91.
            foreach (int item in dic.Keys)
            {
                isTrue = false;
                cls = this.InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
                cls.transform.parent = goodsList.transform;
                // The new icon and its children take the list's layer so they render with the rest
                // of the popup.
                NGUITools.SetLayer(cls.gameObject, goodsList.gameObject.layer);
                NGUITools.SetChildLayer(cls.transform, goodsList.gameObject.layer);
                cls.transform.localPosition = new Vector3(length * 91, 0, 0);
                cls.transform.localScale = Vector3.one;
                cls.showNum = true;
                // An icon is resolved from basic goods data to the player's held stack and then to
                // an EquipVO. Equipment shows no count; other goods show "X" plus the count.
                GoodsBasic basicUI = GoodsListManage.Instance.getBasicGood(item);
                if (basicUI != null)
                {
                    GoodsInfo _info = GoodsListManage.Instance.getOneTypeGoods(item);
                    if (_info != null)
                    {
                        EquipVO _vo = EquipManager.Instance.GetEquipByGoodsInfo(_info);
                        if (_vo != null)
                        {
                            if (_vo.isEquip())
                            {
                                cls.SetData(_vo, dic[item]);
                                cls.labCount.text = string.Empty;
                            }
                            else
                            {
                                cls.SetData(_vo, dic[item]);
                                cls.labCount.text = "X" + dic[item];
                            }
                            isTrue = true; ;
                        }
                    }
                    // The tips click is attached whenever basic goods data exists, even if the
                    // fallback below draws the icon.
                    cls.ClickItemDelegateEvent = OnShowGoodsInfo;
                }
                // Fallback drawing: for example, id 2 with count 500 loads "icon_2" and shows "
                // x500".
                if (!isTrue)
                {
                    cls.SetData(null);
                    cls.icon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon("icon_" + item);
                    cls.labCount.text = " x" + dic[item];
                }
                length++;
            }

            Vector3 localp = goodsList.localPosition;
            // Shifts the row by (1 - count)*48: 1 icon gives 0, and 3 icons give -96.
            localp.x = ((1 - length) * 48);
            goodsList.localPosition = localp;
        }

        public void OnShowGoodsInfo(EquipVO item)
        {
            EquipUtils.ShowGoodsTips(item);
        }

        public override void OnClose(GameObject button)
        {
            // Order on close: delegate, base close, AI resumed, then the fight-over panel if the
            // popup was opened with isSubmit true.
            DOverDelegate.Instance.Run();
            base.OnClose(button);
            BaseAIController.isStop = false;

            if (_isSubmit)
            {
                FuBenEndTimerWin.Instance.ShowFightOverPanel();
            }
        }



    }
}
