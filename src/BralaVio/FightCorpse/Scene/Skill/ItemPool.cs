/*
 * Each Search call creates a new object: a prefab copy, or an empty object when no prefab exists.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene.Skill
{
    /// <summary>
    /// 技能道具（子弹、炸弹等）的生成：按名称取 Resources/Item 下的预设，没有资源时生成空的子弹
    /// </summary>
    public class ItemPool
    {
        public const string Item_Prefab_Path = "Item";

        private static readonly ItemPool _instance = new ItemPool();
        public static ItemPool Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 生成一个道具，名称即预设名（ActItemClass 按名称挂子弹脚本）
        /// </summary>
        public GameObject Search(string name)
        {
            GameObject prefab = UnityEngine.Resources.Load<GameObject>(Item_Prefab_Path + "/" + name);
            GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
            go.name = name;
            // Unity throws if the "Bullet" tag is not defined in the project's tag list.
            go.tag = "Bullet";
            // Only the root is checked. A prefab that already has a root collider keeps it;
            // otherwise a 0.2-radius trigger sphere is added.
            if (go.GetComponent<Collider>() == null)
            {
                SphereCollider sphere = go.AddComponent<SphereCollider>();
                sphere.isTrigger = true;
                sphere.radius = 0.2f;
            }
            return go;
        }
    }
}
