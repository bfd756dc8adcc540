/*
 * Holds a player's VIP status; assigning vipLevel also sets the display name and color for levels
 * 0 to 3.
 */
namespace BrateLix.Scene.VO.Player {

    public class VipVo {

        private int _vipLevel;
        public uint vipColor;
        public string vipName;
        public int vipRemainTime;//过期时间

        public int vipLevel {
            get {
                return _vipLevel;
            }
            set {
                _vipLevel = value;
                // Levels outside 0 to 3 match no case and keep the name and color from the
                // previous assignment; the colors are 0xRRGGBB values, as the MediumVioletRed note
                // on 0xC71585 shows.
                switch (_vipLevel) {
                    case 0:
                        vipName = "无";
                        vipColor = 0xffffff;
                        break;
                    case 1:
                        vipName = "VIP月卡";
                        vipColor = 0x0000ff;
                        break;
                    case 2:
                        vipName = "VIP季卡";
                        vipColor = 0xffff00;
                        break;
                    case 3:
                        vipName = "VIP半年卡";
                        vipColor = 0xC71585;//MediumVioletRed    紫红
                        break;
                }
            }
        }
    }
}
