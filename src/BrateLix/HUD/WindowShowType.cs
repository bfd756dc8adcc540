namespace BrateLix.HUD
{
    /// <summary>
    /// 窗口显示方式
    /// </summary>
    public enum WindowShowType
    {
        SHOW
    }
}
