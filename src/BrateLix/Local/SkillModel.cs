/*
 * Handles player skill commands: upgrading with gold or cash, equipping or unequipping, and buying
 * a new skill for cash. HandleCMD routes the skill command by its type field and sends command
 * 30016 to OnBuySkill; results go into RETURN_DATA, which it serializes. Player skills are rows of
 * the skill table with skill_id, level and status, where status 1 marks an equipped skill. When
 * equipping, a scan counts equipped skills whose acttype is 1, and the row where that count
 * reaches four is unequipped.
 */
using LitJson;
using UnityEngine;
using BrateLix.Local;
using BrateLix.Local.DB;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Net.Command;
using BrateLix.Net;

using BrateLix.Scene.Characters;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Shop;

namespace BrateLix.Local
{
    public class SkillModel : BaseModle
    {

        public SkillModel()
        {
        }

        public override string HandleCMD(int cmd, BaseCommand data)
        {
            // Types 1 and 2 upgrade and type 3 toggles equipment; any other type does nothing.
            switch (cmd)
            {
                case NetCmdType.CCMD_SKILL:
                    CCMD15303 data3 = (CCMD15303)data;
                    if (data3.type == 1 || data3.type == 2)
                    {
                        UpdateSkill(data3);
                    }
                    else if (data3.type == 3)
                    {
                        EquipSkill(data3);
                    }
                    break;

                // Command 30016 is matched by number and reuses the skill command payload.
                case 30016:
                    OnBuySkill((CCMD15303)data);
                    break;
            }

            return HashtableToString(RETURN_DATA);
        }


        public JsonData GetPlayerAllSkill()
        {
            return M("skill");
        }

        public void UpdateSkill(CCMD15303 data)
        {
            int id = data.id;
            int type = data.type;


            JsonData skillInfo = GetPlayerSkill(id);

            if (!empty(skillInfo))
            {
                // The next level may not exceed the player level. A missing skill row returns
                // neither an error nor data.
                int level = intval(skillInfo["level"]) + 1;
                if (PLAYER_LEVEL < level)
                {
                    RETURN_DATA["error"] = L("ROLE_LEVEL_NOT_REACH");
                    return;
                }

                SkillVo skill = SkillManager.Instance.GetSkillVOByTypeId(intval(skillInfo["skill_id"]));
                LevelVo levelVo = skill.getLevelVo(level);
                // No level data for the next level means the skill is already at its top level.
                if (empty(levelVo))
                {
                    RETURN_DATA["error"] = L("SKILL_UPGRADE_IS_TOP");
                    SaveLog("ATCION_UPLEVEL_SKILL", skill.name + "，失败：" + L("SKILL_UPGRADE_IS_TOP"));
                    return;
                }

                // Type 2 pays the next level's gold; type 1 pays cash for several levels at once.
                int cost = levelVo.gold;
                if (type == 1)
                {
                    int cashCost = 0;
                    // With cash, every level from the next one up to the player level that has
                    // level data is bought. Each step costs gold / 100 rounded up, at least 1, and
                    // level ends at the highest step found. For example, from level 3 with player
                    // level 5 and step golds 250 and 80, the cost is 3 + 1 = 4 cash and the new
                    // level is 5.
                    for (int i = level - 1; i < PLAYER_LEVEL; i++)
                    {
                        levelVo = SkillManager.Instance.GetLevelVo(skill, i + 1);
                        if (levelVo != null)
                        {
                            int stepCost = Mathf.CeilToInt(levelVo.gold / 100f);
                            stepCost = stepCost >= 1 ? stepCost : 1;
                            cashCost += stepCost;
                            level = i + 1;
                        }
                    }
                    cost = cashCost;
                }

                if (type == 1)
                {
                    if (!CheckPlayerCash(cost))
                    {
                        RETURN_DATA["error"] = L("CASH_NOT_ENOUGH");
                        SaveLog("ATCION_UPLEVEL_SKILL", skill.name + "，失败：" + L("CASH_NOT_ENOUGH"));
                        return;
                    }
                    CostPlayerCash(cost);
                }
                else
                {
                    if (!CheckPlayerGold(cost))
                    {
                        RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
                        SaveLog("ATCION_UPLEVEL_SKILL", skill.name + "，失败：" + L("GOLD_NOT_ENOUGH"));
                        return;
                    }
                    CostPlayerGold(cost);
                }

                RETURN_DATA["info"] = L("SKILL_UPDATE_SUCCESS");
                // The log reads the old level before it is overwritten.
                SaveLog("ATCION_UPLEVEL_SKILL", skill.name + " " + skillInfo["level"] + "->" + level);
                skillInfo["level"] = level;
                M("skill").Save();
                M("player").Save();
                MData skillData = new MData();
                skillData.AddData(skillInfo);
                RETURN_DATA["type"] = type;
                RETURN_DATA["skills"] = skillData;
                // The task tag carries the skill's acttype and its new level.
                string taskInfo = skill.acttype + "|" + level;
                string[] task = { "jineng", "jinengdengji|" + taskInfo };
                RETURN_DATA["task"] = CheckTask(task);
                SendPlayerInfo();
            }
        }

        public void EquipSkill(CCMD15303 data)
        {
            int id = data.id;
            int type = data.type;

            MData skillQueue = new MData();

            JsonData skillInfo = GetPlayerSkill(id);

            SkillVo skill = null;
            int skillId = intval(skillInfo["skill_id"]);
            int havSkillId = 0;

            if (!empty(skillInfo))
            {

                // Status 0 means equip; any other status means unequip.
                if (intval(skillInfo["status"]) == 0)
                {
                    int positive = 0;
                    MData skillList = M("skill");
                    for (int i = 0; i < skillList.Count; i++)
                    {
                        JsonData playerSkill = skillList[i];

                        havSkillId = intval(playerSkill["skill_id"]);
                        // An already equipped row with the same skill_id ends the call with an
                        // error before any status changes or save.
                        if (intval(playerSkill["status"]) == 1)
                        {
                            if (havSkillId == skillId)
                            {
                                RETURN_DATA["error"] = L("SKILL_EQUIP_SAME");
                                return;
                            }

                            skill = SkillManager.Instance.GetSkillVOByTypeId(havSkillId);
                            if (skill.acttype == 1)
                            {
                                positive++;
                            }

                        }

                        // Once four equipped rows with acttype 1 have been counted, the row
                        // reached at that point is unequipped and returned with the change.
                        if (positive == 4)
                        {
                            playerSkill["status"] = 0;
                            skillQueue.AddData(playerSkill);
                            break;
                        }
                    }

                    skillInfo["status"] = 1;
                    RETURN_DATA["info"] = L("SKILL_EQUIP_SUCCESS");
                }
                else
                {
                    skillInfo["status"] = 0;
                    RETURN_DATA["info"] = L("SKILL_UNEQUIP_SUCCESS");
                }
                // The changed rows are returned together: the unequipped one, if any, followed by
                // this skill.
                M("skill").Save();
                skillQueue.AddData(skillInfo);
                RETURN_DATA["skills"] = skillQueue;
            }

            // The type is returned even when no skill row was found.
            RETURN_DATA["type"] = type;
        }

        public void OnBuySkill(CCMD15303 data)
        {
            // A bought skill costs a fixed 18 cash, charged before the skill is created.
            int giftNum = 18;
            int cash = intval(giftNum);
            if (!CheckPlayerCash(cash))
            {
                RETURN_DATA["error"] = L("CASH_NOT_ENOUGH");
                return;
            }
            CostPlayerCash(cash);
            // The new skill row is created at level 1 from the command id, then read back to get
            // its skill_id.
            int skillId = addPlayerSkill(PLAYER_ID, data.id, 1, 0);

            JsonData skill = GetPlayerSkill(skillId);
            MData skillQueue = new MData();

            int positive = 0;
            
            MData skillList = M("skill");
            SkillVo temp = null;
            int skillTmp = intval(skill["skill_id"]);
            int havSkillId = 0;
            for (int i = 0; i < skillList.Count; i++)
            {
                JsonData playerSkill = skillList[i];
                if (intval(playerSkill["status"]) == 1)
                {
                    havSkillId = intval(playerSkill["skill_id"]);

                    if (skillTmp == havSkillId)
                    {
                        playerSkill["status"] = 1;
                    }


                    temp = SkillManager.Instance.GetSkillVOByTypeId(havSkillId);
                    if (temp.acttype == 1)
                    {
                        positive++;
                    }

                }

                // The row where the count of equipped acttype-1 skills reaches four is unequipped
                // only when isEquip is 1.
                if (positive == 4 && data.isEquip == 1)
                {
                    playerSkill["status"] = 0;
                    skillQueue.AddData(playerSkill);
                    break;
                }
            }

            // The new skill is equipped only when isEquip is 1. The player row is saved because
            // cash was spent.
            if (data.isEquip == 1)
            {
                skill["status"] = 1;
            }
            else
            {
                skill["status"] = 0;
            }
            M("skill").Save();
            M("player").Save();
            skillQueue.AddData(skill);
            RETURN_DATA["skills"] = skillQueue;
            SendPlayerInfo();
        }
    }
}
