/*
 * Shows the player's profile and stat sheet and pops floating tips for stats that changed. Awake
 * localizes the fixed labels. ReFreshData passes the role's base info to ShowData, which fills the
 * name, id, level, VIP and experience bar. ShowData then builds the multi-line stat text through
 * the append overloads, and each append also records the stat's total in prevValue and queues any
 * non-zero change in valueChangeDic. After the first load, ShowChangeValue runs half a second
 * later and shows one tip per queued change, calling itself again every 0.5 seconds until the
 * queue is empty.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using System;
    using GameBase.HUD.Windows.Core;
    using GameBase.Resources;
    using System.Collections.Generic;
    using UnityEngine;
    using BralaVio.FightCorpse.HUD.ItemDescription;
    using BralaVio.FightCorpse.Common;
    using BralaVio.FightCorpse.Scene.BattlefieldTimer;
    using System.Text;
    using BrateLix.Scene.VO.BackPack;
    using BrateLix.Scene.VO.Player;
    using BralaVio.FightCorpse.HUD.Windows.BackPack.State;
    using BrateLix.Scene.Characters;
    using BrateLix.Resources;
    public class PlayerInfoWindow : MonoBehaviour
    {
        /// <summary>
        /// 玩家名称
        /// </summary>
        public UILabel labName = null;
        /// <summary>
        /// ID
        /// </summary>
        public UILabel labID = null;
        /// <summary>
        /// 等级
        /// </summary>
        public UILabel labLevel = null;
        /// <summary>
        /// Vip等级
        /// </summary>
        public UILabel labVip = null;
        /// <summary>
        /// 属性信息
        /// </summary>
        public UILabel labMsg = null;
        /// <summary>
        /// 熟练度
        /// </summary>
        public UISlider expro = null;
        /// <summary>
        /// 经验值
        /// </summary>
        public UILabel txtProg = null;
        /// <summary>
        /// Panel
        /// </summary>
        public UIPanel panel = null;

        StringBuilder builder = new StringBuilder();
        /// <summary>
        /// Last recorded total for each stat, keyed by its localized label text.
        /// </summary>
        Dictionary<string, float> prevValue = new Dictionary<string, float>();
        /// <summary>
        /// Queued stat changes still to be shown as tips; ShowData clears it before rebuilding.
        /// </summary>
        Dictionary<string, float> valueChangeDic = new Dictionary<string, float>();

        /// <summary>
        /// On the first load every stat would count as changed, since prevValue is empty. This flag
        /// limits that load to recording a baseline, with no tips.
        /// </summary>
        bool isFirstLoad = true;

        void Awake()
        {
            transform.FindChild("msgBox/txtMgs").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_283");
            transform.FindChild("msgBox/expPro/labShuLianDu").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_284");
            transform.FindChild("msgBox/labName").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_285");
            transform.FindChild("msgBox/labLevel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_286");
            transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_287");
        }

        private void ShowData(PlayerBaseVo userInfo)
        {
            valueChangeDic.Clear();
            labName.text = LanguageManager.Instance.GetValueByKey("LABEL19") + userInfo.name;
            labID.text = "ID：" + userInfo.id;
            labLevel.text = LanguageManager.Instance.GetValueByKey("LABEL20") + userInfo.level;
            string vipStr = LanguageManager.Instance.GetValueByKey("VIP_LEVEL");
            vipStr = vipStr.Replace("#", userInfo.vipLevel.ToString());
            labVip.text = vipStr;
            // Float division gives the fill ratio, for example 30/120 = 0.25. A maxExp of 0 gives
            // Infinity or NaN rather than an exception.
            expro.value = (float)userInfo.exp / (float)userInfo.maxExp;
            txtProg.text = userInfo.exp + "/" + userInfo.maxExp;
            // Empties the shared builder so that each call rebuilds the text from scratch.
            builder.Remove(0, builder.Length);
            append(LanguageManager.Instance.GetValueByKey("LABEL21"), userInfo.attack, userInfo.attributeVo.attack);
            // The hp field already includes the bonus, so the base is shown as hp minus the bonus.
            // For example, hp 1200 with a bonus of 200 shows 1000 (+200 ), and the recorded total
            // is 1200.
            append(LanguageManager.Instance.GetValueByKey("LABEL22"), userInfo.hp - userInfo.attributeVo.hp, userInfo.attributeVo.hp);
            append(LanguageManager.Instance.GetValueByKey("LABEL23"), userInfo.def, userInfo.attributeVo.def);
            append(LanguageManager.Instance.GetValueByKey("LABEL24"), userInfo.hit, userInfo.attributeVo.hit);
            append(LanguageManager.Instance.GetValueByKey("LABEL25"), userInfo.dodge, userInfo.attributeVo.dodge);
            append(LanguageManager.Instance.GetValueByKey("LABEL26"), userInfo.crit, userInfo.attributeVo.crit);
            append(LanguageManager.Instance.GetValueByKey("LABEL27"), userInfo.ten, userInfo.attributeVo.ten);
            append(LanguageManager.Instance.GetValueByKey("LABEL28"), userInfo.penetration, userInfo.attributeVo.penetration);
            append(LanguageManager.Instance.GetValueByKey("LABEL29"), userInfo.ant_penetration, userInfo.attributeVo.ant_penetration);
            append(LanguageManager.Instance.GetValueByKey("LABEL30"), userInfo.bullet_num, userInfo.attributeVo.bullet_num);
            append(LanguageManager.Instance.GetValueByKey("LABEL32"), userInfo.crit_hurt, userInfo.attributeVo.crit_hurt);
            append(LanguageManager.Instance.GetValueByKey("LABEL33"), userInfo.exp_get, userInfo.attributeVo.exp_get);
            append(LanguageManager.Instance.GetValueByKey("LABEL34"), userInfo.euip_drop, userInfo.attributeVo.euip_drop);
            append(LanguageManager.Instance.GetValueByKey("LABEL35"), userInfo.glod_get, userInfo.attributeVo.glod_get);
			append(LanguageManager.Instance.GetValueByKey("LABEL40"), userInfo.tjbq_anti, userInfo.attributeVo.tjbq_anti);
			append(LanguageManager.Instance.GetValueByKey("LABEL41"), userInfo.wxcfq_anti, userInfo.attributeVo.wxcfq_anti);
			append(LanguageManager.Instance.GetValueByKey("LABEL42"), userInfo.sdq_anti, userInfo.attributeVo.sdq_anti);
			append(LanguageManager.Instance.GetValueByKey("LABEL43"), userInfo.jjbq_anti, userInfo.attributeVo.jjbq_anti);
			append(LanguageManager.Instance.GetValueByKey("LABEL44"), userInfo.cfq_anti, userInfo.attributeVo.cfq_anti);
			append(LanguageManager.Instance.GetValueByKey("LABEL45"), userInfo.qjq_anti, userInfo.attributeVo.qjq_anti);
            labMsg.text = builder.ToString();

            if (!isFirstLoad)
            {
                // Invoke finds the method by its string name, so renaming ShowChangeValue would
                // break this silently.
                Invoke("ShowChangeValue", 0.5f);
            }

            isFirstLoad = false;
        }

        /// <summary>
        /// Stores the new total and queues its difference from the previous one. For example, a
        /// previous 100 and a new 112 queue 12. A key seen for the first time queues its whole
        /// value.
        /// </summary>
        private void SetPrevValue(string key, float value)
        {
            float oldValue = 0;
            if (prevValue.ContainsKey(key))
            {
                oldValue = value - prevValue[key];
                prevValue[key] = value;
            }
            else
            {
                oldValue = value;
                prevValue.Add(key, value);
            }
            // CeilToInt rounds upward, so 0.3 becomes 1 while -0.7 becomes 0 and is not queued.
            oldValue = Mathf.CeilToInt(oldValue);
            if (oldValue != 0)
            {
                if (valueChangeDic.ContainsKey(key))
                {
                    valueChangeDic[key] = oldValue;
                }
                else
                {
                    valueChangeDic.Add(key, oldValue);
                }
            }
        }

        /// <summary>
        /// Each call shows at most one tip, under the sibling PlayerMsg, and schedules the next
        /// call. When the queue is empty the loop body never runs, and the chain stops.
        /// </summary>
        private void ShowChangeValue()
        {
            foreach (string key in valueChangeDic.Keys)
            {
                SmallTip tip = MainManager.Instance.ResourcesManager.InstantiateGameObject(ResourcesManager.HUD_Prefab_Path + "/SmallTip").GetComponent<SmallTip>();
                tip.transform.parent = transform.parent.FindChild("PlayerMsg");
                tip.transform.localPosition = new Vector3(0, 0, -500);
                tip.transform.localScale = Vector3.one;
                if (valueChangeDic[key] > 0)
                {
                    tip.labMessage.text = "[33ff00]" + key + " +" + valueChangeDic[key] + "[-]";
                }
                else
                {
                    tip.labMessage.text = "[ff0000]" + key + " " + valueChangeDic[key] + "[-]";
                }
                // The integer Random.Range excludes its upper bound, so the tip drifts over 3
                // seconds to x in -50..49 and y in 200..249.
                TweenPosition.Begin(tip.gameObject, 3f, new Vector3(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(200, 250), -500));
                valueChangeDic.Remove(key);
                Invoke("ShowChangeValue", 0.5f);
                // Breaking straight after Remove keeps the foreach from advancing an enumerator
                // that the change has invalidated.
                break;
            }
        }

        public void ReFreshData()
        {
            ShowData(RoleManager.Instance.roleBaseInfo);
        }

        /// <summary>
        /// Integer stat: shows the base value and the bonus, and records their sum for change
        /// tracking.
        /// </summary>
        private void append(string name, int num, int att_num)
        {
            builder.Append(name);
            builder.Append(" : ");
            builder.Append(num);
            appendAddtion(att_num);
            SetPrevValue(name, num + att_num);
        }

        /// <summary>
        /// Fractional stat shown as a percentage, for example 0.05 becomes 5%. The recorded total
        /// is also scaled by 100, so a rise from 5% to 7% queues a change of 2.
        /// </summary>
        private void append(string name, float num, float att_num)
        {
            builder.Append(name);
            builder.Append(" : ");
            builder.Append((100 * num) + "%");
            appendAddtion(att_num);
            SetPrevValue(name, 100 * num + 100 * att_num);
        }
        /// <summary>
        /// A bonus is shown only when it is positive; the newline is always added, so each stat
        /// takes one line.
        /// </summary>
        private void appendAddtion(int num)
        {
            if (num > 0)
            {
                builder.Append(" [66ff00](+");
                builder.Append(num);
                builder.Append(" )[-]");
            }
            builder.Append("\n");
        }

        private void appendAddtion(float num)
        {
            if (num > 0)
            {
                builder.Append(" [66ff00](+");
                builder.Append((100 * num));
                builder.Append("%)[-]");
            }
            builder.Append("\n");
        }
    }
}
