namespace BralaVio.FightCorpse.HUD.DelegateClass
{
	/// <summary>
	/// Singleton hub for the find-target callback. A handler added twice runs twice.
	/// </summary>
	public class DelegateWeapon
	{
		/// <summary>
		/// 查找目标回调方法.
		/// </summary>
		private DelegateFindTarget findtarget;

		/// <summary>
		/// Initializes a new instance of the <see cref="BralaVio.FightCorpse.HUD.DelegateClass.DelegateWeapon"/> class.
		/// </summary>
		public DelegateWeapon ()
		{
		}

		private static readonly DelegateWeapon _instance =new DelegateWeapon();
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static DelegateWeapon Instance{
			get{
				return _instance;
			}
		}
		/// <summary>
		/// Adds the find target.
		/// </summary>
		public void AddFindTarget(DelegateFindTarget fun){
			findtarget += fun;
		}
		/// <summary>
		/// Removes the find target.
		/// </summary>
		public void RemoveFindTarget(DelegateFindTarget fun){
			findtarget -= fun;
		}
		/// <summary>
		/// Runs the find target.
		/// </summary>
		public void RunFindTarget(){
			// Does nothing when no handler is subscribed.
			if (findtarget != null) {
				findtarget ();
			}
		}
		/// <summary>
		/// 查找目标回调方法.
		/// </summary>
		public delegate void DelegateFindTarget();
	}
}
