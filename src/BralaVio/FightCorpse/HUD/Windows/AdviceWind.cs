namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// Has no behaviour beyond BaseWindow.
	/// </summary>
	public class AdviceWind : BrateLix.HUD.Windows.BaseWindow
	{
		/// <summary>
		/// Class construct.
		/// </summary>
		public AdviceWind ()
		{}
	}
}
