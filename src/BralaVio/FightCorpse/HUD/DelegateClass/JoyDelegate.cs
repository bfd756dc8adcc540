namespace BralaVio.FightCorpse.HUD.DelegateClass
{
	public class JoyDelegate
	{
		/// <summary>
		/// 子弹数变化回调方法.
		/// </summary>
		private DelegateCRD crd;

		private static readonly JoyDelegate _instance = new JoyDelegate();
		/// <summary>
		/// Gets the instance.
		/// </summary>
		public static JoyDelegate Instance{
			get{
				return _instance;
			}
		}
		/// <summary>
		/// Adds the bullet count callback.
		/// </summary>
		public void AddCRDDelegate(DelegateCRD fun){
			crd += fun;
		}
		/// <summary>
		/// Removes the bullet count callback.
		/// </summary>
		public void RemoveCRDDelegate(DelegateCRD fun){
			crd -= fun;
		}
		/// <summary>
		/// 通知弹夹当前子弹数与容量.
		/// </summary>
		public void RunCRDDelegate(int curBullet, int totalBullet){
			if (crd != null) {
				crd (curBullet, totalBullet);
			}
		}
		/// <summary>
		/// 子弹数变化回调方法.
		/// </summary>
		public delegate void DelegateCRD(int curBullet, int totalBullet);
	}
}
