namespace BrateLix.Scene
{
    /// <summary>
    /// 游戏状态
    /// </summary>
    public enum GameState
    {
        NONE,
        ENTER_SENCE
    }
}
