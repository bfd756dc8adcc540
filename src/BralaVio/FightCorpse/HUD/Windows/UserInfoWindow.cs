/*
 * Displays another player's profile, looked up by uid. OnStart subscribes to server data and to
 * DelegateBagWindow's equipped-item selection, then requests CCMD_15606 for that uid. The
 * SCMD_15606 reply fills the name, ID, VIP, level, experience, equipment display and a multi-line
 * attribute text. That text is built in a StringBuilder shared by the append helpers. Selecting
 * equipped gear opens a view-only WeaponTip, and the add-friend button applies for the same uid.
 * OnClose removes both subscriptions.
 */
using ReceiveNetWorkData = BrateLix.Net.NetManager.ReceiveNetWorkData;
using System.Text;

namespace BralaVio.FightCorpse.HUD.Windows
{
    using UnityEngine;
    using BralaVio.FightCorpse.Common;
    using BralaVio.FightCorpse.HUD.DelegateClass;
    using BralaVio.FightCorpse.VO.Equip;
    using BrateLix.HUD.Windows;
    using BrateLix.Net;
    using BrateLix.Net.Command;
    using BrateLix.Scene.Friend;
    using BrateLix.Scene.VO.Player;


    public class UserInfoWindow : BaseWindow
    {
        public UILabel labName;
        public UILabel labID;
        public UILabel labLevel;
        public UILabel labVip;
        public UILabel labMsg;

        public UISlider expro;
        public UILabel txtProg;
        public GameObject PlayerMsg;
        public UISprite spVip;
        public UIButton btnAddFriend;

        /// <summary>
        /// Player to show. It must be set before OnStart sends the lookup, and the add-friend
        /// request reuses it.
        /// </summary>
        [HideInInspector]
        public int uid;

        public override void OnAwake()
        {
            base.disableMainButton = true;
            // Fixed captions are localized by child path, so these paths must match the window's
            // hierarchy.
            transform.FindChild("Anchor_TOP/Right/msgBox/txtMgs").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_130");
            transform.FindChild("Anchor_TOP/Right/msgBox/expPro/labShuLianDu").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_131");
            transform.FindChild("Anchor_TOP/Right/msgBox/labName").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_132");
            transform.FindChild("Anchor_TOP/Right/msgBox/labLevel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_133");
            transform.FindChild("Anchor_TOP/Right/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_134");
            transform.FindChild("Anchor_TOP/PlayerMsg/clothes/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_135");
            transform.FindChild("Anchor_TOP/PlayerMsg/gun1/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_136");
            transform.FindChild("Anchor_TOP/PlayerMsg/fashion/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_137");
            transform.FindChild("Anchor_TOP/PlayerMsg/hat/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_138");
            transform.FindChild("Anchor_TOP/PlayerMsg/shoes/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_140");
            transform.FindChild("Anchor_TOP/PlayerMsg/pants/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_141");
            transform.FindChild("Anchor_TOP/PlayerMsg/btnAddFriend/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL53");

            // The friend button listener is attached once, in OnAwake, unlike the network
            // subscription made in OnStart.
            btnAddFriend.gameObject.AddComponent<UIEventListener>().onClick = ApplyAddFriend;
            base.OnAwake();
        }

        public override void OnStart()
        {
            NetManager instance = NetManager.Instance;
            instance.OnReceiveServerData = (ReceiveNetWorkData)System.Delegate.Combine(instance.OnReceiveServerData, new ReceiveNetWorkData(this.OnReceiveServerData));
            // Picking an equipped item anywhere that raises this selection opens a tip through
            // SelWeaponOnBody until OnClose removes it.
            DelegateBagWindow.Instance.AddToSelOnBody(SelWeaponOnBody);


            CCMD15606 cmd = new CCMD15606();
            cmd.uid = uid;
            // The reply arrives as SCMD_15606 and is drawn by ShowUserInfo.
            SendDataToServer(CCMDTYPE.CCMD_15606, cmd);
            base.OnStart();
            ShowOnTop();
        }

        void SelWeaponOnBody(EquipVO item)
        {
            ShowTips(item, WeaponTip.TYPE_ONBODY);
        }

        /// <summary>
        /// A null item is ignored. Otherwise a WeaponTip window opens with viewOnly set, so another
        /// player's gear can only be inspected.
        /// </summary>
        void ShowTips(EquipVO item, int type)
        {
            if (item != null)
            {

                GameObject tip = ShowWindow("WeaponTip");
                WeaponTip Tip = tip.GetComponent<WeaponTip>();
                Tip.viewOnly = true;
                Tip.ShowTipMsg(item, type);

            }
        }
        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case SCMDTYPE.SCMD_15606:
                    ShowUserInfo(((SCMD15606)data).userInfo);
                    break;
            }

        }

        PlayerInfoUI playerInfo;
        /// <summary>
        /// Attaches a PlayerInfoUI to PlayerMsg to draw the equipment. The rest of the method fills
        /// the labels and builds the attribute text.
        /// </summary>
        private void ShowUserInfo(PlayerBaseVo userInfo)
        {
            playerInfo = PlayerMsg.AddComponent<PlayerInfoUI>();
            playerInfo.playerBaseVo = userInfo;
            playerInfo.ReFreshData(userInfo);

            labName.text = LanguageManager.Instance.GetValueByKey("LABEL19") + userInfo.name;
            labID.text = "ID：" + userInfo.id;

            if (userInfo.isVip)
            {
                spVip.gameObject.SetActive(true);
            }
            else
            {
                spVip.gameObject.SetActive(false);
            }

            string value = LanguageManager.Instance.GetValueByKey("VIP_LEVEL");
            // The "#" in the localized VIP template is replaced by the level, so "VIP #" with
            // vipLevel 3 becomes "VIP 3".
            value = value.Replace("#", userInfo.vipLevel.ToString());
            labVip.text = value;
            labLevel.text = LanguageManager.Instance.GetValueByKey("LABEL20") + userInfo.level;
            // Fraction of experience toward the next level for the slider; the label below shows
            // the same numbers as "exp/maxExp".
            expro.value = ((float)userInfo.exp) / ((float)userInfo.maxExp);
            txtProg.text = userInfo.exp + "/" + userInfo.maxExp;

            {
                // The builder is a field reused by every reply, so it is emptied before the text
                // is rebuilt.
                builder.Remove(0, builder.Length);

                 // Each stat line is an append of the total followed by appendAddtion of the bonus
                 // from attributeVo, which also ends the line. The two calls must stay paired.
                 append(LanguageManager.Instance.GetValueByKey("LABEL21"), userInfo.attack);
                 appendAddtion(userInfo.attributeVo.attack);

                 // HP is shown as base only, with the bonus subtracted. A total of 1200 with a 200
                 // bonus reads "… : 1000 (+200 )", with the bonus in green.
                 append(LanguageManager.Instance.GetValueByKey("LABEL22"), userInfo.hp - userInfo.attributeVo.hp);
                 appendAddtion(userInfo.attributeVo.hp);

                 append(LanguageManager.Instance.GetValueByKey("LABEL23"), userInfo.def);
                 appendAddtion(userInfo.attributeVo.def);

                 append(LanguageManager.Instance.GetValueByKey("LABEL24"), userInfo.hit);
                 appendAddtion(userInfo.attributeVo.hit);

                 append(LanguageManager.Instance.GetValueByKey("LABEL25"), userInfo.dodge);
                 appendAddtion(userInfo.attributeVo.dodge);

                 append(LanguageManager.Instance.GetValueByKey("LABEL26"), userInfo.crit);
                 appendAddtion(userInfo.attributeVo.crit);

                 append(LanguageManager.Instance.GetValueByKey("LABEL27"), userInfo.ten);
                 appendAddtion(userInfo.attributeVo.ten);

                 append(LanguageManager.Instance.GetValueByKey("LABEL28"), userInfo.penetration);
                 appendAddtion(userInfo.attributeVo.penetration);

                 append(LanguageManager.Instance.GetValueByKey("LABEL29"), userInfo.ant_penetration);
                 appendAddtion(userInfo.attributeVo.ant_penetration);

                 append(LanguageManager.Instance.GetValueByKey("LABEL30"), userInfo.bullet_num);
                 appendAddtion(userInfo.attributeVo.bullet_num);

                 // Which append overload runs depends on each field's declared type. Float fields
                 // print as percentages.
                 append(LanguageManager.Instance.GetValueByKey("LABEL32"), userInfo.crit_hurt);
                 appendAddtion(userInfo.attributeVo.crit_hurt);

                 append(LanguageManager.Instance.GetValueByKey("LABEL33"), userInfo.exp_get);
                 appendAddtion(userInfo.attributeVo.exp_get);

                 append(LanguageManager.Instance.GetValueByKey("LABEL34"), userInfo.euip_drop);
                 appendAddtion(userInfo.attributeVo.euip_drop);

                 append(LanguageManager.Instance.GetValueByKey("LABEL35"), userInfo.glod_get);
                 appendAddtion(userInfo.attributeVo.glod_get);


                 append(LanguageManager.Instance.GetValueByKey("LABEL40"), userInfo.tjbq_anti);
                 appendAddtion(userInfo.attributeVo.tjbq_anti);

                 append(LanguageManager.Instance.GetValueByKey("LABEL41"), userInfo.wxcfq_anti);
                 appendAddtion(userInfo.attributeVo.wxcfq_anti);

                 append(LanguageManager.Instance.GetValueByKey("LABEL42"), userInfo.sdq_anti);
                 appendAddtion(userInfo.attributeVo.sdq_anti);

                 append(LanguageManager.Instance.GetValueByKey("LABEL43"), userInfo.jjbq_anti);
                 appendAddtion(userInfo.attributeVo.jjbq_anti);

                 append(LanguageManager.Instance.GetValueByKey("LABEL44"), userInfo.cfq_anti);
                 appendAddtion(userInfo.attributeVo.cfq_anti);

                 append(LanguageManager.Instance.GetValueByKey("LABEL45"), userInfo.qjq_anti);
                 appendAddtion(userInfo.attributeVo.qjq_anti);


                 // Every line ends with a newline, so the text ends with a trailing line break.
                 labMsg.text = builder.ToString();
            }

        }

        /// <summary>
        /// Hex colour placed inside NGUI's [rrggbb]…[-] markup so the bonus part of a line renders
        /// in that colour.
        /// </summary>
        private const string TENGREEN="66ff00";

        StringBuilder builder=new StringBuilder();
        /// <summary>
        /// Writes "name : value" with no line break; the matching appendAddtion call finishes the
        /// line.
        /// </summary>
        private void append(string name, int num)
        {
            builder.Append(name);
            builder.Append(" : ");
            builder.Append(num);
        }

        /// <summary>
        /// Float values are scaled to percent, so 0.25 is written as "25%".
        /// </summary>
        private void append(string name, float num)
        {
            builder.Append(name);
            builder.Append(" : ");
            builder.Append(100*num+"%");
        }


        private void appendAddtion(int num)
        {
     
            
            // A zero or negative bonus adds nothing but the newline, so the line still ends.
            if (num > 0)
            {
                builder.Append(" [" + TENGREEN + "]" + "(+");
                builder.Append(num);
                builder.Append(" )[-]");
            }
            builder.Append("\n");

        }

        private void appendAddtion(float num)
        {

            if (num > 0)
            {
                // A float bonus is written as a percentage; for example, 0.1 gives "(+10%)".
                builder.Append(" [" + TENGREEN + "]" + "(+");
                builder.Append(100 * num);
                builder.Append("%)[-]");
            }
            builder.Append("\n");
        }



        /// <summary>
        /// Sends a friend application for the profile's uid through FriendManager.
        /// </summary>
        void ApplyAddFriend(GameObject button)
        {
            FriendManager.Instance.ApplyAddFriend(uid);
        }

        /// <summary>
        /// Undoes both subscriptions from OnStart before the base close runs.
        /// </summary>
        public override void OnClose(GameObject button)
        {
            NetManager instance = NetManager.Instance;
            instance.OnReceiveServerData = (ReceiveNetWorkData)System.Delegate.Remove(instance.OnReceiveServerData, new ReceiveNetWorkData(this.OnReceiveServerData));
            DelegateBagWindow.Instance.RemoveToSelOnBody(SelWeaponOnBody);
            base.OnClose(button);
        }
    }
}
