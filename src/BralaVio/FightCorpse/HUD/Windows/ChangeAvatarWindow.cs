/*
 * Shows the hero's current look. It takes the role template for the role's career from
 * RoleBasicConfig, overwrites its upper-body and weapon ids with the role's cloth and gun body,
 * and hands it to the RehandlingPlayer under playerBox. The label fills the AVATAR_INFO format
 * string with cloth, then hair, face, upper body, lower body and shoes as placeholders {0} to {5}.
 * Closing calls PlayPosition(false) on the current scene as a HomeScene.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.VO.Role;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 形象：主角当前的外观（服装与形象数据）与身上的装备
    /// </summary>
    public class ChangeAvatarWindow : BaseWindow
    {
        public PlayerInfoUI playerMsg;
        public UILabel labAvatar;

        public override void OnStart()
        {
            PlayerBaseVo vo = RoleManager.Instance.roleBaseInfo;
            RoleVO roleVO = RoleBasicConfig.Instance.GetBasicRoleById(vo.career);
            roleVO.bodyUp.basicId = vo.Cloth;
            roleVO.weapon.basicId = vo.gunBodyId;
            roleVO.weapon.gunBodyId = vo.gunBodyId;
            playerMsg.transform.FindChild("playerBox").GetComponent<RehandlingPlayer>().ShowPlayer(roleVO);

            PlayerAvatarVo avatar = vo.avatarVo;
            labAvatar.text = string.Format(LanguageManager.Instance.GetValueByKey("AVATAR_INFO"), vo.Cloth, avatar.hari, avatar.face, avatar.bodyUp, avatar.bodyDown, avatar.shoes);
            base.OnStart();
        }

        public override void OnClose(GameObject button)
        {
            (BrateLix.Scene.SceneManager.Instance.CurrentSence as HomeScene).PlayPosition(false);
            base.OnClose(button);
        }
    }
}
