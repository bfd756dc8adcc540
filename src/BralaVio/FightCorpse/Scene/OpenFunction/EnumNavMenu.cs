/*
 * Values can be cast and passed as function ids, e.g. (int)EnumNavMenu.Tower is 7 for
 * CheckFunctionOpen.
 */
namespace BralaVio.FightCorpse.Scene.OpenFunction
{
    /// <summary>
    /// 主城导航功能，值即功能开放配置（openfunction.txt）的功能 id；Home 为主城场景类型
    /// </summary>
    public enum EnumNavMenu
    {
        Home = 0,
        Weapon = 1,
        Polish = 2,
        Skill = 3,
        Strengthen = 4,
        Map = 5,
        Friend = 6,
        Tower = 7,
        Smelt = 8
    }
}
