namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 界面用到的层
    /// </summary>
    public class LayerType
    {
        /// <summary>
        /// These are layer indices, not masks; use 1 &lt;&lt; value where a mask is needed.
        /// </summary>
        public const int LayerGUI = 8;        //界面中显示的模型
        public const int LayerUIEffect = 16;  //界面特效
    }
}
