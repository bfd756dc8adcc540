/*
 * Builds and re-dresses role models. CreateRole loads the Role prefab, or assembles a placeholder
 * skeleton, then applies the body material and the weapon. ChangeRole sends weapon-type equipment
 * to ChangeWeapon and everything else to ChangeBody. GetBone resolves a slash-separated path and
 * creates missing nodes, so bone lookups never return null and the placeholder and real prefabs
 * share the same paths.
 */
using UnityEngine;
using BrateLix.Resources;
using BralaVio.FightCorpse.Global;
using BralaVio.FightCorpse.Type;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Role;

namespace BralaVio.FightCorpse.Utils
{
    /// <summary>
    /// 角色形象：按初始形象数据（身体、武器）创建角色模型，换装时替换武器或身体材质
    /// </summary>
    public class RoleUtils
    {
        private const string Role_Prefab_Path = "Role";
        //武器骨骼（武器挂在它下面的 weapon 节点，发射点为 weapon/firePos）
        private const string WEAPON_BONE = "root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Neck/Bip001 R Clavicle/b_R_00/b_R_01/b_R_02/b_R_03/b_R_04/b_Rh/weapon_bone";
        //表情骨骼（下有 身体模型名_00 ~ _05 六个表情）
        private const string FACE_BONE = "root/Bip001/Bip001 Pelvis/Bip001 Spine/b_h/face";
        /// <summary>
        /// Names are built as "_0" + i, which stay two-digit only while this is at most 10.
        /// </summary>
        private const int FACE_COUNT = 6;

        /// <summary>界面里展示角色用的着色器</summary>
        public static Shader mUIShader = Shader.Find("Unlit/Texture");

        /// <summary>
        /// 创建角色：加载 Role/身体模型名 的预设，穿上身体材质和武器；
        /// role 不为空时在原角色上换装（保留它身上的组件）
        /// </summary>
        public static GameObject CreateRole(RoleVO vo, GameObject role = null)
        {
            // When role is null, vo.bodyUp must not be null, since its modelId is read here.
            if (role == null)
            {
                role = LoadRole(vo.bodyUp.modelId);
            }
            ChangeBody(vo.bodyUp, role.transform);
            ChangeWeapon(vo.weapon, role.transform);
            return role;
        }

        /// <summary>
        /// 换装：武器换掉手上的武器模型，其余装备换身体材质
        /// </summary>
        public static void ChangeRole(EquipVO vo, GameObject role)
        {
            if (vo == null || role == null)
            {
                return;
            }
            if (vo.type == GoodsType.TYPE_1)
            {
                ChangeWeapon(vo, role.transform);
            }
            else
            {
                ChangeBody(vo, role.transform);
            }
        }

        /// <summary>
        /// 加载角色预设；没有美术资源时搭一个只有骨骼节点的空角色
        /// </summary>
        private static GameObject LoadRole(string modelId)
        {
            GameObject prefab = UnityEngine.Resources.Load<GameObject>(Role_Prefab_Path + "/" + modelId);
            if (prefab != null)
            {
                GameObject go = (GameObject)Object.Instantiate(prefab);
                // Resets the name to the prefab's, dropping the "(Clone)" suffix Unity adds.
                go.name = prefab.name;
                return go;
            }
            // The placeholder gets an Animator, a skinned "body" node, the weapon bone path and
            // six face nodes, so later lookups and material swaps find their targets.
            GameObject role = new GameObject(string.IsNullOrEmpty(modelId) ? "role" : modelId);
            role.AddComponent<Animator>();
            GetBone(role.transform, "body").gameObject.AddComponent<SkinnedMeshRenderer>();
            GetBone(role.transform, WEAPON_BONE);
            Transform face = GetBone(role.transform, FACE_BONE);
            for (int i = 0; i < FACE_COUNT; i++)
            {
                // Example: modelId "hero" yields hero_00 through hero_05.
                GetBone(face, modelId + "_0" + i).gameObject.AddComponent<MeshRenderer>();
            }
            return role;
        }

        /// <summary>
        /// 换武器：去掉武器骨骼下旧的 weapon，按装备数据装上新的
        /// </summary>
        private static void ChangeWeapon(EquipVO vo, Transform role)
        {
            if (vo == null)
            {
                return;
            }
            Transform bone = GetBone(role, WEAPON_BONE);
            Transform old = bone.Find("weapon");
            if (old != null)
            {
                // Destroy is deferred to the end of the frame. Detaching first keeps a later
                // bone.Find("weapon") from returning the old node.
                old.parent = null;
                Object.Destroy(old.gameObject);
            }
            GameObject weapon = new GameObject("weapon");
            Transform weaponTrans = weapon.transform;
            weaponTrans.parent = bone;
            weaponTrans.localPosition = Vector3.zero;
            weaponTrans.localRotation = Quaternion.identity;
            weaponTrans.localScale = Vector3.one;
            WeaponUtils.GetWeaponByVO(vo, weaponTrans);
            // NGUITools.SetLayer applies the role's layer to the weapon and all of its children,
            // so it renders with the role.
            NGUITools.SetLayer(weapon, role.gameObject.layer);
        }

        /// <summary>
        /// 换身体（衣服、时装）：蒙皮模型换成 贴图名（没有贴图名时用模型名）_地图资源号 的材质
        /// </summary>
        private static void ChangeBody(EquipVO vo, Transform role)
        {
            if (vo == null)
            {
                return;
            }
            // Example: texture "cloth" on map resource 2 loads material "cloth_2". Without a
            // texture, modelId is used, and if both are empty nothing changes.
            string name = string.IsNullOrEmpty(vo.texture) ? vo.modelId : vo.texture;
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            UnityEngine.Material mat = ResourcesManager.Instance.LoadMaterial(name + "_" + Coefficient.Instance.MapResId);
            if (mat == null)
            {
                return;
            }
            // Every skinned renderer under the role gets the same material.
            foreach (SkinnedMeshRenderer skin in role.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                skin.material = mat;
            }
        }

        /// <summary>
        /// 按路径取骨骼节点，缺的节点补上
        /// </summary>
        private static Transform GetBone(Transform root, string path)
        {
            Transform tr = root;
            // Walks one level per segment. A missing segment is created at zero position, identity
            // rotation and unit scale, then the walk continues from it.
            foreach (string name in path.Split('/'))
            {
                Transform child = tr.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    child.parent = tr;
                    child.localPosition = Vector3.zero;
                    child.localRotation = Quaternion.identity;
                    child.localScale = Vector3.one;
                }
                tr = child;
            }
            return tr;
        }
    }
}
