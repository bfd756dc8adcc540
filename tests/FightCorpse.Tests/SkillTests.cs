/*
 * Tests the skill window of the home scene and an equipped skill in a stage. The first four tests
 * play the Player process with a created role, open the skill window and check the screens split
 * at "> " prompts. The stage test drives the shared in-process game, buys and equips a skill
 * through clicks, then uses its button on a nearby zombie. The rule tests call the local command
 * handler directly and read the saved player through SkillModel, whose numbers are stored with
 * PLAYER_RAND_NUM added. WithPlayer puts level, gold and cash back after each rule test.
 */
using System.Collections.Generic;
using System.Linq;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.Skill;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Local;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO;
using LitJson;
using UnityEngine;
using Xunit;

namespace FightCorpse.Tests
{
    /// <summary>
    /// The skill window from the home scene (skills 20001-20005 active, 30001-30002 passive, 18 cash each):
    /// buying (30016), equipping (15303 type 3) and upgrading (15303 type 2 for gold, type 1 for cash), and an equipped
    /// skill's button in a stage.
    /// </summary>
    [Collection(InProcess.Collection)]
    public class SkillTests
    {
        /// <summary>
        /// Path prefixes of the window's parts and of the rows of its skill list; CW and CL make
        /// click lines of them.
        /// </summary>
        const string W = "SkillWindow/Anchor/offset/";
        const string L = W + "left/scrollView/listContent/";
        const string CW = "click " + W, CL = "click " + L;

        /// <summary>Enters the home scene, opens the skill window with its button, plays the lines; the screens after each line.</summary>
        static string[] InSkillWindow(params string[] lines)
        {
            // With three leading lines, screens[3] is the opened window and screens[3 + k] the
            // screen after the k-th played line.
            List<string> all = new List<string> { "click StartWindow/btnStart", "wait 3", "click HomeInfoWnd/Bottom/Skill" };
            all.AddRange(lines);
            return Play.Run(Play.DataFolderWithRole(), Play.NoServer(), all.ToArray()).Split("> ");
        }

        [Fact]
        public void SkillWindowListsTheSkillsAndTheChosenOnesLevels()
        {
            // screens[4] follows closing, [5] reopening by touching qiangba, [6] the passive tab
            // and [7] the chosen 30001.
            string[] screens = InSkillWindow(CW + "btnClose", "touch qiangba", CW + "left/btnBDSkill", CL + "30001");
            string open = screens[3];
            foreach (string id in new[] { "20001", "20002", "20003", "20004", "20005" })
                Assert.Contains(L + id + "/spLock (sprite): lock", open);
            Assert.Contains(L + "20003/labName: 烈焰风暴", open);
            Assert.Contains(L + "20001/labType: 主动", open);
            Assert.Contains(W + "right/labName: 旋风斩", open);
            Assert.Contains(W + "right/txtNowLV: 等级：1", open);
            Assert.Contains(W + "right/labNowDes: 挥刀旋转，对周围4米内的敌人造成150%攻击力的伤害", open);
            Assert.Contains(W + "right/txtNextLV: 等级：2", open);
            Assert.Contains(W + "right/txtNeedLV: 2", open);
            Assert.Contains(W + "right/txtNeedGold: 1000", open);
            Assert.Contains(W + "right/btnBuy/labeNxt: 购买", open);
            Assert.DoesNotContain("30001", open);

            Assert.DoesNotContain("[SkillWindow]", screens[4]);
            Assert.Contains("[SkillWindow]", screens[5]);
            Assert.Contains(L + "30002/labType: 被动", screens[6]);
            Assert.DoesNotContain(L + "20001", screens[6]);
            Assert.Contains(W + "right/labName: 坚韧", screens[7]);
            Assert.Contains(W + "right/labNextDes: 受到的伤害减少10%", screens[7]);
        }

        [Fact]
        public void BuyingPaysCashAndTooLittleOpensTheUnpaidDiamondPack()
        {
            // The first buy in screens[4] takes 18 of 100 cash, leaving 82; after five buys 10 are
            // left, too few for 30001 in screens[15].
            string[] screens = InSkillWindow(CW + "right/btnBuy", CL + "20002", CW + "right/btnBuy", CL + "20003", CW + "right/btnBuy",
                CL + "20004", CW + "right/btnBuy", CL + "20005", CW + "right/btnBuy", CW + "left/btnBDSkill", CL + "30001", CW + "right/btnBuy",
                "click ZuanShiLiBao/btnGet");
            Assert.Contains("FlowFontTips/labMsg: 购买成功", screens[4]);
            Assert.Contains("value1/labValue: 82", screens[4]);
            Assert.DoesNotContain(L + "20001/spLock", screens[4]);
            Assert.Contains(W + "right/btnEquip/labeNxt: 装备", screens[4]);
            Assert.Contains("value1/labValue: 10", screens[12]);

            Assert.Contains("FlowFontTips/labMsg: 钻石不足", screens[15]);
            Assert.Contains("[ZuanShiLiBao]", screens[15]);
            Assert.Contains("ZuanShiLiBao/goodsList/WeaponItem/labCount:  x600", screens[15]);
            Assert.Contains(L + "30001/spLock (sprite): lock", screens[15]);
            // Getting the diamond pack unpaid in screens[16] keeps it open and cash at 10.
            Assert.Contains("[ZuanShiLiBao]", screens[16]);
            Assert.Contains("value1/labValue: 10", screens[16]);
        }

        [Fact]
        public void EquipAndUnequipByButtonAndDragOntoASlot()
        {
            // screens[4..6] follow buy, equip and unequip; the first drag ends where no slot takes
            // it, the second drops 20001 onto slot skill1.
            string[] screens = InSkillWindow(CW + "right/btnBuy", CW + "right/btnEquip", CW + "right/btnUnEquip",
                "hold " + L + "20001 1 0 -100", "wait 1", "hold " + L + "20001 1 -50 -450", "wait 1");
            Assert.Contains("FlowFontTips/labMsg: 装备成功", screens[5]);
            Assert.Contains(L + "20001/labEquip: 已装备", screens[5]);
            Assert.Contains(W + "right/btnUnEquip/labeNxt: 卸下", screens[5]);
            Assert.Contains(W + "right/btnUpgrd/labeNxt: 升级", screens[5]);
            Assert.Contains("FlowFontTips/labMsg: 卸下成功", screens[6]);
            Assert.DoesNotContain(L + "20001/labEquip", screens[6]);
            Assert.Contains(W + "right/btnEquip/labeNxt: 装备", screens[6]);

            Assert.DoesNotContain("(texture)", screens[8]);
            Assert.Contains(W + "left/skills/skill1 (texture): icon_skill_3", screens[10]);
            Assert.DoesNotContain("skill2 (texture)", screens[10]);
            // The list still holds exactly one row for 20001 after the drag.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(screens[10], "20001/labName"));
        }

        [Fact]
        public void UpgradeIsRefusedBelowTheNextLevelThenPaidInGoldOrCash()
        {
            // The first upgrade is refused at role level 1; two use rounds raise the level to 3,
            // then one gold upgrade and one cash upgrade follow.
            string[] screens = InSkillWindow(CW + "right/btnBuy", CW + "right/btnEquip", CW + "right/btnUpgrd",
                "click UseDaoJuWin/Anchor/btnOK", "click PlayerLevelUpWin/Anchor/btnOK", "click UseDaoJuWin/Anchor/btnOK",
                "click PlayerLevelUpWin/Anchor/btnOK", "click UseDaoJuWin/Anchor/btnClose", CW + "right/btnUpgrd", CW + "right/btnOneKeyUpgrade");
            Assert.Contains("FlowFontTips/labMsg: 角色等级不足", screens[6]);
            Assert.Contains("[UseDaoJuWin]", screens[6]);
            Assert.Contains(L + "20001/labLevel: Lv1", screens[6]);
            Assert.Contains("value0/labValue: 5000", screens[6]);

            Assert.Contains("UseDaoJuWin/Anchor/labLevel: 等级：3", screens[9]);
            Assert.Contains("FlowFontTips/labMsg: 技能升级成功", screens[12]);
            // The gold upgrade takes 1000 of 5000 and the next costs 2000 gold or 20 cash; the
            // cash upgrade takes 82 to 62 and leaves gold.
            Assert.Contains("value0/labValue: 4000", screens[12]);
            Assert.Contains(L + "20001/labLevel: Lv2", screens[12]);
            Assert.Contains(W + "right/txtNeedGold: 2000", screens[12]);
            Assert.Contains(W + "right/needCash/txtNeedGold2: 20", screens[12]);

            Assert.Contains("value1/labValue: 62", screens[13]);
            Assert.Contains("value0/labValue: 4000", screens[13]);
            Assert.Contains(L + "20001/labLevel: Lv3", screens[13]);
            Assert.Contains(W + "right/txtNowLV: 等级：3", screens[13]);
        }

        [Fact]
        public void EquippedSkillsButtonInTheStageHitsTheMonsterInReachAndCoolsDown()
        {
            FightTests.OnTheSaveAndBack(() =>
            {
                // The rule helpers read this model, so it is made before the player fields are
                // set.
                model = new SkillModel();
                model.M("skill").Clear(); // the in-process role as a new one: no skills, cash for one
                SkillManager.Instance.PlayerSkillList.Clear();
                // 18 cash is the price of one skill, so exactly one buy is possible.
                Player("cash", 18);
                Player("energy", 30);
                FightTests.BackHome();
                foreach (string path in new[] { "HomeInfoWnd/Bottom/Skill", W + "right/btnBuy", W + "right/btnEquip", W + "btnClose",
                    "HomeInfoWnd/Botton_Right/Map", "CityItem/101", "FuBenWindow/Anchor_Left/MapInfo/btnStart" })
                    InProcess.Click(path);
                // The stage shows only the bought skill's button, whose skill is 20001.
                Assert.Contains("buttons: Joystick/skill1  Joystick/btnReload", InProcess.Click("FuBenWindow/Anchor_Left/Other/btnStart"));
                SkillButton button = Program.FindByPath("Joystick/skill1").GetComponent<SkillButton>();
                Assert.Equal(20001, button.SkillId);

                // a zombie within the skill's 4 m (its dodge taken away, so that the hit can't miss)
                Character player = SceneManager.Instance.CurrentSence.Player, zombie = null;
                // Up to 600 frames of 1/30 s, 20 s in all, waiting for a living zombie within 3.5
                // m, inside the skill's 4 m.
                for (int frame = 0; frame < 600 && zombie == null; frame++)
                {
                    EngineLoop.Run(1f / 30);
                    zombie = BaseAIController.monsterList.FirstOrDefault(m => m != null && !m.IsDeath && !m.IsBirth
                        && Vector3.Distance(m.transform.position, player.transform.position) < 3.5f);
                }
                Assert.NotNull(zombie);
                ((MonsterVo)zombie.DataVo).dodge = 0;
                int hp = zombie.DataVo.hp;
                UISprite cd = button.transform.Find("cd").GetComponent<UISprite>();
                Assert.True(UICamera.Click(button.gameObject));
                EngineLoop.Run(0.5f);
                Assert.Equal(20001, player.GetComponent<BaseAct>().SkillID);
                Assert.True(zombie.DataVo.hp < hp, "the skill's hit 0.3 s after the press");
                Assert.InRange(cd.fillAmount, 0.85f, 0.95f); // 5 s of cooldown

                Assert.True(UICamera.Click(button.gameObject));
                EngineLoop.Run(0.5f);
                // Half a second later, 1 s into the 5 s cooldown, the fill is near 0.8.
                Assert.InRange(cd.fillAmount, 0.75f, 0.85f); // pressed in its cooldown, it casts nothing
                EngineLoop.Run(4.2f);
                // 4.2 s more brings the time since the cast to 5.2 s, past the cooldown, so the
                // fill is 0.
                Assert.Equal(0f, cd.fillAmount);
                SceneManager.Instance.EnterHomeScence();
                FightTests.BackHome();
            });
            // Rebuilds the skill list from the equipped skills of the save that was put back.
            SkillManager.Instance.PlayerSkillList.Clear();
            SkillManager.Instance.GetEquipSkill();
        }

        /// <summary>
        /// Set by WithPlayer and the stage test; the Player helpers need it set first.
        /// </summary>
        static SkillModel model;

        static JsonData Handle(int cmd, int id, int type)
        {
            // Every command is sent as a CCMD15303 carrying id and type, whatever its number, then
            // 0.3 s of frames run.
            JsonData answer = JsonMapper.ToObject(LocalManager.Instance.HandleCMD(cmd, new CCMD15303 { id = id, type = type }));
            EngineLoop.Run(0.3f);
            return answer;
        }

        static string Text(string key)
        {
            return LanguageManager.Instance.GetValueByKey(key);
        }

        /// <summary>Sets a number of the saved player (they are kept offset by its random number).</summary>
        static void Player(string field, int value)
        {
            // For example, with PLAYER_RAND_NUM 12 a cash of 18 is stored as 30.
            model.PLAYER_INFO[field] = model.PLAYER_RAND_NUM + value;
        }

        static int Player(string field)
        {
            return int.Parse(model.PLAYER_INFO[field].ToString()) - model.PLAYER_RAND_NUM;
        }

        /// <summary>Runs a rule test on the in-process role, then puts its level, gold and cash back.</summary>
        static void WithPlayer(System.Action test)
        {
            InProcess.EnterHome();
            model = new SkillModel();
            int level = Player("level"), gold = Player("gold"), cash = Player("cash");
            try { test(); }
            finally
            {
                Player("level", level);
                Player("gold", gold);
                Player("cash", cash);
            }
        }

        static int Buy(int skillId)
        {
            // Cash is set to exactly one price, so the buy leaves 0; the id returned is that of
            // the new skill row, last in the answer.
            Player("cash", 18);
            JsonData answer = Handle(30016, skillId, 0);
            return int.Parse(answer["skills"][answer["skills"].Count - 1]["id"].ToString());
        }

        [Fact]
        public void OnBuySkillCostsEighteenCash()
        {
            WithPlayer(() =>
            {
                // 20 cash pays one skill and leaves 2, too few for the second, which adds no row.
                Player("cash", 20);
                JsonData answer = Handle(30016, 20003, 0);
                JsonData skill = answer["skills"][answer["skills"].Count - 1];
                Assert.Equal("20003", skill["skill_id"].ToString());
                Assert.Equal("1", skill["level"].ToString());
                Assert.Equal("0", skill["status"].ToString());
                Assert.Equal(2, Player("cash"));

                int owned = model.M("skill").Count;
                Assert.Equal(Text("CASH_NOT_ENOUGH"), Handle(30016, 20004, 0)["error"].ToString());
                Assert.Equal(owned, model.M("skill").Count);
                Assert.Equal(2, Player("cash"));
            });
        }

        [Fact]
        public void UpdateSkillNeedsThePlayersLevelANextLevelAndTheGold()
        {
            WithPlayer(() =>
            {
                int id = Buy(20002);
                JsonData skill = model.GetPlayerSkill(id);
                // At role level 1 the upgrade is refused before gold is checked.
                Player("level", 1);
                Assert.Equal(Text("ROLE_LEVEL_NOT_REACH"), Handle(15303, id, 2)["error"].ToString());

                Player("level", 5);
                // 999 gold and 9 cash are each one below the gold and cash price, so both upgrades
                // are refused and the skill stays at level 1.
                Player("gold", 999);
                Assert.Equal(Text("GOLD_NOT_ENOUGH"), Handle(15303, id, 2)["error"].ToString());
                Assert.Equal(999, Player("gold"));
                Player("cash", 9);
                Assert.Equal(Text("CASH_NOT_ENOUGH"), Handle(15303, id, 1)["error"].ToString());
                Assert.Equal("1", skill["level"].ToString());

                // Exactly 1000 gold pays the gold upgrade to level 2 and leaves 0.
                Player("gold", 1000);
                JsonData answer = Handle(15303, id, 2);
                Assert.Equal(Text("SKILL_UPDATE_SUCCESS"), answer["info"].ToString());
                Assert.Equal("2", answer["skills"][0]["level"].ToString());
                Assert.Equal(0, Player("gold"));

                // The saved row is set to level 5, which the handler answers as the top level.
                skill["level"] = 5;
                Player("level", 6);
                Assert.Equal(Text("SKILL_UPGRADE_IS_TOP"), Handle(15303, id, 2)["error"].ToString());
            });
        }

        [Fact]
        public void EquipSkillKeepsFourActiveSkillsEquipped()
        {
            WithPlayer(() =>
            {
                // Five skills are bought, plus a second row of 20005 for the duplicate check.
                int[] ids = { Buy(20001), Buy(20002), Buy(20003), Buy(20004), Buy(20005) };
                int same = Buy(20005);
                JsonData answer = null;
                foreach (int id in ids)
                {
                    answer = Handle(15303, id, 3);
                    Assert.Equal(Text("SKILL_EQUIP_SUCCESS"), answer["info"].ToString());
                }
                // Equipping the fifth active skill also unequips one, so the last answer lists two
                // rows: one at status 0 and one at status 1.
                Assert.Equal(2, answer["skills"].Count);
                Assert.Equal("0", answer["skills"][0]["status"].ToString());
                Assert.Equal("1", answer["skills"][1]["status"].ToString());
                int active = 0;
                BrateLix.Local.DB.MData skills = model.M("skill");
                for (int i = 0; i < skills.Count; i++)
                    if (skills[i]["status"].ToString() == "1" && SkillManager.Instance.SkillDic[int.Parse(skills[i]["skill_id"].ToString())].acttype == 1)
                        active++;
                Assert.Equal(4, active);

                // A second row of an equipped skill is refused; equip on an equipped row unequips
                // it, setting status 0.
                Assert.Equal(Text("SKILL_EQUIP_SAME"), Handle(15303, same, 3)["error"].ToString());
                Assert.Equal(Text("SKILL_UNEQUIP_SUCCESS"), Handle(15303, ids[4], 3)["info"].ToString());
                Assert.Equal("0", model.GetPlayerSkill(ids[4])["status"].ToString());
            });
        }
    }
}
