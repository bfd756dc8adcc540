/*
 * Places the battle camera in LateUpdate, after targets have moved in Update. On each frame it
 * either runs the effect-camera delegate or puts the camera at the target position plus offset,
 * aimed at a point lookAtOffset above the target. Both SetPosition overloads snap the camera at
 * once instead of waiting for the next frame.
 */
using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
    /// <summary>
    /// 战斗相机：保持与目标的偏移并看向目标；设置特效镜头时由它接管
    /// </summary>
    public class CameraFollow : MonoBehaviour
    {
        public Transform target;
        /// <summary>注视点离目标脚下的高度</summary>
        public float lookAtOffset;
        /// <summary>特效镜头（如胜利镜头），每帧代替跟随</summary>
        public DelegateEvent EffCameraDelegate;

        /// <summary>
        /// The default sits 10 units up and 8 behind the target. For example, a target at (5,0,5)
        /// puts the camera at (5,10,-3).
        /// </summary>
        private Vector3 offset = new Vector3(0f, 10f, -8f);

        /// <summary>
        /// 设置相机相对目标的偏移
        /// </summary>
        public void SetPosition(Vector3 cameraOffset)
        {
            // A zero vector keeps the current offset, so passing Vector3.zero just snaps the
            // camera to the target.
            if (cameraOffset != Vector3.zero)
            {
                offset = cameraOffset;
            }
            Follow();
        }

        /// <summary>
        /// 立即对准目标
        /// </summary>
        public void SetPosition(Transform targetTr)
        {
            target = targetTr;
            Follow();
        }

        private void LateUpdate()
        {
            if (EffCameraDelegate != null)
            {
                // While the delegate is set, following stops completely; it has to be set back to
                // null for following to resume.
                EffCameraDelegate();
            }
            else
            {
                Follow();
            }
        }

        private void Follow()
        {
            if (target == null)
            {
                return;
            }
            transform.position = target.position + offset;
            transform.LookAt(target.position + Vector3.up * lookAtOffset);
        }
    }
}
