using System;

namespace BralaVio.FightCorpse.HUD.DelegateClass
{
	/// <summary>
	/// Singleton hub for dungeon events. The multicast rules match the other delegate classes: a
	/// handler added twice runs twice, and a null field means no call.
	/// </summary>
	public class DelegateFuben
	{
		/// <summary>
		/// 关闭副本.
		/// </summary>
		private CloseFuben closeFuben;

		/// <summary>
		/// boss出现.
		/// </summary>
		private DeleBossAppear bossAppear;
		/// <summary>
		/// 副本入口人数
		/// </summary>
		private BigRecruitDelegate bigRecruit;

		public DelegateFuben ()
		{
		}
		private static readonly DelegateFuben instance = new DelegateFuben();
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static DelegateFuben Instance {
			get {
				return instance;
			}
		}
		/// <summary>
		/// 添加关闭副本.
		/// </summary>
		public void AddToClose(CloseFuben func){
			closeFuben  += func;
		}
		/// <summary>
		/// 移除关闭副本.
		/// </summary>
		public void RemoveClose(CloseFuben func){
			closeFuben -= func;
		}
		/// <summary>
		/// 执行关闭副本.
		/// </summary>
		public void RunClose ()
		{
			if (closeFuben != null) {
				closeFuben ();
			}
		}
		/// <summary>
		/// 添加boss出现.
		/// </summary>
		public void AddToAppear(DeleBossAppear func){
			bossAppear  += func;
		}
		/// <summary>
		/// Removes the appear.
		/// </summary>
		public void RemoveAppear(DeleBossAppear func){
			bossAppear -= func;
		}
		/// <summary>
		/// Runs the appear.
		/// </summary>
		/// <param name="b">If set to <c>true</c> b.</param>
		public void RunAppear(bool b){
			// The flag is passed straight through to every subscriber.
			if (bossAppear != null) {
				bossAppear (b);
			}
		}

		/// <summary>
		/// Adds the recruit.
		/// </summary>
		/// <param name="func">Func.</param>
		public void AddRecruit(BigRecruitDelegate func)
		{
			bigRecruit += func;
		}

		/// <summary>
		/// Removes the recruit.
		/// </summary>
		/// <param name="func">Func.</param>
		public void RemoveRecruit(BigRecruitDelegate func)
		{
			bigRecruit -= func;
		}

		/// <summary>
		/// 清除副本入口人数.
		/// </summary>
		public void CleanRecruit()
		{
			// Drops every recruit handler at once, including ones added elsewhere. RunRecruit then
			// does nothing until AddRecruit is called again.
			bigRecruit = null;
		}

		/// <summary>
		/// Runs the recruit.
		/// </summary>
		/// <param name="count">Count.</param>
		public void RunRecruit(int count)
		{
			if (bigRecruit != null)
			{
				bigRecruit(count);
			}
		}

		/// <summary>
		/// 关闭副本.
		/// </summary>
		public delegate void CloseFuben();
		/// <summary>
		/// boss出现.
		/// </summary>
		public delegate void DeleBossAppear(bool b);
		/// <summary>
		/// 副本入口人数.
		/// </summary>
		public delegate void BigRecruitDelegate(int count);
	}
}
