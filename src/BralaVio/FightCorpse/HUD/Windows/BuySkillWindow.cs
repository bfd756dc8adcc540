/*
 * Confirms the purchase of one skill. skillVo must be assigned before OnStart, which fills the
 * name, the current-level text and the icon, hooks the network handler and calls StoAllAI(true).
 * Buying sends command 30016, and the matching 30016 reply shows a success tip, raises OnOKEvent
 * if it is set, and closes the window. OnClose undoes the StoAllAI call and unhooks the handler.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Net.Command;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.Resources;
using BrateLix.Net.Command;
using BrateLix.Net;
using BrateLix.Resources;
using BrateLix.Scene;
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class BuySkillWindow : BaseWindow
    {
        public UILabel labName;
        public UILabel labDesc;
        public UITexture skillIcon;
        public UILabel labMessge;
        public GameObject btnBuy;

        public SkillVo skillVo;
        public override void OnStart()
        {
            base.OnStart();
            btnBuy.AddComponent<UIEventListener>().onClick = OnBuy;
            labName.text = skillVo.name;
            // The description comes from the level entry matching skillVo.level, not from the
            // skill itself.
            labDesc.text = skillVo.getLevelVo(skillVo.level).deatil;
            skillIcon.mainTexture = ResourcesManager.Instance.LoadSkillIcon(skillVo.icon);
            NetManager.Instance.OnReceiveServerData += this.OnReceiveServerData;

            SceneManager.Instance.CurrentSence.StoAllAI(true);

        }

        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch(cmd)
            {
                case 30016:
                    AlertMessageTip(LanguageManager.Instance.GetValueByKey("BUY_GOODS_SUCCESS"));
                    // The null check lets the window close normally when no caller subscribed.
                    if (OnOKEvent != null)
                    {
                        OnOKEvent();
                    }
                    Close();
                    break;
            }
        }

        void OnBuy(GameObject btn)
        {
            CCMD15303 ccmd = new CCMD15303();
            ccmd.id = skillVo.skill_id;
            ccmd.type = 0;//英雄的战士 1 英雄的套装
            ccmd.isEquip = 1;//有装备和没装备 1有 0无
            // Request and reply share 30016, which is how OnReceiveServerData recognises the
            // answer to this send.
            this.SendDataToServer((ushort)30016, ccmd);

        }

        public override void OnClose(GameObject button)
        {
            SceneManager.Instance.CurrentSence.StoAllAI(false);
            NetManager.Instance.OnReceiveServerData -= this.OnReceiveServerData;
            base.OnClose(button);
        }

    }
}
