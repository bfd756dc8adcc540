/*
 * Fills an item tip from an EquipVO: the name with its strengthen level, the icon, the stars, the
 * nonzero stats and the intro text. ShowTipMsg drives it and calls AddProperty once per stat to
 * build the stat text.
 */
using System.Text;
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 装备信息提示：名称、强化、星级、属性和介绍
    /// </summary>
    public class WeaponTip : BaseWindow
    {
        public const int TYPE_ONBODY = 1;    //身上装备
        public const int TYPE_IN_SHOP = 2;   //商店、奖励中的物品
        public const int TYPE_FOR_STREN = 3; //强化选择

        public UILabel labName;
        public UITexture icon;
        public UILabel labProperty;
        public UILabel labIntro;

        //只查看，不显示操作按钮
        [HideInInspector]
        public bool viewOnly;

        public WeaponTip()
        {
            isModle = true;
        }

        public virtual void ShowTipMsg(EquipVO item, int type)
        {
            // A strengthen level above zero is appended in orange markup, e.g. level 3 adds +3;
            // level 0 shows the bare name.
            labName.text = item.stren_num > 0 ? item.basic.goods_name + " [ff6600]+" + item.stren_num + "[-]" : item.basic.goods_name;
            icon.mainTexture = item.basic.goodsIcon();
            EquipUtils.ShowStar(transform, item);

            StringBuilder sb = new StringBuilder();
            AddProperty(sb, "LABEL21", item.attack, string.Empty);
            AddProperty(sb, "LABEL24", item.hit, string.Empty);
            AddProperty(sb, "LABEL26", item.crit, string.Empty);
            AddProperty(sb, "SHE_CHENG", item.att_distan, string.Empty);
            // Fire rate is the only stat with a unit, taken from the SHE_SHU_DANWEI text.
            AddProperty(sb, "SHE_SHU", item.weapon_speed, LanguageManager.Instance.GetValueByKey("SHE_SHU_DANWEI"));
            AddProperty(sb, "LABEL30", item.bullet_num, string.Empty);
            labProperty.text = sb.ToString();
            labIntro.text = item.basic.intro;
        }

        private void AddProperty(StringBuilder sb, string key, int value, string unit)
        {
            // Stats of zero or less are left out entirely, so an item with no stats leaves the
            // label empty.
            if (value > 0)
            {
                // Each stat becomes one line: the localized name, a colon, then the value and unit
                // in green markup, e.g. attack 120 gives the LABEL21 text followed by :120.
                sb.Append(LanguageManager.Instance.GetValueByKey(key)).Append(":[66ff00]").Append(value).Append(unit).Append("[-]\n");
            }
        }
    }
}
