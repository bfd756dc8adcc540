/*
 * Lists the backpack's materials, shows what the selected one combines into and at what cost, and
 * asks the server to combine one. Opening wires the server listener and the compose button and
 * builds the list. Each 15307 reply rebuilds the list and keeps the previous selection by basic
 * id. Closing removes the listener.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Material;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 材料合成：拥有的材料与它合成的材料（materialcompose.txt），合成一个（15307）
    /// </summary>
    public class MaterialWindow : BaseWindow
    {
        public UITable materialList;
        public UILabel labName;
        public UILabel labCompose;
        public GameObject btnCompose;

        /// <summary>
        /// Selected material. ShowList reads it to restore the selection after a rebuild, and
        /// OnCompose reads it for the item id it sends.
        /// </summary>
        private EquipVO curMaterial;

        public override void OnStart()
        {
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            UIEventListener.Get(btnCompose).onClick = OnCompose;
            ShowList();
            base.OnStart();
        }

        private void ShowList()
        {
            Clear(materialList);
            EquipVO sel = null;
            foreach (GoodsInfo info in GoodsListManage.Instance.BackPackGoodsList.Values)
            {
                EquipVO vo = WeaponWindow.MakeEquip(info);
                if (!vo.isMaterial())
                {
                    continue;
                }
                WeaponWindow.AddGoodsItem(materialList, vo, OnSelectMaterial);
                // The first material is the default; a later one with the previous selection's
                // basic id replaces it, so the last match wins.
                if (sel == null || curMaterial != null && curMaterial.basicId == vo.basicId)
                {
                    sel = vo;
                }
            }
            materialList.repositionNow = true;
            // Runs with null when there are no materials, which clears the labels and hides the
            // button.
            OnSelectMaterial(sel);
        }

        private void OnSelectMaterial(EquipVO vo)
        {
            curMaterial = vo;
            MaterialComposeVO compose = vo != null ? EquipManager.Instance.GetMaterialComposeVO(vo.basicId) : null;
            GoodsBasic target = compose != null ? GoodsListManage.Instance.getBasicGood(compose.compose_goods) : null;
            // The button only shows when both a compose rule and its target item exist, so
            // OnCompose cannot run without a selection.
            btnCompose.SetActive(target != null);
            labName.text = vo != null ? vo.basic.goods_name + " x" + vo.num : string.Empty;
            // Fills the COMPOSE_INFO template: # becomes the count needed, $ the gold cost and @
            // the target's name.
            labCompose.text = target == null ? string.Empty : LanguageManager.Instance.GetValueByKey("COMPOSE_INFO")
                .Replace("#", compose.num.ToString()).Replace("$", compose.gold.ToString()).Replace("@", target.goods_name);
        }

        private void OnCompose(GameObject go)
        {
            CCMD15307 cmd = new CCMD15307();
            cmd.id = curMaterial.id;
            cmd.num = 1;
            // The list is not refreshed here; the 15307 reply handler does it.
            SendDataToServer(15307, cmd);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd == 15307)
            {
                ShowList();
            }
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
