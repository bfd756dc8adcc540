/*
 * Back-link from a collider's GameObject to its Character, set by Character.Awake.
 */
using UnityEngine;

namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 挂在角色碰撞体上，由碰撞体找到所属角色
    /// </summary>
    public class CharacterTran : MonoBehaviour
    {
        public Character character;
    }
}
