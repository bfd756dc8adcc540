/*
 * Builds a weapon that carries only the requested id, with its bullet counts left at zero, and
 * answers every animation lookup with an empty name; both methods are virtual.
 */
namespace BrateLix.Scene.Weapon
{
    /// <summary>
    /// 武器工厂：按武器编号生成武器，给出武器类型对应的动画控制器
    /// </summary>
    public class WeaponManager
    {
        public virtual BaseWeapon GetWeaponById(int id)
        {
            BaseWeapon weapon = new BaseWeapon();
            weapon.Id = id;
            return weapon;
        }

        /// <summary>
        /// 动画控制器资源名，没有返回空串
        /// </summary>
        public virtual string GetAnimationControll(int type, int sex)
        {
            return string.Empty;
        }
    }
}
