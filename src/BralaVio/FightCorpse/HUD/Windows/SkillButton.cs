/*
 * A skill button with a cooldown overlay: a click reaches onClick only when the "cd" sprite is
 * empty or the button is a trial skill. ShowCD fills the sprite and sets a drain rate of 1 / cd,
 * and Update lowers the fill each frame, so a cd of 4 drains 0.25 per second and ends after about
 * 4 s. OnPress, sent by NGUI, records the pressed state and passes it to OnPressDelegateEvent.
 */
using UnityEngine;
using BrateLix.Scene.VO.Skill;
using BrateLix.Net.Command;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Player;
/// <summary>
/// 技能按钮
/// </summary>
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SkillButton : MonoBehaviour
    {
        public bool mPressed;
        public ButtonPressDelegateEvent OnPressDelegateEvent;
        public delegate void SkillClickDelegate(SkillButton btn);

        public ACTION_TYPE type;     //  当前按钮是什么类型技能
        public int SkillId;
        
        private UISprite cdSprite;   //显示CD外面的灰色填充状态
        private float cdSpeed;       //技能间隔时间

        public SkillClickDelegate onClick;//点击回调方法

        public LevelVo skillLevelVo;  //当前点击的技能信息
        public int level = 1;         //技能等级
 
        public int gid;               //道具ID
        public int goods_id;

        public int daojuType = 0;     //区分技能  和  道具技能类型

        public int isTrySkill = 0;    //匹配新手经验试学技能按钮  0 不是 1 是

        void Awake()
        {
            this.gameObject.AddComponent<UIEventListener>().onClick = this.OnBtnClick;
            // Needs a child named "cd" with a UISprite; Update and OnBtnClick both read it.
            cdSprite = transform.FindChild("cd").GetComponent<UISprite>();
        }

        void OnPress(bool pressed)
        {
            // A press counts only while the component is enabled and the object is active;
            // otherwise false is reported.
            if (this.enabled && this.gameObject.activeInHierarchy)
            {
                this.mPressed = pressed;
            }
            else
            {
                this.mPressed = false;
            }
            if (OnPressDelegateEvent != null)
            {
                OnPressDelegateEvent(this.mPressed);
            }
        }
 
        void OnBtnClick(GameObject btn)
        {
            // A trial skill (isTrySkill 1) can be clicked even while the cooldown is still
            // showing.
            if (cdSprite.fillAmount > 0 && isTrySkill ==  0)
            {
                return;
            }
            if (onClick != null)
            {
                onClick.Invoke(this);
            }
        }

        public void ShowCD()
        {
            // skillLevelVo must be set before this call; for example cd 2 gives a rate of 0.5 per
            // second.
            cdSpeed = 1.0f / skillLevelVo.cd;
            cdSprite.fillAmount = 1;
        }

        public void HideCD()
        {
            if(cdSprite !=null)
                cdSprite.fillAmount = 0;
        }

        void Update()
        {
            if (cdSprite.fillAmount > 0)
            {
                cdSprite.fillAmount -= Time.deltaTime * cdSpeed;
            }
        }
    }
}
