using System;
using BralaVio.FightCorpse.VO.Sociaty;

namespace BralaVio.FightCorpse.HUD.DelegateClass
{
	/// <summary>
	/// Singleton hub for guild events. A handler added twice runs twice, and Run does nothing when
	/// no handler is subscribed.
	/// </summary>
	public class DelegateSociaty
	{
		/// <summary>
		/// The upgrade builder.
		/// </summary>
		private UpgradeBuild upgradeBuilder;
		/// <summary>
		/// The selectmm.
		/// </summary>
		private SelectMember selectmm;

		/// <summary>
		/// Initializes a new instance of the <see cref="BralaVio.FightCorpse.HUD.DelegateClass.DelegateSociaty"/> class.
		/// </summary>
		public DelegateSociaty ()
		{
		}

		private static readonly DelegateSociaty _instance =new DelegateSociaty();
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static DelegateSociaty Instance{
			get{
				return _instance;
			}
		}
		/// <summary>
		/// Adds the up build.
		/// </summary>
		public void AddUpBuild(UpgradeBuild fun){
			upgradeBuilder += fun;
		}
		/// <summary>
		/// Removes up build.
		/// </summary>
		public void RemoveUpBuild(UpgradeBuild fun){
			upgradeBuilder -= fun;
		}
		/// <summary>
		/// Runs up build.
		/// </summary>
		public void RunUpBuild(SociatySuperviseVO vo){
			// The same vo instance reaches every subscriber in subscription order.
			if (upgradeBuilder != null) {
				upgradeBuilder(vo);
			}
		}

		/// <summary>
		/// Adds the select mm.
		/// </summary>
		public void AddSelectMM(SelectMember fun){
			selectmm += fun;
		}
		/// <summary>
		/// Removes the select mm.
		/// </summary>
		public void RemoveSelectMM(SelectMember fun){
			selectmm -= fun;
		}
		/// <summary>
		/// Runs the select mm.
		/// </summary>
		public void RunSelectMM(MemberVO vo){
			// The same vo instance reaches every subscriber in subscription order.
			if (selectmm != null) {
				selectmm (vo);
			}
		}

		/// <summary>
		/// Delegate.
		/// </summary>
		public delegate void UpgradeBuild(SociatySuperviseVO vo);
		/// <summary>
		/// Selects the member.
		/// </summary>
		/// <param name="vo">Vo.</param>
		public delegate void SelectMember(MemberVO vo);
	}
}
