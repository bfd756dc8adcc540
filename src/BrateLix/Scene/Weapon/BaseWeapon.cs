/*
 * Plain fields for a weapon's id and its current and total bullet counts.
 */
namespace BrateLix.Scene.Weapon
{
    /// <summary>
    /// 角色手中的武器：弹夹
    /// </summary>
    public class BaseWeapon
    {
        public int Id;
        public int CurBullet;
        public int TotalBullet;
    }
}
