namespace BrateLix.Net
{
    /// <summary>
    /// 游戏模式：单机(本地模型应答)或网络
    /// </summary>
    public enum GAME_MODEL
    {
        LOCAL,
        NETWORK
    }

    /// <summary>
    /// 网络连接状态
    /// </summary>
    public enum NETWOKR_CONNECT_STATE
    {
        CONNECT_HTTP_FAILED
    }
}
