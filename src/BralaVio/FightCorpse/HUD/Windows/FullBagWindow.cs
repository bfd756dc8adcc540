/*
 * Lists every equipment entry from EquipManager as WeaponItem objects in a scrolling table, built
 * once when the window awakes. Show and Hide do not toggle the object; they shift the cached
 * transform by a large fixed offset so the window moves on-screen or off-screen.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Data;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene.Player;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FullBagWindow : BaseWindow
    {
        private GameObject obj;
        private WeaponItemUI weaponCls;
        private Transform parent;
        private UIScrollView view;
        private UITable table;
        private List<EquipVO> list;


        /// <summary>
        /// Hide adds this offset and Show subtracts it, so calls must alternate; two Show calls in
        /// a row leave the window at -20000, -20000 from its rest position.
        /// </summary>
        private Vector3 vet3 = new Vector3(10000, 10000, 0);

        public override void OnAwake()
        {
            base.OnAwake();

            // transForm is cached before Init, and Show and Hide rely on it.
            transForm = transform;
            Init();
        }

        #region 描述..重写的构造函数
        public FullBagWindow()
        {
        }
        #endregion

        public void Show()
        {
            transForm.localPosition -= vet3;
        }

        public void Hide()
        {
            transForm.localPosition += vet3;
        }

        private void Init()
        {
            parent = transform.FindChild("box/Grid");
            view = transform.FindChild("box").GetComponent<UIScrollView>();
            table = parent.GetComponent<UITable>();
            list = EquipManager.Instance.GetEquipList();

            // Each entry instantiates a WeaponItem prefab, gets a WeaponItemUI filled from the VO,
            // is parented under the table grid, and drags the scroll view.
            foreach (EquipVO item in list)
            {
                obj = ResourcesManager.Instance.InstantiateHUDObject("WeaponItem");
                weaponCls = obj.AddComponent<WeaponItemUI>();
                weaponCls.reFlush(item);
                obj.transform.parent = parent;
                obj.AddComponent<UIDragScrollView>().scrollView = view;
            }

            //进行更新获取，避免位置偏移
            table.repositionNow = true;
            // The table lays out the new children on a later update, and the scroll view is reset
            // to its start position.
            view.ResetPosition();
        }
    }
}
