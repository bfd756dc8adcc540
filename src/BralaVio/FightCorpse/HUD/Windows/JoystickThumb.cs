/*
 * Moves the thumb by drag deltas within a circle of the given radius and exposes the offset as a
 * direction of length 0 to 1, which resets on release.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 摇杆头：按住拖动，position 为偏离中心的方向（长度 0~1）
    /// </summary>
    public class JoystickThumb : MonoBehaviour
    {
        /// <summary>摇杆可拖动的半径（UI 像素）</summary>
        public float radius = 80f;
        public bool mPressed;
        public Vector2 position;

        private Vector2 _offset;

        private void OnPress(bool pressed)
        {
            mPressed = pressed;
            if (!pressed)
            {
                // Release returns the thumb and position to the centre.
                _offset = Vector2.zero;
                position = Vector2.zero;
                transform.localPosition = Vector3.zero;
            }
        }

        private void OnDrag(Vector2 delta)
        {
            // Deltas accumulate and are then clamped: with radius 80, a total drag of (120, 0)
            // gives offset (80, 0) and position (1, 0), while (40, 30) gives position (0.5,
            // 0.375).
            _offset += delta;
            if (_offset.magnitude > radius)
            {
                _offset = _offset.normalized * radius;
            }
            transform.localPosition = new Vector3(_offset.x, _offset.y, 0f);
            position = _offset / radius;
        }
    }
}
