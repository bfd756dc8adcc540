/*
 * Shows a skill name briefly: 1.5 s after Start it fades to alpha 0.1 over 0.2 s and then closes,
 * so it stays up for about 1.7 s. SkillName sets the text.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
/// <summary>
/// 技能释放名字
/// </summary>
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SkillNameTips : BaseWindow
    {
        public UILabel skillTxt;   //技能名称

        Vector3 vet3 = Vector3.zero;

        // Use this for initialization
        void Start()
        {
            vet3.y = 0.5f;

            Invoke("over", 1.5f);
        }

        /// <summary>
        /// 显示技能名称
        /// </summary>
        /// <param name="name"></param>
        public void SkillName(string name)
        {
            skillTxt.text = name;
        }

        void over()
        {
            TweenAlpha.Begin(this.gameObject, 0.2f, 0.1f);
            Invoke("Close", 0.2f);
        }
    }
}
