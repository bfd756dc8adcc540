/*
 * Names the currency or counter a window's title bar displays, from None through Love.
 */
namespace BrateLix.HUD.Windows
{
    /// <summary>
    /// 窗口标题栏显示的货币类型
    /// </summary>
    public enum TitleType
    {
        None,
        Gold,
        Cash,
        Power,
        Hounor,
        ArenaScore,
        FriendNum,
        Love
    }
}
