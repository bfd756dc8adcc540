namespace BrateLix.Scene.Animations
{
    /// <summary>
    /// 移动动作（Animator 的 move 参数）
    /// </summary>
    public enum MOVE_TYPE
    {
        STOP,
        RUN
    }
}
