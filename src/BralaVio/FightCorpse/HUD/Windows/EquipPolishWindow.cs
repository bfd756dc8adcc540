/*
 * Polishes the gun picked in the bag list. OnSelectGun stores the gun, and ShowGun reads its
 * GoodsInfo to show the name, quality, current and new polish properties, and the cost. All three
 * buttons send command 15130 with the gun id and a type. Replies 15130 and 15306 redraw the panel,
 * and 15306 also refreshes the equipment list. Until a gun is selected, the labels are empty and
 * the buttons hidden.
 */
using System.Text;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 装备打磨：从装备列表（PolishEquipListUI）选枪，用材料或钻石打磨出新属性，再替换（15130 type 1 2 3）
    /// </summary>
    public class EquipPolishWindow : BaseWindow
    {
        public PolishEquipListUI equipList;
        public UILabel labName;
        public UILabel labQuality;
        public UILabel labPolishPro;
        public UILabel labNewPro;
        public UILabel labCost;
        public GameObject btnMaterial;
        public GameObject btnCash;
        public GameObject btnReplace;

        private EquipVO curGun;

        public override void OnStart()
        {
            DelegateBagWindow.Instance.AddToSelInBag(OnSelectGun);
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            UIEventListener.Get(btnMaterial).onClick = OnPolish;
            UIEventListener.Get(btnCash).onClick = OnPolish;
            UIEventListener.Get(btnReplace).onClick = OnPolish;
            ShowGun();
            base.OnStart();
        }

        private void OnSelectGun(EquipVO vo)
        {
            curGun = vo;
            ShowGun();
        }

        /// <summary>属性串 attack|5,hit|3 的名称与数值</summary>
        private static string ProText(string pro)
        {
            StringBuilder sb = new StringBuilder();
            // A null string is treated as empty, and entries without exactly one '|' are skipped.
            foreach (string item in (pro ?? string.Empty).Split(','))
            {
                string[] pair = item.Split('|');
                if (pair.Length == 2)
                {
                    EquipPropertyVo name = GoodsListManage.Instance.getEquipProperty(pair[0]);
                    // "attack|5,hit|3" becomes each property's CNName followed by "+5" and "+3",
                    // joined by a space; the raw key is used when no property record exists.
                    sb.Append(sb.Length > 0 ? " " : string.Empty).Append(name != null ? name.CNName : pair[0]).Append("+").Append(pair[1]);
                }
            }
            return sb.ToString();
        }

        private void ShowGun()
        {
            GoodsInfo info = curGun != null ? GoodsListManage.Instance.getGoodsInfo(curGun.id) : null;
            btnMaterial.SetActive(info != null);
            btnCash.SetActive(info != null);
            // The replace button appears only once a new polish result exists.
            btnReplace.SetActive(info != null && !string.IsNullOrEmpty(info.newPolishPro));
            if (info == null)
            {
                labName.text = labQuality.text = labPolishPro.text = labNewPro.text = labCost.text = string.Empty;
                return;
            }
            // A quality below 1 is treated as 1.
            int quality = info.quality < 1 ? 1 : info.quality;
            labName.text = info.name;
            labQuality.text = LanguageManager.Instance.GetValueByKey("POLISH_QUALITY") + quality;
            labPolishPro.text = LanguageManager.Instance.GetValueByKey("POLISH_PRO") + ProText(info.polishPro);
            labNewPro.text = LanguageManager.Instance.GetValueByKey("POLISH_NEW_PRO") + ProText(info.newPolishPro);
            // The polish row key is type and quality, so type 3 at quality 2 looks up "3_2", or
            // "3_3" after the step below, falling back to "3_2" if that row is absent.
            EquipPolishVO polish = EquipManager.Instance.GetEquipPolish(info.type + "_" + quality);
            // 本品质的打磨次数已满且等级够时，模型先升一品质再按新品质扣费（最高品质没有下一行，仍按本品质）
            if (polish != null && polish.polishCount <= info.polish_num && polish.equiplevel <= info.level)
                polish = EquipManager.Instance.GetEquipPolish(info.type + "_" + (quality + 1)) ?? polish;
            EquipPolishStarVO star = EquipManager.Instance.GetEquipPolishStar(info.type + "_" + info.star);
            GoodsBasic material = polish != null ? GoodsListManage.Instance.getBasicGood(polish.material) : null;
            // The cost multiplies the star row's value by the polish row's value and casts to int:
            // a star material_num of 2 times a polish material_num of 3 shows " x6". The text
            // stays empty if any of the three rows is missing.
            labCost.text = polish == null || star == null || material == null ? string.Empty : LanguageManager.Instance.GetValueByKey("POLISH_COST")
                .Replace("#", material.goods_name + " x" + (int)(star.material_num * polish.material_num)).Replace("$", ((int)(star.cash * polish.cash)).ToString());
        }

        private void OnPolish(GameObject go)
        {
            CCMD15130 cmd = new CCMD15130();
            // curGun is set whenever a button is visible, because ShowGun hides all three while
            // there is no gun info.
            cmd.gid = curGun.id;
            // The pressed button picks the type: 1 for material, 2 for cash, and 3 for anything
            // else, which here is replace.
            cmd.type = go == btnMaterial ? 1 : go == btnCash ? 2 : 3;
            SendDataToServer(15130, cmd);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd == 15130)
            {
                ShowGun();
            }
            else if (cmd == 15306)
            {
                // The list refreshes before the panel redraws.
                equipList.RefreshData();
                ShowGun();
            }
        }

        public override void OnClose(GameObject button)
        {
            // Removes the selection and network callbacks so the closed window stops reacting.
            DelegateBagWindow.Instance.RemoveInSelInBag(OnSelectGun);
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
