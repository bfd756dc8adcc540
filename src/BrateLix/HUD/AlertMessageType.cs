namespace BrateLix.HUD
{
    /// <summary>
    /// 提示框类型
    /// </summary>
    public enum AlertMessageType
    {
        OK,
        OKAndCancel
    }
}
