/*
 * One row of the skill list: SetData shows a skill's icon, name, type, level, equip mark and lock
 * or notice state. ReFresh looks the skill up again by id and redraws the row. SetSelect fades the
 * selection background in or out and turns the row's button off or on.
 */
using UnityEngine;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Skill;
using BrateLix.Resources;
using BralaVio.FightCorpse.Common;
/// <summary>
/// 技能列表面板每个技能的显示
/// </summary>
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SkillListItem : MonoBehaviour
    {
        public UILabel labName;  //名字
        public UILabel labLevel; //等级
        public UILabel labEquip; //装备
        public UILabel labType;  //类型

        public UITexture texeIcon; //技能icon

        public UISprite spNotice; //红色提示
        public UISprite spLock;

        public GameObject selectbg;  //选中背景

        [HideInInspector]
        public SkillVo skillVo;

        /// <summary>
        /// 设置显示信息
        /// </summary>
        /// <param name="vo"></param>
        public void SetData(SkillVo vo)
        {
            this.skillVo = vo;
            this.texeIcon.mainTexture = ResourcesManager.Instance.LoadSkillIcon(skillVo.icon);
            this.labName.text = skillVo.name;
            // Only acttype 1 gets the SKILL_TYPE1 text in red; every other value gets SKILL_TYPE2
            // in blue.
            if (skillVo.acttype == 1)
            {
                this.labType.text = LanguageManager.Instance.GetValueByKey("SKILL_TYPE1");
                this.labType.color = Color.red;
            }
            else
            {
                this.labType.text = LanguageManager.Instance.GetValueByKey("SKILL_TYPE2");
                this.labType.color = Color.blue;
            }
            this.labLevel.text = "Lv" + skillVo.level;
            if (vo.status == 1)
            {
                this.labEquip.text = LanguageManager.Instance.GetValueByKey("SKILL_EQUIP");
            }
            else
            {
                this.labEquip.text = string.Empty;
            }
            // An id of 0 or below shows the lock and hides the notice; a positive id hides the
            // lock and shows the notice only when NoticeManager reports an upgrade for that id.
            if (skillVo.id > 0)
            {
                this.spLock.gameObject.SetActive(false);
                this.spNotice.gameObject.SetActive(NoticeManager.Instance.CheckSkillUpGrade(skillVo.id));
            }
            else
            {
                this.spLock.gameObject.SetActive(true);
                this.spNotice.gameObject.SetActive(false);
            }
        }

        /// <summary> 刷新显示 </summary>
        public void ReFresh()
        {
            // If the lookup returns null, the labels keep their old values, but the skillVo field
            // now holds null.
            skillVo = SkillManager.Instance.GetPlayerSkillById(skillVo.id);
            if (skillVo != null)
            {
                this.SetData(skillVo);
            }
        }

        /// <summary>
        /// 设置是否选中状态
        /// </summary>
        /// <param name="isSelect"></param>
        public void SetSelect(bool isSelect)
        {
            // A selected row has its UIButton turned off and fades the background to full over 0.4
            // s; deselecting turns the button back on and fades it out over 0.2 s.
            if (isSelect)
            {
                this.GetComponent<UIButton>().enabled = false;
                TweenAlpha.Begin(selectbg, 0.4f, 1);
            }
            else
            {
                this.GetComponent<UIButton>().enabled = true;
                TweenAlpha.Begin(selectbg, 0.2f, 0);
            }
        }
    }
}
