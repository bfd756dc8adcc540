/*
 * Builds a character model for display inside the UI and lets the user rotate it by dragging.
 * ShowPlayer replaces any earlier model. It defaults to basic role 1 when no role is given, loads
 * the role's clothing and weapon data, and creates the model through RoleUtils. The model then
 * gets UI shaders and the GUI layer, and is scaled and placed under this transform. ChangeEquip
 * creates the model on first use, then swaps one equipment piece on it. SetPlayerTop and
 * OnDragMove need a model to exist already.
 */
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.VO.Player;
using UnityEngine;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Role;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class RehandlingPlayer : GameBehaviour
    {
        private GameObject player;
        private Transform playerTrans;

        public PlayerBaseVo playerBaseVo;

        /// <summary>
        /// 展示玩家
        /// </summary>
        public void ShowPlayer()
        {
            ShowPlayer(null);
        }

        public void ShowPlayer(RoleVO vo)
        {
            if (player != null)
            {
                Destroy(player);
            }

            // playerBaseVo persists across calls; it is created only the first time and then
            // reused.
            if (playerBaseVo == null)
            {
                playerBaseVo = new PlayerBaseVo();
            }
            if (vo == null)
            {
                vo = RoleBasicConfig.Instance.GetBasicRoleById(1);
            }
            playerBaseVo.Cloth = vo.bodyUp.basicId;
            playerBaseVo.gunBodyId = vo.weapon.basicId;

            vo.bodyUp.basicId = playerBaseVo.Cloth;
            vo.bodyUp.loadBasic();

            vo.weapon.basicId = playerBaseVo.gunBodyId;
            vo.weapon.gunBodyId = playerBaseVo.gunBodyId;
            vo.weapon.loadBasic();

            this.player = RoleUtils.CreateRole(vo, null);
            SkinnedMeshRenderer[] renderer = player.GetComponentsInChildren<SkinnedMeshRenderer>();
            // Reading material gives each renderer its own material instance, so the shader swap
            // affects only this model.
            foreach (SkinnedMeshRenderer sink in renderer)
            {
                sink.material.shader = RoleUtils.mUIShader;
            }
            player.transform.localPosition = Vector3.zero;
            player.transform.localRotation = Quaternion.Euler(Vector3.zero);
            player.tag = "Player";

            this.playerTrans = this.player.transform;
            playerTrans.parent = base.transform;

            //角色摆放的层级；
            NGUITools.SetChildLayer(player.transform, LayerType.LayerGUI);
            // The model is placed at a fixed offset, scaled up 380 times to suit UI units and
            // turned 180 degrees about y.
            playerTrans.localPosition = new Vector3(0, -210, -100);
            playerTrans.localScale = Vector3.one * 380;
            playerTrans.Rotate(0, 180, 0); ;
        }

        public void SetPlayerTop(float z)
        {
            Vector3 p = playerTrans.localPosition;
            p.z = z;
            playerTrans.localPosition = p;
        }

        /// <summary>
        /// 设置动画控制器信息
        /// </summary>
        private void SetAnimatorController(int subtype)
        {

            // The controller is chosen by weapon subtype and the stored sex. If the model has no
            // Animator, it is left unchanged.
            string controllName = SceneManager.Instance.WeaponManager.GetAnimationControll(subtype, this.playerBaseVo.sex);
            var animator = playerTrans.GetComponent<Animator>();
            if (animator != null)
            {

                animator.runtimeAnimatorController = ResourcesManager.Instance.InstantiateAnimatorController(controllName);
            }
        }

        /// <summary>
        /// 穿上时装
        /// </summary>
        public void WearFashion(int id)
        {
        }

        /// <summary>
        /// 切换装备
        /// </summary>
        public void ChangeEquip(EquipVO vo)
        {
            if (player == null)
            {
                ShowPlayer();
            }
            // The piece takes on the displayed model's sex before it is applied.
            vo.sex = this.playerBaseVo.sex;
            RoleUtils.ChangeRole(vo, player);
            //角色摆放的层级；
            NGUITools.SetChildLayer(player.transform, LayerType.LayerGUI);
        }

        public void OnDragMove(Vector2 delta)
        {
            // Pre-multiplying turns the model about its parent's y axis, by -0.5 degrees per
            // pixel; a 20-pixel drag right turns it -10 degrees.
            playerTrans.localRotation = Quaternion.Euler(0, -0.5F * delta.x, 0) * playerTrans.localRotation;
        }
    }
}
