/*
 * Tracks a weapon's id, the rounds currently loaded and the rounds in the pack, through properties
 * over protected fields that subclasses can set directly.
 */
namespace BrateLix.Scene.VO {

    public class WeaponVo {

        protected int _weaponId;
        public int WeaponId {
            get {
                return _weaponId;
            }
            set {
                _weaponId = value;
            }
        }

        protected int _curBullet;// 弹道上的子弹数量
        /// <summary>
        /// Neither count is clamped or linked to the other.
        /// </summary>
        public int CurBullet {
            get {
                return _curBullet;
            }
            set {
                _curBullet = value;
            }
        }

        protected int _totalBullet;
        /// <summary>
        /// 武器包里的子弹数量
        /// </summary>
        public int TotalBullet {
            get {
                return _totalBullet;
            }
            set {
                _totalBullet = value;
            }
        }
    }
}
