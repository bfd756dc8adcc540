/*
 * Extends the weapon tip with a strengthen button, which calls OnSelectItemDelegateEvent when
 * pressed.
 */
using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 强化选择界面中的装备信息面板，点强化回调
    /// </summary>
    public class EquipInfoPanel : WeaponTip
    {
        public GameObject btnStrengthen;

        [HideInInspector]
        public MaterialComposeDelegateEvent OnSelectItemDelegateEvent;

        public EquipInfoPanel()
        {
            isModle = false;
        }

        public override void Initialize()
        {
            UIEventListener.Get(btnStrengthen).onClick = OnStrengthen;
        }

        public override void ShowTipMsg(EquipVO item, int type)
        {
            base.ShowTipMsg(item, type);
            // The button shows only when the panel is not view-only, the tip type is
            // TYPE_FOR_STREN and the item reports that it can be strengthened.
            btnStrengthen.SetActive(!viewOnly && type == TYPE_FOR_STREN && item.CanStren());
        }

        private void OnStrengthen(GameObject button)
        {
            // With no subscriber, the press does nothing.
            if (OnSelectItemDelegateEvent != null)
            {
                OnSelectItemDelegateEvent();
            }
        }
    }
}
