/*
 * Lets the player fit parts into a gun's holes and take them out again. ShowList rebuilds the gun
 * and part lists and picks the current gun. ShowGun then draws that gun, its stat totals and the
 * state of each hole, which HoleGoods and HoleOpen work out from the goods data and the hole
 * config. Clicking a part or a filled hole sends command 15301, and each reply rebuilds everything
 * with the same gun still selected. MaterialWindow also uses MakeEquip and AddGoodsItem.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Net.Command.ClientCMD;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 武器改装：玩家的枪（WeaponItemUI）与背包中的配件（类型 4，子类型 0~5），选中的枪与它的镶孔（equiphole.txt 开孔星级）；
    /// 点配件镶进第一个空孔，点孔里的配件卸下（15301）
    /// </summary>
    public class WeaponWindow : BaseWindow
    {
        public UITable gunList;
        public UITable partList;
        public GameObject weapon;
        public UILabel labName;
        public UILabel labProperty;
        public GameObject[] holeArr;

        private WeaponShow weaponShow;
        /// <summary>
        /// The gun being shown. It is null only when the player has no guns, which ShowGun and the
        /// click handlers check.
        /// </summary>
        private EquipVO curGun;

        public override void OnStart()
        {
            // Guns picked in the bag-style list arrive through this delegate, which OnClose
            // removes again.
            DelegateBagWindow.Instance.AddClickItem(OnSelectGun);
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            // weapon gets its WeaponShow here, so ShowGun must not run before OnStart.
            weaponShow = weapon.AddComponent<WeaponShow>();
            foreach (GameObject hole in holeArr)
            {
                UIEventListener.Get(hole).onClick = OnClickHole;
            }
            ShowList(0);
            base.OnStart();
        }

        /// <summary>列表中加一项，以物品配置 id 命名</summary>
        private static GameObject AddItem(UITable table, string prefab, EquipVO vo)
        {
            GameObject go = ResourcesManager.Instance.InstantiateHUDObject(prefab);
            // Rows are named by config id, not by the item's unique id.
            go.name = vo.basicId.ToString();
            go.transform.parent = table.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            return go;
        }

        /// <summary>物品（WeaponItem）一项，显示数量，点击回调</summary>
        internal static WeaponItem AddGoodsItem(UITable table, EquipVO vo, ItemDelegateEvent onClick)
        {
            WeaponItem item = AddItem(table, "WeaponItem", vo).GetComponent<WeaponItem>();
            item.showNum = true;
            item.SetData(vo);
            item.ClickItemDelegateEvent = onClick;
            return item;
        }

        internal static EquipVO MakeEquip(GoodsInfo info)
        {
            EquipVO vo = new EquipVO();
            vo.id = info.id;
            vo.basicId = info.goods_id;
            // Only the two ids are copied; initProperties is left to fill in the rest of the view
            // object.
            vo.initProperties();
            return vo;
        }

        /// <summary>枪（穿戴的在前）与配件列表，选中 id 为 selId 的枪（0 为第一把）</summary>
        private void ShowList(int selId)
        {
            Clear(gunList);
            Clear(partList);
            List<GoodsInfo> guns = new List<GoodsInfo>();
            foreach (GoodsInfo info in GoodsListManage.Instance.GoodsList.Values)
            {
                // Type 1 items are guns and are collected for sorting; matching parts are added
                // straight away in dictionary order.
                if (info.type == 1)
                {
                    guns.Add(info);
                }
                else if (info.type == EquipManager.MATERIAL_TYPE && info.subtype <= SubType.GuardTimber && info.location == GoodsListManage.IN_BACKPACK)
                {
                    AddGoodsItem(partList, MakeEquip(info), OnClickPart);
                }
            }
            // Guns are ordered by location value and then by id, so the order is stable between
            // rebuilds.
            guns.Sort((a, b) => a.location != b.location ? a.location.CompareTo(b.location) : a.id.CompareTo(b.id));
            curGun = null;
            foreach (GoodsInfo info in guns)
            {
                EquipVO vo = MakeEquip(info);
                AddItem(gunList, "WeaponListItem", vo).GetComponent<WeaponItemUI>().reFlush(vo);
                // The first gun is the default, and a gun whose id equals selId replaces it; selId
                // 0, or an id no longer present, keeps the first gun.
                if (curGun == null || info.id == selId)
                {
                    curGun = vo;
                }
            }
            gunList.repositionNow = true;
            partList.repositionNow = true;
            ShowGun();
        }

        private void OnSelectGun(EquipVO vo)
        {
            // Looks the gun up again by id so the latest holes and stats are used, not the clicked
            // row's copy.
            curGun = MakeEquip(GoodsListManage.Instance.getGoodsInfo(vo.id));
            ShowGun();
        }

        /// <summary>孔 i 镶嵌的物品 id（0 为空）</summary>
        private int HoleGoods(int i)
        {
            // Holes are read from the stored goods info on every call, so they reflect the last
            // server update.
            GoodsInfo info = GoodsListManage.Instance.getGoodsInfo(curGun.id);
            // The holes string holds one goods id per hole, separated by |; e.g. 305||88 means
            // hole 0 holds 305, hole 1 is empty and hole 2 holds 88.
            string[] ids = info == null || string.IsNullOrEmpty(info.holes) ? new string[0] : info.holes.Split('|');
            int gid;
            // An index past the end, or an entry that does not parse as a number, counts as empty
            // and gives 0.
            return i < ids.Length && int.TryParse(ids[i], out gid) ? gid : 0;
        }

        private bool HoleOpen(int i)
        {
            // Hole config ids start at 1, so hole index i uses config i + 1.
            EquipHoleVO hole = EquipManager.Instance.GetEquipHoleVO(i + 1);
            // A hole with no config stays locked; otherwise it opens once the gun's star reaches
            // the configured star, e.g. a 3-star gun opens holes that need 3 or less.
            return hole != null && curGun.star >= hole.star;
        }

        /// <summary>选中的枪：名称、加上孔中配件的属性、各孔</summary>
        private void ShowGun()
        {
            if (curGun == null)
            {
                return;
            }
            weaponShow.ShowWeapon(curGun);
            labName.text = curGun.basic.goods_name;
            int attack = curGun.attack, hit = curGun.hit, crit = curGun.crit, distan = curGun.att_distan, bullet = curGun.bullet_num;
            // The totals are the gun's own stats plus those of every part in curGun.holes, e.g.
            // attack 100 with parts of 20 and 15 shows 135.
            foreach (GoodsInfo part in curGun.holes)
            {
                attack += part.attack;
                hit += part.hit;
                crit += part.crit;
                distan += part.att_distan;
                bullet += part.bullet_num;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(LanguageManager.Instance.GetValueByKey("LABEL21")).Append(":").Append(attack);
            sb.Append(" ").Append(LanguageManager.Instance.GetValueByKey("LABEL24")).Append(":").Append(hit);
            sb.Append(" ").Append(LanguageManager.Instance.GetValueByKey("LABEL26")).Append(":").Append(crit);
            sb.Append(" ").Append(LanguageManager.Instance.GetValueByKey("SHE_CHENG")).Append(":").Append(distan);
            sb.Append(" ").Append(LanguageManager.Instance.GetValueByKey("LABEL30")).Append(":").Append(bullet);
            labProperty.text = sb.ToString();

            for (int i = 0; i < holeArr.Length; i++)
            {
                UILabel lab = holeArr[i].transform.FindChild("labName").GetComponent<UILabel>();
                GoodsInfo part = GoodsListManage.Instance.getGoodsInfo(HoleGoods(i));
                // The lock is checked first, so a locked hole shows its required star even if the
                // data lists a part there; a missing config shows - instead.
                if (!HoleOpen(i))
                {
                    EquipHoleVO hole = EquipManager.Instance.GetEquipHoleVO(i + 1);
                    lab.text = LanguageManager.Instance.GetValueByKey("HOLE_LOCKED").Replace("#", hole != null ? hole.star.ToString() : "-");
                }
                else if (part != null)
                {
                    // Unload text: # is the part's name and $ the unload cost for the part's star.
                    lab.text = LanguageManager.Instance.GetValueByKey("HOLE_UNLOAD").Replace("#", part.name).Replace("$", EquipManager.Instance.GetWeaponUnloadCost(part.star).ToString());
                }
                else
                {
                    lab.text = LanguageManager.Instance.GetValueByKey("HOLE_EMPTY");
                }
            }
        }

        /// <summary>配件镶进第一个开着的空孔</summary>
        private void OnClickPart(EquipVO part)
        {
            if (curGun == null)
            {
                return;
            }
            // Holes are tried in order, so the part goes into the lowest-index hole that is both
            // open and empty.
            for (int i = 0; i < holeArr.Length; i++)
            {
                if (HoleOpen(i) && HoleGoods(i) == 0)
                {
                    CCMD15301 cmd = new CCMD15301();
                    // Type 1 fits the part; OnClickHole sends type 2 to take one out.
                    cmd.type = 1;
                    cmd.gid = curGun.id;
                    cmd.pid = part.id;
                    cmd.hole_num = i;
                    SendDataToServer(15301, cmd);
                    return;
                }
            }
            // Shown when every hole is locked or filled; nothing is sent.
            AlertMessageTip(LanguageManager.Instance.GetValueByKey("NO_EMPTY_HOLE"));
        }

        /// <summary>卸下孔里的配件</summary>
        private void OnClickHole(GameObject go)
        {
            // The clicked object's index in holeArr is the hole number sent to the server.
            int i = System.Array.IndexOf(holeArr, go);
            // A click on an empty hole, or with no gun selected, sends nothing.
            int pid = curGun != null ? HoleGoods(i) : 0;
            if (pid != 0)
            {
                CCMD15301 cmd = new CCMD15301();
                cmd.type = 2;
                cmd.gid = curGun.id;
                cmd.pid = pid;
                cmd.hole_num = i;
                SendDataToServer(15301, cmd);
            }
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd == 15301)
            {
                // The rebuild keeps the same gun selected by its unique id; with no gun it falls
                // back to the first.
                ShowList(curGun != null ? curGun.id : 0);
            }
        }

        public override void OnClose(GameObject button)
        {
            DelegateBagWindow.Instance.RemoveClickItem(OnSelectGun);
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
