/*
 * Holds the part ids of a player's gun, one int per slot.
 */
using UnityEngine;

namespace BrateLix.Scene.VO.Player {
    public class PlayerWeaponVo {

        public int qiangShen;
        public int qiangTuo;
        public int xiaGua;
        public int danJia;
        public int miaoZhunJing;
        public int xiaoYinQi;
    }
}
