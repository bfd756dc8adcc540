/*
 * Tip window showing a skill's name followed by its level in an NGUI color tag, plus the detail
 * text that SkillManager returns for that level, or empty text when it returns no level entry.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO.Skill;
using BrateLix.Resources;
using BrateLix.Scene.Skill;
/// <summary>
/// 技能信息
/// </summary>
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SkillInfoTip : BaseWindow
    {
        public UILabel labName;      //技能名称
        public UILabel labIntro;     //介绍

        /// <summary>
        /// 设置显示初始数据
        /// </summary>
        /// <param name="skillVo"></param>
        public void SetData(SkillVo skillVo)
        {
            labName.text = skillVo.name + " [ffffac]Lv" + skillVo.level + "[-]";
            LevelVo levelVo = SkillManager.Instance.GetLevelVo(skillVo, skillVo.level);
            labIntro.text = levelVo == null ? string.Empty : levelVo.deatil;
        }
    }
}
