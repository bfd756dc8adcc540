/*
 * Base MonoBehaviour for scene objects: an Id that identifies them in the scene and a virtual
 * Destroy that removes the whole GameObject.
 */
using UnityEngine;

namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 场景对象基类
    /// </summary>
    public class SenceObject : MonoBehaviour
    {
        public int Id;

        /// <summary>
        /// 从场景中移除
        /// </summary>
        public virtual void Destroy()
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
