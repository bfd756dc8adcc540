/*
 * Base Unity component for character states: Lock sets the flag and disables the component so
 * Unity stops its per-frame updates, and UnLock reverses both.
 */
using UnityEngine;
using BrateLix.Scene.Characters;

namespace BrateLix.Scene.State
{
    /// <summary>
    /// 角色状态组件基类：锁定时停止工作
    /// </summary>
    public class BaseCharacterState : MonoBehaviour
    {
        public Character owner;
        protected bool isLock;

        public virtual void Lock()
        {
            isLock = true;
            enabled = false;
        }

        public virtual void UnLock()
        {
            isLock = false;
            enabled = true;
        }
    }
}
