/*
 * Battle control panel holding the move and attack thumbs. Skill button presses go to the player
 * character, and the reload press goes to ResetClipDelegateEvent. ResetSkill fills the buttons
 * with the equipped active skills in order, and TryTempSkill puts a picked-up trial skill on one
 * button. Both go through SetSkill, which hides any button left without a skill. Initialize must
 * run before these, since it collects the skill buttons.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.Scene.Characters.Player;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 战斗操作面板：移动摇杆、攻击摇杆、技能按钮、换弹夹按钮和子弹数
    /// </summary>
    public class Joystick : BaseWindow
    {
        public JoystickThumb joystickMove;
        public JoystickThumb joystickAttack;
        public GameObject btnReload;
        public UILabel labBullet;
        /// <summary>点换弹夹</summary>
        public DelegateEvent ResetClipDelegateEvent;

        private SkillButton[] skillButtons;

        public override void Initialize()
        {
            // Inactive buttons are included because SetSkill hides empty ones, and they must still
            // be found later.
            skillButtons = GetComponentsInChildren<SkillButton>(true);
            foreach (SkillButton btn in skillButtons)
            {
                btn.onClick = OnSkillClick;
            }
            if (btnReload != null)
            {
                UIEventListener.Get(btnReload).onClick = OnReloadClick;
            }
        }

        private void OnReloadClick(GameObject go)
        {
            if (ResetClipDelegateEvent != null)
            {
                ResetClipDelegateEvent();
            }
        }

        private void OnSkillClick(SkillButton btn)
        {
            PlayerCharacter player = SceneManager.Instance.CurrentSence.Player as PlayerCharacter;
            // The press is ignored for an empty button, a missing or non-player character, or a
            // dead player.
            if (btn.SkillId == 0 || player == null || player.IsDeath)
            {
                return;
            }
            player.UserSkill(btn.SkillId, btn.level);
            // The cooldown shows only when the button has level data.
            if (btn.skillLevelVo != null)
            {
                btn.ShowCD();
            }
        }

        /// <summary>
        /// 显示弹夹子弹数
        /// </summary>
        public void UpdateBulletInfo(string info)
        {
            if (labBullet != null)
            {
                labBullet.text = info;
            }
        }

        public void HideCD()
        {
            foreach (SkillButton btn in skillButtons)
            {
                btn.HideCD();
            }
        }

        /// <summary>
        /// 按钮放上装备中的主动技能
        /// </summary>
        public void ResetSkill()
        {
            // With three buttons and two equipped skills, buttons 0 and 1 get the skills, and
            // button 2 is cleared and hidden.
            for (int i = 0; i < skillButtons.Length; i++)
            {
                SkillVo skillVo = null;
                if (i < SkillManager.Instance.ZDSkillIds.Count)
                {
                    skillVo = SkillManager.Instance.GetPlayerSkillById(SkillManager.Instance.ZDSkillIds[i]);
                }
                SetSkill(skillButtons[i], skillVo, 0);
            }
        }

        /// <summary>
        /// 拾到试用技能：放到空着的按钮上（没有空的放最后一个）
        /// </summary>
        public void TryTempSkill(int skillId)
        {
            SkillVo skillVo = SkillManager.Instance.GetSkillVOByTypeId(skillId);
            if (skillVo == null || skillButtons.Length == 0)
            {
                return;
            }
            // When no button is empty, the last button is used and its skill is overwritten.
            SkillButton target = skillButtons[skillButtons.Length - 1];
            foreach (SkillButton btn in skillButtons)
            {
                if (btn.SkillId == 0)
                {
                    target = btn;
                    break;
                }
            }
            SetSkill(target, skillVo, 1);
        }

        private void SetSkill(SkillButton btn, SkillVo skillVo, int isTrySkill)
        {
            btn.type = ACTION_TYPE.SKILL;
            // 1 marks a trial skill and 0 an equipped one.
            btn.isTrySkill = isTrySkill;
            btn.SkillId = skillVo != null ? skillVo.skill_id : 0;
            // An empty button gets level 1 and SkillId 0.
            btn.level = skillVo != null ? skillVo.level : 1;
            btn.skillLevelVo = skillVo != null ? skillVo.levelVo() : null;
            btn.HideCD();
            btn.gameObject.SetActive(skillVo != null);
        }
    }
}
