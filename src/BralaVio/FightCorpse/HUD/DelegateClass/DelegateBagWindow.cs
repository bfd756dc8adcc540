using System;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.DelegateClass
{
	/// <summary>
	/// Singleton hub that connects bag-window senders and listeners. Each Add and Remove uses +=
	/// and -= on a multicast delegate. Adding the same handler twice makes it run twice, and one
	/// Remove takes off only one copy. Removing a handler that was never added changes nothing.
	/// </summary>
	public class DelegateBagWindow
	{
		/// <summary>
		/// 转换类型.
		/// </summary>
		private VoidChangeType changeType;
		/// <summary>
		/// 背包内选择武器.
		/// </summary>
		private VoidSelWeaponInBag selInBag;
		/// <summary>
		/// 身上选择武器.
		/// </summary>
		private VoidSelWeaponOnBody selectOnBody;
		/// <summary>
		/// The delegate1.
		/// </summary>
		private Delegate1 delegate1;
		/// <summary>
		/// The hide win.
		/// </summary>
		private DelegateHideBagWindow hideWin;
		/// <summary>
		/// The show win.
		/// </summary>
		private DelegateShowBagWindow showWin;
		/// <summary>
		/// The click item.
		/// </summary>
		private DelegateClickItem clickItem;

		/// <summary>
		/// Initializes a new instance of the <see cref="BralaVio.FightCorpse.HUD.DelegateClass.DelegateBagWindow"/> class.
		/// </summary>
		public DelegateBagWindow ()
		{
		}

		private static readonly DelegateBagWindow instance = new DelegateBagWindow();
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static DelegateBagWindow Instance {
			get {
				return instance;
			}
		}
		/// <summary>
		/// 添加转换类型.
		/// </summary>
		/// <param name="func">Func.</param>
		public void AddToChangeType(VoidChangeType func){
			changeType  += func;
		}
		/// <summary>
		/// 移除转换类型.
		/// </summary>
		/// <param name="func">Func.</param>
		public void RemoveToChangeType(VoidChangeType func){
			changeType -= func;
		}
		/// <summary>
		/// 执行转换类型.
		/// </summary>
		public void RunChangeType ()
		{
			// The field is null while no handler is subscribed, so every Run method checks before
			// invoking. Handlers run in subscription order. An exception in one skips the rest.
			if (changeType != null) {
				changeType ();
			}
		}
		/// <summary>
		/// 添加背包内选择武器.
		/// </summary>
		public void AddToSelInBag(VoidSelWeaponInBag fun){
			selInBag  += fun;
		}
		/// <summary>
		/// Removes the in sel in bag.
		/// </summary>
		public void RemoveInSelInBag(VoidSelWeaponInBag fun){
			selInBag -= fun;
		}
		/// <summary>
		/// Runs the sel in bag.
		/// </summary>
		public void RunSelInBag(EquipVO item){
			if(selInBag != null){
				selInBag(item);
			}
		}
		/// <summary>
		/// 添加身上选择武器.
		/// </summary>
		public void AddToSelOnBody(VoidSelWeaponOnBody fun){
			selectOnBody  += fun;
		}
		/// <summary>
		/// 移除身上选择武器.
		/// </summary>
		public void RemoveToSelOnBody(VoidSelWeaponOnBody fun){
			selectOnBody -= fun;
		}
		/// <summary>
		/// 执行身上选择武器.
		/// </summary>
		public void RunSelOnBody(BralaVio.FightCorpse.VO.Equip.EquipVO item)
		{
			if (selectOnBody != null) {
				selectOnBody (item);
			}
		}
		/// <summary>
		/// 运行选择在身上.
		/// </summary>
		public void RunSelOnBody(int id){
			// The looked-up equip is passed on as is, so handlers get whatever GetEquipById
			// returns for that id.
			BralaVio.FightCorpse.VO.Equip.EquipVO vo = EquipManager.Instance.GetEquipById(id);
			RunSelOnBody (vo);
		}
		/// <summary>
		/// 添加武器组合.
		/// </summary>
		public void AddToWREquip(Delegate1 fun){
			delegate1  += fun;
		}
		/// <summary>
		/// Removes to wr equip.
		/// </summary>
		public void RemoveToWREquip(Delegate1 fun){
			delegate1 -= fun;
		}
		/// <summary>
		/// Runs the wr equip.
		/// </summary>
		public void RunWREquip(int id){
			// Handlers receive the raw id; nothing here resolves it to an equip.
			if (delegate1 != null) {
				delegate1 (id);
			}
		}
		/// <summary>
		/// 添加隐藏背包.
		/// </summary>
		public void AddHideWin(DelegateHideBagWindow fun){
			hideWin += fun;
		}
		/// <summary>
		/// Removes the hide win.
		/// </summary>
		public void RemoveHideWin(DelegateHideBagWindow fun){
			hideWin -= fun;
		}
		/// <summary>
		/// Runs the hide win.
		/// </summary>
		public void RunHideWin(){
			if (hideWin != null) {
				hideWin ();
			}
		}
		/// <summary>
		/// Adds the show win.
		/// </summary>
		public void AddShowWin(DelegateShowBagWindow fun){
			showWin += fun;
		}
		/// <summary>
		/// Removes the show win.
		/// </summary>
		public void RemoveShowWin(DelegateShowBagWindow fun){
			showWin -= fun;
		}
		/// <summary>
		/// Runs the show win.
		/// </summary>
		public void RunShowWin(){
			if (showWin != null) {
				showWin ();
			}
		}
		/// <summary>
		/// Adds the click item.
		/// </summary>
		/// <param name="fun">Fun.</param>
		public void AddClickItem(DelegateClickItem fun){
			clickItem += fun;
		}
		/// <summary>
		/// Removes the click item.
		/// </summary>
		/// <param name="fun">Fun.</param>
		public void RemoveClickItem(DelegateClickItem fun){
			clickItem -= fun;
		}
		/// <summary>
		/// Runs the click item.
		/// </summary>
		public void RunClickItem(EquipVO vo){
			if (clickItem != null) {
				clickItem (vo);
			}
		}

		/// <summary>
		/// 转换类型.
		/// </summary>
		public delegate void VoidChangeType();
		/// <summary>
		/// 背包内选择武器.
		/// </summary>
		public delegate void VoidSelWeaponInBag(BralaVio.FightCorpse.VO.Equip.EquipVO item);
		/// <summary>
		/// 身上选择武器.
		/// </summary>
		public delegate void VoidSelWeaponOnBody(BralaVio.FightCorpse.VO.Equip.EquipVO item);
		/// <summary>
		/// 隐藏背包.
		/// </summary>
		public delegate void DelegateHideBagWindow();
		/// <summary>
		/// Delegates the state of the show bag window.
		/// </summary>
		public delegate void DelegateShowBagWindow();
		/// <summary>
		/// Delegate1 武器装备列表.
		/// </summary>
		public delegate void Delegate1(int id);
		/// <summary>
		/// Delegates the click item.
		/// </summary>
		public delegate void DelegateClickItem(EquipVO vo);
	}
}
