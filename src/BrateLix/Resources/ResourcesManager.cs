/*
 * Loads assets from Unity's Resources folders, building each path from a fixed folder prefix plus
 * a name, and instantiates prefabs. The public prefab overloads and the HUD, drop and weapon
 * helpers all go through one private loader. That loader logs and returns null when a prefab is
 * missing, and it names the clone after the prefab. Effects fall back to an empty GameObject
 * instead of null. Textures, icons, materials and animator controllers are only loaded, not
 * instantiated. One shared instance is reached through Instance.
 */
using UnityEngine;

namespace BrateLix.Resources
{
    /// <summary>
    /// 资源管理：从 Resources 加载并实例化预设
    /// </summary>
    public class ResourcesManager
    {
        public const string HUD_Prefab_Path = "HUD";
        public const string Effect_Prefab_Path = "Effect";
        public const string Texture_Path = "Texture";
        public const string Monster_Prefab_Path = "Monster";
        public const string NPC_Prefab_Path = "NPC";
        public const string Drop_Prefab_Path = "Drop";
        public const string Weapon_Prefab_Path = "Weapon";

        /// <summary>
        /// Created once when the type initializes; every caller shares it through Instance.
        /// </summary>
        private static readonly ResourcesManager _instance = new ResourcesManager();
        public static ResourcesManager Instance { get { return _instance; } }

        public void Initialize()
        {
        }

        public void UnInitialize()
        {
            // Unloads assets that no object references any more. In Unity this runs
            // asynchronously, so memory is freed later rather than when the call returns.
            UnityEngine.Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 实例化一个预设，名字去掉(Clone)
        /// </summary>
        public GameObject InstantiateGameObject(string path)
        {
            // A null position makes the loader keep the prefab's own placement.
            return InstantiateGameObject(path, null);
        }

        /// <summary>
        /// 实例化一个预设，给了位置时在该位置生成（Awake 里已是该位置）
        /// </summary>
        private GameObject InstantiateGameObject(string path, Vector3? pos)
        {
            GameObject prefab = UnityEngine.Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Debug.LogError("prefab not found: " + path);
                return null;
            }
            // With a position, the instance is created at that spot with the prefab's rotation, so
            // its scripts already see the final position in Awake. Without one, Instantiate copies
            // the prefab's transform.
            GameObject go = (GameObject)(pos.HasValue ? Object.Instantiate(prefab, pos.Value, prefab.transform.rotation) : Object.Instantiate(prefab));
            // Using the prefab's name drops the "(Clone)" suffix that Instantiate adds, so lookups
            // by name match the asset name.
            go.name = prefab.name;
            return go;
        }

        /// <summary>
        /// 实例化预设并放到指定位置、角度、缩放
        /// </summary>
        public GameObject InstantiateGameObject(string path, Vector3 pos, Vector3 rot, Vector3 scale)
        {
            // The transform values are applied after instantiation: rotation is given as Euler
            // angles in degrees, and scale is local scale.
            GameObject go = InstantiateGameObject(path);
            go.transform.position = pos;
            go.transform.eulerAngles = rot;
            go.transform.localScale = scale;
            return go;
        }

        public GameObject InstantiateHUDObject(string name)
        {
            return InstantiateGameObject(HUD_Prefab_Path + "/" + name);
        }

        /// <summary>
        /// 实例化掉落物，没有模型时返回 null（调用方跳过）
        /// </summary>
        public GameObject InstantiateDrop(string modelId, Vector3 pos)
        {
            // The drop is spawned at pos directly. For example, modelId "101" loads "Drop/101".
            return InstantiateGameObject(Drop_Prefab_Path + "/" + modelId, pos);
        }

        public GameObject InstantiateWeapon(string modelId, Vector3 pos)
        {
            // Weapons are first created with the prefab's transform and moved afterwards, unlike
            // drops, which are created in place.
            GameObject go = InstantiateGameObject(Weapon_Prefab_Path + "/" + modelId);
            go.transform.position = pos;
            return go;
        }

        public RuntimeAnimatorController InstantiateAnimatorController(string name)
        {
            return UnityEngine.Resources.Load<RuntimeAnimatorController>("Animator/" + name);
        }

        /// <summary>
        /// 实例化特效，没有特效资源时用空对象代替
        /// </summary>
        public GameObject InstantiateEffect(string name, Vector3 pos)
        {
            GameObject prefab = UnityEngine.Resources.Load<GameObject>(Effect_Prefab_Path + "/" + name);
            // Callers always get an object back here, so code that positions or destroys an effect
            // needs no null check.
            GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject(name);
            go.name = name;
            go.transform.position = pos;
            return go;
        }

        public Texture LoadTexture(string path)
        {
            return UnityEngine.Resources.Load<Texture>(Texture_Path + "/" + path);
        }

        public Texture LoadGoodsIcon(string name)
        {
            // Icon helpers nest under the texture folder. For example, name "sword" resolves to
            // "Texture/GoodsIcon/sword".
            return LoadTexture("GoodsIcon/" + name);
        }

        public Texture LoadSkillIcon(string name)
        {
            return LoadTexture("SkillIcon/" + name);
        }

        public Texture LoadMapIcon(string name)
        {
            return LoadTexture("MapIcon/" + name);
        }

        public Texture LoadCashShopIcon(string name)
        {
            return LoadTexture("CashShopIcon/" + name);
        }

        public Material LoadMaterial(string name)
        {
            return UnityEngine.Resources.Load<Material>("Material/" + name);
        }

        public PhysicMaterial LoadPhysicMaterial(string name)
        {
            // Physic materials share the Material folder with rendering materials and are told
            // apart by the type they are loaded as.
            return UnityEngine.Resources.Load<PhysicMaterial>("Material/" + name);
        }

        public void DestoryGameObject(GameObject go)
        {
            // A null object is ignored. Object.Destroy removes the object at the end of the
            // current frame, not immediately.
            if (go != null)
            {
                Object.Destroy(go);
            }
        }
    }
}
