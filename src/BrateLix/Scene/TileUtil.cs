/*
 * Converts between tile and world coordinates with a tile size of one unit, mapping tile y onto
 * world z. It also turns a 2D stick direction into a ground-plane vector rotated by the main
 * camera's yaw.
 */
using UnityEngine;

namespace BrateLix.Scene
{
    /// <summary>
    /// 场景格子坐标与世界坐标的换算
    /// </summary>
    public class TileUtil
    {
        /// <summary>摇杆松开时传给开火的角度</summary>
        public const int STOP_ATTACK = 1000;
        /// <summary>角色站立的地面高度</summary>
        public const float CharacterBottom = 0f;
        /// <summary>一格的世界长度</summary>
        public const float TILE_SIZE = 1f;

        public static float changeXToPixs(int x)
        {
            return x * TILE_SIZE;
        }

        public static float changeYToPixs(int y)
        {
            return y * TILE_SIZE;
        }

        public static Vector2 changePixsToTile(Vector3 pos)
        {
            // World z becomes tile y, and the result keeps fractions: position (2.5, 0, 3.7) gives
            // (2.5, 3.7).
            return new Vector2(pos.x / TILE_SIZE, pos.z / TILE_SIZE);
        }

        /// <summary>
        /// 摇杆方向换成相机视角下的地面方向
        /// </summary>
        public static Vector3 TranWorldVector(Vector2 dir)
        {
            Vector3 v = new Vector3(dir.x, 0f, dir.y);
            if (UnityEngine.Camera.main != null)
            {
                // Only the camera's y angle is applied, so pitch never tilts the vector: with yaw
                // 90, input (0,1) becomes (1,0,0). Without a main camera the vector is returned
                // unrotated.
                v = Quaternion.Euler(0f, UnityEngine.Camera.main.transform.eulerAngles.y, 0f) * v;
            }
            return v;
        }
    }
}
