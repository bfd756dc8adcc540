/*
 * Adds a damped sine shake on top of wherever the camera was placed. Play only stores the
 * parameters and resets elapsed time. Each LateUpdate then adds an offset along the chosen axis
 * and records the shaken position, and the next Update subtracts that offset again. This keeps the
 * offsets from adding up across frames.
 */
using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
    /// <summary>
    /// 相机上的震动组件：LateUpdate（相机跟随之后）叠加震动偏移，下一帧 Update 先还原位置
    /// </summary>
    public class CameraShake : MonoBehaviour
    {
        private int _count;
        private int _mode;
        private float _amplitude;
        private float _time;
        private float _elapsed;
        private int _skillId;
        private bool _playing;
        private Vector3 _offset = Vector3.zero;
        private Vector3 _shakenPos;

        public void Play(int count, int mode, float amplitude, float time, int skillId)
        {
            // Repeat calls for the same nonzero skill are ignored while it is playing. Skill 0, or
            // a different skill, restarts from zero elapsed time and replaces the running shake.
            if (_playing && skillId != 0 && skillId == _skillId)
            {
                return;
            }
            _count = count;
            _mode = mode;
            _amplitude = amplitude;
            _time = time;
            _skillId = skillId;
            _elapsed = 0f;
            _playing = true;
        }

        private void Update()
        {
            Restore();
        }

        private void LateUpdate()
        {
            if (!_playing)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            // Once the time is up, the shake ends without adding a new offset. A duration of 0
            // ends it on the first frame, so the division below never sees zero.
            if (_elapsed >= _time)
            {
                _playing = false;
                return;
            }
            float k = _elapsed / _time;
            // k runs from 0 to 1, so count full sine cycles fit into the duration while the
            // amplitude fades linearly to 0. For example, with count 2 and amplitude 0.5 at k
            // 0.125: sin(0.5π) × 0.5 × 0.875 ≈ 0.44.
            float wave = Mathf.Sin(k * _count * 2f * Mathf.PI) * _amplitude * (1f - k);
            Vector3 dir;
            switch (_mode)
            {
                case 1: dir = transform.up; break;
                case 2: dir = transform.right; break;
                case 3: dir = transform.forward; break;
                default: dir = (transform.up + transform.right).normalized; break;
            }
            _offset = dir * wave;
            transform.position += _offset;
            _shakenPos = transform.position;
        }

        private void OnDisable()
        {
            Restore();
            _playing = false;
        }

        /// <summary>
        /// 去掉上次的震动偏移（位置已被别处重设时不动它）
        /// </summary>
        private void Restore()
        {
            if (_offset != Vector3.zero)
            {
                // If something else moved the camera after the shake, the offset is dropped
                // instead of subtracted, so that new position is kept.
                if (transform.position == _shakenPos)
                {
                    transform.position -= _offset;
                }
                _offset = Vector3.zero;
            }
        }
    }
}
