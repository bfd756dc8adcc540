/*
 * Names the ways a window can appear: no animation, a slide from one of four directions, a fade,
 * or a scale.
 */
namespace BrateLix.HUD.Windows
{
    /// <summary>
    /// 窗口显示动画
    /// </summary>
    public enum ShowAnimationType
    {
        NONE,
        LEFT_RIGHT,
        RIGHT_LEFT,
        DOWN_SHOW,
        UP_SHOW,
        ALPHA_SHOW,
        SCALE_SHOW
    }
}
