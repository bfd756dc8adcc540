/*
 * Builds a gun's scene objects under one parent: the body model, an optional texture swap, one
 * node per attachment slot and a firePos marker. A node is created for every slot even when no
 * part is fitted, so all six child names always exist. Part positions and the fire position come
 * from the gun body's part config, looked up through GoodsListManage, not from the parts
 * themselves. A configured muffler moves the fire point.
 */
using UnityEngine;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.Utils
{
    /// <summary>
    /// 武器模型：枪体加各部件，摆在指定节点下
    /// </summary>
    public class WeaponUtils
    {
        //部件节点名，下标为部件子类型（SubType）
        private static readonly string[] PART_NAMES = { "buttstock", "finderAdapter", "sagging", "clip", "muffier", "guardTimber" };

        /// <summary>
        /// 按装备数据在 parent 下放枪体 gunBody、六个部件节点（装在枪体配置的镶嵌点上）和发射点 firePos
        /// </summary>
        public static void GetWeaponByVO(EquipVO vo, Transform parent)
        {
            // A separate gun body id wins; otherwise the item itself is the body.
            int gunId = vo.gunBodyId != 0 ? vo.gunBodyId : vo.basicId;
            GoodsBasic gun = GoodsListManage.Instance.getBasicGood(gunId);
            Transform body = AddModel(vo.modelId, "gunBody", parent, Vector3.zero);
            if (!string.IsNullOrEmpty(vo.texture))
            {
                Texture tex = ResourcesManager.Instance.LoadTexture("Weapon/" + vo.texture);
                // Reading material on each renderer gives that renderer its own material instance,
                // so the texture swap does not touch the shared asset.
                foreach (MeshRenderer r in body.GetComponentsInChildren<MeshRenderer>())
                {
                    r.material.mainTexture = tex;
                }
            }

            //发射点：枪体的发射点，装了消音器则用消音器的
            PartVO partVo = gun != null ? gun.GetPartById(gunId) : null;
            Vector3 firePos = partVo != null ? partVo.firePos : Vector3.zero;
            // Order must match PART_NAMES, since index i picks both the node name and the id.
            int[] partIds = { vo.buttstockId, vo.finderAdapterId, vo.saggingId, vo.cartridgeId, vo.mufflerId, vo.guardTimberId };
            for (int i = 0; i < PART_NAMES.Length; i++)
            {
                GoodsBasic part = partIds[i] != 0 ? GoodsListManage.Instance.getBasicGood(partIds[i]) : null;
                partVo = part != null && gun != null ? gun.GetPartById(partIds[i]) : null;
                AddModel(part != null ? part.modelId : string.Empty, PART_NAMES[i], parent, partVo != null ? partVo.holePos : Vector3.zero);
                // Compares the slot index with SubType.Muffler, which matches only while the array
                // order follows the sub-type values.
                if (i == SubType.Muffler && partVo != null)
                {
                    firePos = partVo.firePos;
                }
            }

            Transform fire = new GameObject("firePos").transform;
            fire.parent = parent;
            fire.localPosition = firePos;
            fire.localRotation = Quaternion.identity;
            fire.localScale = Vector3.one;
        }

        /// <summary>
        /// 加载 Weapon/模型名 的预设挂到 parent 下；没有模型（未装部件或缺美术资源）时放一个空节点
        /// </summary>
        private static Transform AddModel(string modelId, string name, Transform parent, Vector3 pos)
        {
            GameObject prefab = string.IsNullOrEmpty(modelId) ? null : UnityEngine.Resources.Load<GameObject>(ResourcesManager.Weapon_Prefab_Path + "/" + modelId);
            GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
            Transform tr = go.transform;
            // Keeps the prefab's own rotation and scale, because assigning parent keeps the world
            // transform and would change the local values; they are restored after reparenting.
            Quaternion rot = tr.localRotation;
            Vector3 scale = tr.localScale;
            tr.name = name;
            tr.parent = parent;
            tr.localPosition = pos;
            tr.localRotation = rot;
            tr.localScale = scale;
            return tr;
        }
    }
}
