/*
 * Tests the home scene's weapon library in two ways. The first five tests script touches and
 * clicks with Play.Home and read the text of the screens that follow. The rest run in process:
 * they send a command object through Handle or NetManager, then check the answer's info or error
 * and the save rows from BaseModle.StaticM. Rows hold money and counts offset by their randnum, so
 * SetReal writes these values and Real reads them. Each in-process test first calls EnterHome,
 * directly or through BuyWithStones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Characters;
using LitJson;
using UnityEngine;
using Xunit;
using static FightCorpse.Tests.InProcess;

namespace FightCorpse.Tests
{
    /// <summary>
    /// The weapon library (BagBgWindow) of the home scene: a page per gun of the shop rows 1-4, a page for the items
    /// 强化石 and 经验药水; buying (15019), equipping (15030), strengthening (15062), raising a star (15020) and the tips.
    /// </summary>
    [Collection(InProcess.Collection)]
    public class WeaponLibraryTests
    {
        /// <summary>
        /// Runs the lines on the given data folder with no server. The equip test calls it twice on
        /// one folder to see what the first run kept.
        /// </summary>
        static string[] Home(string data, params string[] lines)
        {
            return Play.Home(data, Play.NoServer(), lines);
        }

        const string Gold = "value0/labValue: ", Cash = "value1/labValue: ";

        [Fact]
        public void TheLibraryOpensFromTheMenuAndTheFurnitureAndClosesHome()
        {
            // As the asserts read, s[n + 2] is the screen after the n-th line. s[3], after
            // touching shubao01, shows the first page: the equipped rifle at attack 20,
            // EnhanceItem1's gun for sale at 3000, EnhanceItem3 locked, and the items. s[4], after
            // btnNext, has btnPrev. s[5] to s[8] alternate closed and open for the close button,
            // the Weapon menu button and the daojuxiangzi furniture.
            string[] s = Home(Play.DataFolderWithRole(), "touch shubao01", "click BagBgWindow/Anchor/btnNext", "click BagBgWindow/Anchor/btnClose",
                "click HomeInfoWnd/Bottom/Weapon", "click BagBgWindow/Anchor/btnClose", "touch daojuxiangzi");
            Assert.Contains("EnhanceItem0/BagWeapon/infoName: 制式步枪", s[3]);
            Assert.Contains("EnhanceItem0/BagWeapon/infoLab1: 20", s[3]);
            Assert.Contains("EnhanceItem0/StarAll/Star1 (sprite): star", s[3]);
            Assert.Contains("EnhanceItem0/BagWeapon/btnEquip/Label: 已 装 备", s[3]);
            Assert.Contains("EnhanceItem1/BagWeapon/btnBuy/cost: 3000", s[3]);
            Assert.DoesNotContain("EnhanceItem1/BagWeapon/infoLab1", s[3]);
            Assert.Contains("EnhanceItem3/BagWeapon/Lock (sprite): lock", s[3]);
            Assert.Contains("EnhanceItem4/BagItem1/infoName: 强化石", s[3]);
            Assert.Contains("EnhanceItem4/BagItem2/labHas: 拥有：2", s[3]);
            Assert.DoesNotContain("BagBgWindow/Anchor/btnPrev", s[3]);
            Assert.Contains("BagBgWindow/Anchor/btnPrev", s[4]);
            Assert.DoesNotContain("[BagBgWindow]", s[5]);
            Assert.Contains("[BagBgWindow]", s[6]);
            Assert.DoesNotContain("[BagBgWindow]", s[7]);
            Assert.Contains("[BagBgWindow]", s[8]);
        }

        [Fact]
        public void BuyingWithTooLittleGoldOrCashOpensItsPackWhichGrantsNothingUnpaid()
        {
            // Gold starts at 5000 and cash at 100. EnhanceItem2's gun and the second item cost
            // more than that, so each buy shows its shortage tip and opens JinBiLiBao or
            // ZuanShiLiBao, whose btnGet without a payment changes neither amount. EnhanceItem1's
            // gun then costs 3000 (5000 -> 2000) and a 强化石 costs 200 (2000 -> 1800).
            string[] s = Home(Play.DataFolderWithRole(), "click HomeInfoWnd/Bottom/Weapon", "click EnhanceItem2/BagWeapon/btnBuy", "click JinBiLiBao/btnGet",
                "click JinBiLiBao/btnClose", "click EnhanceItem4/BagItem2/btnBuy", "click ZuanShiLiBao/btnGet", "click ZuanShiLiBao/btnClose",
                "click EnhanceItem1/BagWeapon/btnBuy", "click EnhanceItem4/BagItem1/btnBuy");
            Assert.Contains("FlowFontTips/labMsg: 金币不足", s[4]);
            Assert.Contains("JinBiLiBao/goodsList/WeaponItem/labCount:  x50000", s[4]);
            Assert.Contains("[JinBiLiBao]", s[5]);
            Assert.Contains(Gold + "5000", s[5]);
            Assert.Contains("FlowFontTips/labMsg: 钻石不足", s[7]);
            Assert.Contains("[ZuanShiLiBao]", s[8]);
            Assert.Contains(Cash + "100", s[8]);
            Assert.DoesNotContain("购买成功", s[8]);
            Assert.Contains("FlowFontTips/labMsg: 购买成功", s[10]);
            Assert.Contains(Gold + "2000", s[10]);
            Assert.Contains("EnhanceItem1/BagWeapon/btnEquip/Label: 装  备", s[10]);
            Assert.Contains(Gold + "1800", s[11]);
            Assert.Contains("EnhanceItem4/BagItem1/labHas: 拥有：1", s[11]);
        }

        [Fact]
        public void AnEquippedGunReplacesThePreviousOneAndIsKept()
        {
            string data = Play.DataFolderWithRole();
            // s[5] follows the equip click and again[3] is the library reopened in a second run,
            // so both the swap of the labels and its saving are checked.
            string[] s = Home(data, "click HomeInfoWnd/Bottom/Weapon", "click EnhanceItem1/BagWeapon/btnBuy", "click EnhanceItem1/BagWeapon/btnEquip");
            string[] again = Home(data, "click HomeInfoWnd/Bottom/Weapon");
            foreach (string screen in new[] { s[5], again[3] })
            {
                Assert.Contains("EnhanceItem1/BagWeapon/btnEquip/Label: 已 装 备", screen);
                Assert.Contains("EnhanceItem0/BagWeapon/btnEquip/Label: 装  备", screen);
            }
        }

        [Fact]
        public void StrengthenIsRefusedUntilLevelAndMaterialsAllowItThenRaisesTheGun()
        {
            // s[4] shows the rifle at +0: attack 20, one 强化石 and 500 gold. s[5] is refused for
            // role level and offers UseDaoJuWin, whose btnOK brings level 2. s[8] is then refused
            // for materials, and the WeaponUpLevelLiBao pack grants nothing unpaid; the trailing
            // \n proves the title has no +1. A bought stone (5000 -> 4800) gives 1/1, and s[15]
            // succeeds: attack 23, gold 4300, and the next level needs two stones.
            string[] s = Home(Play.DataFolderWithRole(), "click HomeInfoWnd/Bottom/Weapon", "click EnhanceItem0/BagWeapon/btnUp",
                "click StrengthenWindow/LeftConent/buttons/btnStreng1", "click UseDaoJuWin/Anchor/btnOK", "click UseDaoJuWin/Anchor/btnClose",
                "click StrengthenWindow/LeftConent/buttons/btnStreng1", "click StrengthenWindow/LeftConent/buttons/btnStreng2", "click WeaponUpLevelLiBao/btnGet",
                "click WeaponUpLevelLiBao/btnClose", "click StrengthenWindow/btnClose", "click EnhanceItem4/BagItem1/btnBuy",
                "click EnhanceItem0/BagWeapon/btnUp", "click StrengthenWindow/LeftConent/buttons/btnStreng1");
            Assert.Contains("StrengthenWindow/40000/txtTitle: 制式步枪", s[4]);
            Assert.Contains("pro/pro1/labName: 攻击", s[4]);
            Assert.Contains("pro/pro1/labOPro: 20", s[4]);
            Assert.Contains("pro/pro1/labNPro: 22", s[4]);
            Assert.Contains("materials/50001/txtItem1: 0/1", s[4]);
            Assert.Contains("buttons/labUGold1: 500", s[4]);
            Assert.Contains("FlowFontTips/labMsg: 角色等级不足", s[5]);
            Assert.Contains("[UseDaoJuWin]", s[5]);
            Assert.Contains("UseDaoJuWin/Anchor/labLevel: 等级：2", s[6]);
            Assert.Contains("FlowFontTips/labMsg: 强化材料不足", s[8]);
            Assert.Contains("[WeaponUpLevelLiBao]", s[10]);
            Assert.Contains("StrengthenWindow/40000/txtTitle: 制式步枪\n", s[10]);
            Assert.Contains(Gold + "4800", s[13]);
            Assert.Contains("materials/50001/txtItem1: 1/1", s[14]);
            Assert.Contains("FlowFontTips/labMsg: 强化成功", s[15]);
            Assert.Contains("StrengthenWindow/40000/txtTitle: 制式步枪 +1", s[15]);
            Assert.Contains("pro/pro1/labOPro: 23", s[15]);
            Assert.Contains("StrengthenWindow/SmallTip/labMessage: 攻击 +3", s[15]);
            Assert.Contains("materials/50001/txtItem1: 0/2", s[15]);
            Assert.Contains(Gold + "4300", s[15]);
            Assert.Contains("EnhanceItem0/BagWeapon/infoLab1: 23", s[15]);
        }

        [Fact]
        public void TheGunsAndTheMaterialsIconsShowTheirTips()
        {
            // s[5] follows the click on the gun icon 40000 and s[6] the tip's close. s[7] follows
            // the 50001 material icon, which shows the item in WeaponTip.
            string[] s = Home(Play.DataFolderWithRole(), "click HomeInfoWnd/Bottom/Weapon", "click EnhanceItem0/BagWeapon/btnUp",
                "click StrengthenWindow/40000", "click WeaponTip/btnClose", "click StrengthenWindow/LeftConent/materials/50001");
            Assert.Contains("WeaponTip/labName: 制式步枪", s[5]);
            Assert.Contains("WeaponTip/Star/Star1 (sprite): star", s[5]);
            Assert.Contains("WeaponTip/labProperty: 攻击:20 / 射程:10 / 弹夹:30", s[5]);
            Assert.DoesNotContain("[WeaponTip]", s[6]);
            Assert.Contains("WeaponTip/labName: 强化石", s[7]);
            Assert.Contains("WeaponTip/labIntro: 强化武器所需的材料", s[7]);
        }



        /// <summary>
        /// Returns the key's value as a string, or null when the answer lacks the key, so a missing
        /// error reads as null.
        /// </summary>
        static string Answer(JsonData answer, string key)
        {
            return ((IDictionary)answer).Contains(key) ? answer[key].ToString() : null;
        }

        static JsonData Player { get { return BaseModle.StaticM("player"); } }

        /// <summary>The first of the rows (the local save's goods table by default) that matches.</summary>
        static JsonData Goods(Func<JsonData, bool> match, JsonData rows = null)
        {
            // With no rows given it searches the save's goods table; the strengthen test passes
            // the answer's goods instead to read the returned row.
            rows = rows ?? BaseModle.StaticM("goods");
            for (int i = 0; i < rows.Count; i++)
                if (match(rows[i])) return rows[i];
            return null;
        }

        static Func<JsonData, bool> Field(string name, int value)
        {
            return row => Int(row[name]) == value;
        }


        /// <summary>
        /// Stores the value plus the row's randnum, the form that Real reads back; with randnum 7,
        /// gold 300 is stored as 307.
        /// </summary>
        static void SetReal(JsonData row, string field, int value)
        {
            row[field] = value + Int(row["randnum"]);
        }

        /// <summary>
        /// Sends a 15019 buy for one shop row with the default type. Returns the id of the answer's
        /// first goods row, which the tests treat as the new goods.
        /// </summary>
        static int Buy(int shopId)
        {
            return Int(Handle(15019, new CCMD15019 { id = shopId })["goods"][0]["id"]);
        }

        [Fact]
        public void BuyShopGoodsPaysInTheCurrencyOfTheRowsType()
        {
            InProcess.EnterHome();
            SetReal(Player, "gold", 300);
            SetReal(Player, "cash", 100);
            // With 300 gold and 100 cash, row 6 with type 3 fails for cash and row 3 with type 2
            // fails for gold, and neither spends anything. Row 5 then costs 200 gold (300 -> 100).
            // With cash raised to 250, row 6 costs 200 cash (250 -> 50) and gold stays 100.
            Assert.Equal("钻石不足", Answer(Handle(15019, new CCMD15019 { id = 6, type = 3 }), "error"));
            Assert.Equal("金币不足", Answer(Handle(15019, new CCMD15019 { id = 3, type = 2 }), "error"));
            Assert.Equal(300, Real(Player, "gold"));
            Assert.Equal(100, Real(Player, "cash"));

            Assert.Equal("购买成功", Answer(Handle(15019, new CCMD15019 { id = 5, type = 2 }), "info"));
            Assert.Equal(100, Real(Player, "gold"));
            Assert.Equal(100, Real(Player, "cash"));
            SetReal(Player, "cash", 250);
            Assert.Equal("购买成功", Answer(Handle(15019, new CCMD15019 { id = 6, type = 3 }), "info"));
            Assert.Equal(100, Real(Player, "gold"));
            Assert.Equal(50, Real(Player, "cash"));
        }

        /// <summary>
        /// Collects every object named exactly name, walking depth-first from
        /// EngineLoop.RootObjects with an explicit stack; inactive children are visited too.
        /// </summary>
        static List<GameObject> Named(string name)
        {
            List<GameObject> found = new List<GameObject>();
            Stack<Transform> open = new Stack<Transform>(EngineLoop.RootObjects.Select(go => go.transform));
            while (open.Count > 0)
            {
                Transform t = open.Pop();
                if (t.name == name) found.Add(t.gameObject);
                for (int i = 0; i < t.childCount; i++) open.Push(t.GetChild(i));
            }
            return found;
        }

        /// <summary>
        /// Sends 15030 with equip 1 through NetManager rather than Handle, then runs the engine
        /// loop for one second so the answer is handled before the asserts.
        /// </summary>
        static void Equip(int gid)
        {
            NetManager.Instance.SendData(15030, new CCMD15030 { gid = gid, equip = 1 });
            EngineLoop.Run(1f);
        }

        [Fact]
        public void EquipGoodsSwapsTheGunsAndTheHomePlayerTakesTheNewOne()
        {
            InProcess.EnterHome();
            SetReal(Player, "gold", 3000);
            int gun = Buy(2);
            // The gun equipped at start. Location 1 marks it equipped and type 1 marks a gun;
            // after each swap the unequipped gun is back at location 4.
            JsonData old = Goods(row => Int(row["location"]) == 1 && Int(row["type"]) == 1);
            InProcess.Click("HomeInfoWnd/Bottom/Weapon");
            // Snapshot of the weapon objects taken before the swap, so Except later finds the one
            // the home player gains.
            List<GameObject> weapons = Named("weapon");

            Equip(gun);
            Assert.Equal(1, Int(Goods(Field("id", gun))["location"]));
            Assert.Equal(4, Int(old["location"]));
            // gunBodyId follows the equipped gun's goods_id: 40300 here, and old's goods_id after
            // the swap back.
            Assert.Equal(40300, RoleManager.Instance.roleBaseInfo.gunBodyId);
            Assert.Single(Named("weapon").Except(weapons));

            Equip(Int(old["id"]));
            Assert.Equal(4, Int(Goods(Field("id", gun))["location"]));
            Assert.Equal(1, Int(old["location"]));
            Assert.Equal(Int(old["goods_id"]), RoleManager.Instance.roleBaseInfo.gunBodyId);
            InProcess.Click("BagBgWindow/Anchor/btnClose");
        }

        /// <summary>Seeds the random numbers so that the strengthen roll (0 to 9999) is one that passes the test.</summary>
        static void SeedRoll(Predicate<int> roll)
        {
            // Tries seeds 0, 1, 2 and so on until the first Range(0, 10000) draw (0 to 9999)
            // passes roll. It then sets that seed again, so the strengthen code draws that same
            // number first.
            for (int seed = 0; ; seed++)
            {
                UnityEngine.Random.seed = seed;
                if (!roll(UnityEngine.Random.Range(0, 10000))) continue;
                UnityEngine.Random.seed = seed;
                return;
            }
        }

        /// <summary>Buys the gun of a shop row and a material 50001 with gold enough for both; the gun's id.</summary>
        static int BuyWithStones(int shopId)
        {
            InProcess.EnterHome();
            SetReal(Player, "gold", 10000);
            int gid = Buy(shopId);
            Buy(5);
            return gid;
        }

        [Fact]
        public void StrengthGoodsChecksMaximumLevelMaterialsGoldThenChance()
        {
            int gid = BuyWithStones(3);
            JsonData gun = Goods(Field("id", gid)), stones = Goods(Field("goods_id", 50001));
            int level = Real(Player, "level");
            CCMD15062 up = new CCMD15062 { gid = gid };

            // Each refusal is reached by clearing the check before it, so the order is: strengthen
            // count 5 is the maximum, then a gun level equal to the role's is refused while one
            // below passes, then no stones, then no gold. No refusal spends stones.
            SetReal(gun, "stren_num", 5);
            gun["level"] = level;
            SetReal(stones, "num", 0);
            SetReal(Player, "gold", 0);
            Assert.Equal("已强化到最高等级", Answer(Handle(15062, up), "error"));
            SetReal(gun, "stren_num", 2);
            Assert.Equal("角色等级不足", Answer(Handle(15062, up), "error"));
            gun["level"] = level - 1;
            Assert.Equal("强化材料不足", Answer(Handle(15062, up), "error"));
            SetReal(stones, "num", 10);
            Assert.Equal("金币不足", Answer(Handle(15062, up), "error"));
            Assert.Equal(10, Real(stones, "num"));

            // level 3 of a shotgun: 3 stones, 1500 gold, succeeds 8000 times in 10000
            SetReal(Player, "gold", 5000);
            int attack = Real(gun, "attack");
            // A roll above 8000 fails, yet stones (10 -> 7) and gold (5000 -> 3500) are still
            // spent. stren_num stays 2 and the returned row's attack is unchanged.
            SeedRoll(roll => roll > 8000);
            JsonData failed = Handle(15062, up);
            Assert.Equal("0", Answer(failed, "result"));
            Assert.Equal(2, Real(gun, "stren_num"));
            Assert.Equal(attack, Real(Goods(Field("id", gid), failed["goods"]), "attack"));
            Assert.Equal(3500, Real(Player, "gold"));
            Assert.Equal(7, Real(stones, "num"));

            // A roll of 8000 or less succeeds: stren_num becomes 3 and attack becomes floor(attack
            // * 1.1 + 1), so 20 would give 23. It costs another 3 stones and 1500 gold.
            SeedRoll(roll => roll <= 8000);
            Assert.Equal("1", Answer(Handle(15062, up), "result"));
            Assert.Equal(3, Real(gun, "stren_num"));
            Assert.Equal((int)Math.Floor(attack * 1.1f + 1f), Real(gun, "attack"));
            Assert.Equal(2000, Real(Player, "gold"));
            Assert.Equal(4, Real(stones, "num"));
        }

        [Fact]
        public void OnUpEquipStarSpendsItsMaterialsAndMultipliesTheStats()
        {
            int gid = BuyWithStones(1);
            JsonData gun = Goods(Field("id", gid)), stones = Goods(Field("goods_id", 50001));
            CCMD15020 up = new CCMD15020 { gid = gid };

            // One stone is short of the two a star up takes, and the refusal leaves star 1.
            SetReal(stones, "num", 1);
            Assert.Equal("升星材料不足", Answer(Handle(15020, up), "error"));
            Assert.Equal(1, Int(gun["star"]));

            SetReal(stones, "num", 5);
            int attack = Real(gun, "attack");
            Assert.Equal("升星成功", Answer(Handle(15020, up), "info"));
            Assert.Equal(2, Int(gun["star"]));
            Assert.Equal(3, Real(stones, "num"));
            // Two stones are spent (5 -> 3) and the attack rises to ceil(attack * 1.2).
            Assert.Equal((int)Math.Ceiling(attack * 1.2f), Real(gun, "attack"));

            // Star 5 is the maximum, refused even though 3 stones remain.
            gun["star"] = 5;
            Assert.Equal("已达到最高星级", Answer(Handle(15020, up), "error"));
        }
    }
}
