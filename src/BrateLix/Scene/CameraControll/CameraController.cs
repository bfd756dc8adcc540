using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
    /// <summary>
    /// 相机控制组件（战斗相机用 CameraFollow）
    /// </summary>
    public class CameraController : MonoBehaviour
    {
    }
}
