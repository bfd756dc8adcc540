/*
 * Holds the avatar appearance ids for hari, face, upper body, lower body and shoes.
 */
using UnityEngine;

namespace BrateLix.Scene.VO.Player {
    public class PlayerAvatarVo {

        public int hari;
        public int face;
        public int bodyUp;
        public int bodyDown;
        public int shoes;
    }
}
