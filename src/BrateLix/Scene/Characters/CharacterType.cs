/*
 * Kinds of scene character; Character keeps one in its CharacterType field.
 */
namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 角色类型
    /// </summary>
    public enum CharacterType
    {
        NONE,
        PLAYER,
        MONSTER,
        FRIEND_PLAYER,
        PROPS
    }
}
