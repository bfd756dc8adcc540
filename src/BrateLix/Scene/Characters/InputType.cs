/*
 * Bit flags for input permissions: ATTACK_ALL joins the three attack bits (14) and ALL adds MOVE
 * (15).
 */
namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 角色输入权限
    /// </summary>
    [System.Flags]
    public enum InputType
    {
        MOVE = 1,
        ATTACK_MAIN = 2,
        ATTACK_JINZHANG = 4,
        ATTACK_GUNDONG = 8,
        ATTACK_ALL = ATTACK_MAIN | ATTACK_JINZHANG | ATTACK_GUNDONG,
        ALL = MOVE | ATTACK_ALL
    }
}
