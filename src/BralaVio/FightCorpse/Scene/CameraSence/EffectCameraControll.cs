/*
 * Adds a child camera that draws only the DH layer on top of the scene camera and matches the
 * scene camera's field of view every frame.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene.CameraSence
{
    /// <summary>
    /// 特效相机：在场景相机上叠一个只画 DH 层（死亡、BOSS 出场等表现层）的相机，与场景相机同步
    /// </summary>
    public class EffectCameraControll : MonoBehaviour
    {
        private Camera sceneCamera;
        private Camera effectCamera;

        private void Start()
        {
            sceneCamera = GetComponent<Camera>();
            GameObject go = new GameObject("EffectCamera");
            // As a child with zero local offset and rotation, it follows the scene camera's
            // movement with no extra code.
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            effectCamera = go.AddComponent<Camera>();
            // Clearing only depth keeps the scene image underneath.
            effectCamera.clearFlags = CameraClearFlags.Depth;
            effectCamera.cullingMask = 1 << LayerMask.NameToLayer("DH");
            if (sceneCamera != null)
            {
                // The higher depth makes it render after the scene camera, and the scene camera
                // stops drawing DH so those objects appear only once.
                effectCamera.depth = sceneCamera.depth + 1;
                sceneCamera.cullingMask &= ~effectCamera.cullingMask;
            }
        }

        private void LateUpdate()
        {
            if (sceneCamera != null && effectCamera != null)
            {
                // Copied in LateUpdate so zoom changes made during Update apply before rendering.
                effectCamera.fieldOfView = sceneCamera.fieldOfView;
            }
        }
    }
}
