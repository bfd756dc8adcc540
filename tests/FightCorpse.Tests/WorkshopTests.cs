/*
 * Tests the home scene's workshop: the weapon rack's parts, polishing at the workbench, selling
 * and decomposing, composing stones on the shelf, and the ZhiZun pack of trial guns. The first
 * five tests script touches and clicks through Play.Home and read the resulting screens. The rest
 * run in process. They give goods with GoodsModel, seed the randnum-offset values with SetReal,
 * then check each Handle answer and the changed rows. Where the outcome rests on
 * UnityEngine.Random, Seed first fixes the draws.
 */
using System;
using System.Collections;
using System.Linq;
using BrateLix.Local;
using BrateLix.Net.Command;
using BrateLix.Net.Command.ClientCMD;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using LitJson;
using SDK.Pay;
using UnityEngine;
using Xunit;
using static FightCorpse.Tests.InProcess;

namespace FightCorpse.Tests
{
    /// <summary>
    /// The workshop of the home scene: weapon parts on the rack (WeaponWindow, 15301), polishing on the workbench
    /// (EquipPolishWindow, 15130), selling and decomposing (DecomposeWindow, 15306), composing materials on the shelf
    /// (MaterialWindow, 15307) and the ZhiZun pack of trial guns (DOverZJ, 30005).
    /// </summary>
    [Collection(InProcess.Collection)]
    public class WorkshopTests
    {
        /// <summary>
        /// Each script gets a new data folder with a role, so no test sees another's purchases.
        /// </summary>
        static string[] Home(params string[] lines)
        {
            return Play.Home(Play.DataFolderWithRole(), Play.NoServer(), lines);
        }

        const string Gold = "value0/labValue: ", Cash = "value1/labValue: ", Back = "click MainInfoWindow/Anchor_back/Container/btnBack";
        /// <summary>
        /// ABoughtTrialGunsPartsMoveOnTheWeaponRackForGold maps entry i to goods id 41000 + 100 *
        /// i; for example, 至尊霰弹枪 at index 1 maps to 41100.
        /// </summary>
        static readonly string[] TrialGuns = { "至尊突击步枪", "至尊霰弹枪", "至尊狙击枪", "雷神突击步枪", "雷神霰弹枪", "雷神狙击枪", "黄金突击步枪", "黄金霰弹枪", "黄金狙击枪" };

        [Fact]
        public void TheZhiZunPackShowsATrialGunWithItsGiftsAndGrantsNothingUnpaid()
        {
            // s[3] shows one of the nine guns with gifts of 10 强化石 and 2 of 50002, and no attack
            // of 0. s[4] holds a skill to show its tip. btnPay with no payment answered keeps the
            // pack open and gold at 5000, and btnClose then closes it.
            string[] s = Home("click HomeInfoWnd/Right/ZhiZun", "hold DOverZJ/skills/skill0 0.5 0 0", "click DOverZJ/btnPay", "click DOverZJ/btnClose");
            string name = s[3].Split("DOverZJ/labWeaponName: ")[1].Split('\n')[0];
            Assert.Contains(name, TrialGuns);
            Assert.Contains("DOverZJ/labMsg: 6元得一把三星至尊武器，另送强化材料", s[3]);
            Assert.Contains("DOverZJ/DaoJuList/50001/labCount: x10", s[3]);
            Assert.Contains("DOverZJ/DaoJuList/50002/labCount: x2", s[3]);
            Assert.DoesNotContain("攻击:0", s[3]);
            Assert.Contains("DOverZJ/btnPay/labPay: 购买", s[3]);
            Assert.Contains("SkillInfoTip/labName: ", s[4]);
            Assert.Contains("[DOverZJ]", s[5]);
            Assert.DoesNotContain("购买成功", s[5]);
            Assert.Contains(Gold + "5000", s[5]);
            Assert.DoesNotContain("[DOverZJ]", s[6]);
        }

        /// <summary>
        /// Taps the screen point of the named object's position through the main camera, then runs
        /// the engine for one second so the window opened by the tap appears.
        /// </summary>
        static void Touch(string name)
        {
            FingerGestures.Tap(Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position));
            EngineLoop.Run(1f);
        }

        [Fact]
        public void ABoughtTrialGunsPartsMoveOnTheWeaponRackForGold()
        {
            InProcess.EnterHome();
            string shown = InProcess.Click("HomeInfoWnd/Right/ZhiZun");
            // Reopens the pack up to 20 more times until its pay button shows, keeping that screen
            // for the gun lookup.
            for (int i = 0; i < 20 && !shown.Contains("DOverZJ/btnPay"); i++)
            {
                InProcess.Click("DOverZJ/btnClose");
                shown = InProcess.Click("HomeInfoWnd/Right/ZhiZun");
            }
            // Maps each TrialGuns name to 41000 + 100 * its index if shown, else 0, so Max yields
            // the shown gun; 至尊狙击枪 at index 2 gives 41200.
            int gun = TrialGuns.Select((n, i) => shown.Contains("labWeaponName: " + n) ? 41000 + 100 * i : 0).Max();
            // Answers the payment as paid for this one click. The finally turns it off again even
            // if the click throws, so later tests are not paid.
            PayManager.AnswerPaid = true;
            string bought;
            try { bought = InProcess.Click("DOverZJ/btnPay"); }
            finally { PayManager.AnswerPaid = false; }
            Assert.Contains("FlowFontTips/labMsg: 购买成功", bought);
            Assert.DoesNotContain("[DOverZJ]", bought);
            GoodsInfo trial = GoodsListManage.Instance.getOneTypeGoods(gun);
            // The bought gun comes with three filled entries in its '|'-separated holes, and the
            // gift adds at least 10 stones.
            Assert.Equal(3, trial.holes.Split('|').Count(h => h != "0"));
            Assert.True(GoodsListManage.Instance.GetGoodsCountById(50001) >= 10);

            int gold = Real(Player, "gold");
            // With 700 gold, unloading the first part for 600 leaves 100. That is too little for
            // the second part, whose refusal opens JinBiLiBao, which is then closed.
            SetReal(Player, "gold", 700);
            Touch("wangge01");
            string rack = InProcess.Click("WeaponWindow/Anchor/gunList/" + gun);
            Assert.Contains("WeaponWindow/Anchor/holes/hole0/labName: ", rack);
            Assert.Contains("（卸下花费600金币）", rack);
            Assert.Contains("WeaponWindow/Anchor/holes/hole3/labName: 4星开启", rack);
            string unloaded = InProcess.Click("WeaponWindow/Anchor/holes/hole0");
            Assert.Contains(Gold + "100", unloaded);
            Assert.Contains("WeaponWindow/Anchor/holes/hole0/labName: 空孔", unloaded);
            // holes holds goods row ids, so the unloaded part is looked up by the first hole's id.
            GoodsInfo part = GoodsListManage.Instance.getGoodsInfo(int.Parse(trial.holes.Split('|')[0]));
            Assert.Contains("WeaponWindow/Anchor/partList/" + part.goods_id, unloaded);
            Assert.Contains("FlowFontTips/labMsg: 金币不足", InProcess.Click("WeaponWindow/Anchor/holes/hole1"));
            InProcess.Click("JinBiLiBao/btnClose");

            // The rifle's property line before mounting, kept to check that the mounted part
            // changes it.
            string rifle = InProcess.Click("WeaponWindow/Anchor/gunList/40000").Split("WeaponWindow/Anchor/labProperty: ")[1].Split('\n')[0];
            string mounted = InProcess.Click("WeaponWindow/Anchor/partList/" + part.goods_id);
            Assert.DoesNotContain("labProperty: " + rifle + "\n", mounted);
            Assert.Contains("WeaponWindow/Anchor/labName: 制式步枪", mounted);
            // Mounting puts the part in the rifle's hole 0, takes it off the part list and costs
            // no gold.
            Assert.Contains("WeaponWindow/Anchor/holes/hole0/labName: " + part.name, mounted);
            Assert.DoesNotContain("WeaponWindow/Anchor/partList/" + part.goods_id, mounted);
            Assert.Contains(Gold + "100", mounted);
            // Puts back the gold that was read before the rack.
            SetReal(Player, "gold", gold);
            InProcess.Click("MainInfoWindow/Anchor_back/Container/btnBack");
        }

        [Fact]
        public void TheWorkbenchPolishesTheChosenGunForCashAndRefusesWithoutMaterial()
        {
            const string gun = "click EquipPolishWindow/Anchor/equipList/weaponBox/weaponList0/WeaponItem";
            // s[4] shows the rifle at quality 1. The material polish is refused with cash still
            // 100. The cash polish spends 10 and offers a new property, which btnReplace makes
            // current. A second cash polish raises the quality to 2, then Back closes the window.
            string[] s = Home("touch gongzuotai01", gun, "click EquipPolishWindow/Anchor/btnMaterial", "click EquipPolishWindow/Anchor/btnCash",
                "click EquipPolishWindow/Anchor/btnReplace", "click EquipPolishWindow/Anchor/btnCash", Back);
            Assert.Contains("EquipPolishWindow/Anchor/labTitle: 武器打磨", s[3]);
            Assert.Contains("EquipPolishWindow/Anchor/labName: 制式步枪", s[4]);
            Assert.Contains("EquipPolishWindow/Anchor/labQuality: 品质：1", s[4]);
            Assert.Contains("EquipPolishWindow/Anchor/labCost: 消耗：精炼强化石 x1 或 钻石10", s[4]);
            Assert.Contains("FlowFontTips/labMsg: 打磨材料不足", s[5]);
            Assert.Contains(Cash + "100", s[5]);
            Assert.Contains(Cash + "90", s[6]);
            Assert.Contains("EquipPolishWindow/Anchor/labNewPro: 新属性：", s[6]);
            Assert.DoesNotContain("labNewPro: 新属性：\n", s[6]);
            Assert.Contains("EquipPolishWindow/Anchor/labCost: 消耗：精炼强化石 x2 或 钻石20", s[6]); // polished once at quality 1: the next polish is quality 2's, 90 -> 70
            string pro = s[6].Split("labNewPro: 新属性：")[1].Split('\n')[0];
            Assert.Contains("EquipPolishWindow/Anchor/labPolishPro: 属性：" + pro, s[7]);
            Assert.Contains("EquipPolishWindow/Anchor/labQuality: 品质：2", s[8]);
            Assert.Contains(Cash + "70", s[8]);
            Assert.DoesNotContain("[EquipPolishWindow]", s[9]);
        }

        [Fact]
        public void GoodsAreSoldByNumberAndGunsDecomposedIntoMaterials()
        {
            // Buying the 40300 gun (3000) and a 强化石 (200) leaves 1800 gold. Selling the stone
            // allows only 1-1: 0 is rejected with the input window kept, 2 is more than held, and
            // 1 sells for 20 (1800 -> 1820). Goods 50098 cannot be decomposed, while the gun can.
            string[] s = Home("click HomeInfoWnd/Bottom/Weapon", "click EnhanceItem1/BagWeapon/btnBuy", "click EnhanceItem4/BagItem1/btnBuy",
                "click BagBgWindow/Anchor/btnClose", "touch zuozi01", "click EquipPolishWindow/Anchor/equipList/btnDsty",
                "click DecomposeWindow/Anchor/goodsList/50001", "click DecomposeWindow/Anchor/btnSell", "type InPutNumWin/Anchor/txtNum 0", "click InPutNumWin/Anchor/OkBtn",
                "type InPutNumWin/Anchor/txtNum 2",
                "click InPutNumWin/Anchor/OkBtn", "type InPutNumWin/Anchor/txtNum 1", "click InPutNumWin/Anchor/OkBtn",
                "click DecomposeWindow/Anchor/goodsList/50098", "click DecomposeWindow/Anchor/btnDecompose",
                "click DecomposeWindow/Anchor/goodsList/40300", "click DecomposeWindow/Anchor/btnDecompose");
            Assert.Contains("DecomposeWindow/Anchor/goodsList/40300", s[8]);
            Assert.Contains("DecomposeWindow/Anchor/labName: 强化石 x1", s[9]);
            Assert.Contains("DecomposeWindow/Anchor/labPrice: 售价：20", s[9]);
            Assert.Contains("InPutNumWin/Anchor/labLimit: 1-1", s[10]);
            Assert.Contains("FlowFontTips/labMsg: 输入不合法", s[12]);
            Assert.Contains("InPutNumWin", s[12]);
            Assert.Contains("FlowFontTips/labMsg: 最多出售1个", s[14]);
            Assert.Contains(Gold + "1800", s[14]);
            Assert.Contains("FlowFontTips/labMsg: 出售成功", s[16]);
            Assert.Contains(Gold + "1820", s[16]);
            Assert.DoesNotContain("goodsList/50001", s[16]);
            Assert.Contains("FlowFontTips/labMsg: 该物品不能分解", s[18]);
            Assert.Contains("DecomposeWindow/Anchor/labName: 突击步枪 x1", s[19]);
            Assert.Contains("FlowFontTips/labMsg: 分解成功", s[20]);
            Assert.DoesNotContain("goodsList/40300", s[20]);
            // The material is drawn and may be doubled, so any of four outcomes passes.
            Assert.True(s[20].Contains("goodsList/50001/labCount: 3") || s[20].Contains("goodsList/50001/labCount: 6")
                || s[20].Contains("goodsList/50002/labCount: 1") || s[20].Contains("goodsList/50002/labCount: 2"));
            Assert.Contains("EquipPolishWindow", s[20]);
        }

        [Fact]
        public void TheShelfComposesThreeStonesIntoARefinedOne()
        {
            const string buyStone = "click EnhanceItem4/BagItem1/btnBuy";
            // Two stones (5000 -> 4600) are refused, since three are needed. After Back, a third
            // stone (4400) makes x3, and composing spends them and 100 gold (4300), leaving one
            // 50002.
            string[] s = Home("click HomeInfoWnd/Bottom/Weapon", buyStone, buyStone, "click BagBgWindow/Anchor/btnClose", "touch jiazi01",
                "click MaterialWindow/Anchor/materialList/50001", "click MaterialWindow/Anchor/btnCompose", Back,
                "click HomeInfoWnd/Bottom/Weapon", buyStone, "click BagBgWindow/Anchor/btnClose", "touch jiazi01",
                "click MaterialWindow/Anchor/materialList/50001", "click MaterialWindow/Anchor/btnCompose");
            Assert.Contains("MaterialWindow/Anchor/labTitle: 材料合成", s[7]);
            Assert.Contains("MaterialWindow/Anchor/labName: 强化石 x2", s[8]);
            Assert.Contains("MaterialWindow/Anchor/labCompose: 3个合成1个精炼强化石，花费100金币", s[8]);
            Assert.Contains("FlowFontTips/labMsg: 材料数量不足", s[9]);
            Assert.Contains(Gold + "4600", s[9]);
            Assert.Contains("MaterialWindow/Anchor/labName: 强化石 x3", s[15]);
            Assert.Contains("FlowFontTips/labMsg: 合成成功", s[16]);
            Assert.Contains(Gold + "4300", s[16]);
            Assert.DoesNotContain("materialList/50001", s[16]);
            Assert.Contains("MaterialWindow/Anchor/materialList/50002/labCount: 1", s[16]);
        }



        /// <summary>
        /// Returns the key's value as a string, or null when the answer lacks the key.
        /// </summary>
        static string Answer(JsonData answer, string key)
        {
            return ((IDictionary)answer).Contains(key) ? answer[key].ToString() : null;
        }

        static JsonData Player { get { return BaseModle.StaticM("player"); } }

        /// <summary>
        /// The goods row with this row id, or null when there is none, as after a decompose removes
        /// the gun.
        /// </summary>
        static JsonData Goods(int id)
        {
            JsonData rows = BaseModle.StaticM("goods");
            for (int i = 0; i < rows.Count; i++)
                if (Int(rows[i]["id"]) == id) return rows[i];
            return null;
        }


        /// <summary>
        /// Stores the value plus the row's randnum, the form that Real reads back; with randnum 5,
        /// gold 300 is stored as 305.
        /// </summary>
        static void SetReal(JsonData row, string field, int value)
        {
            row[field] = value + Int(row["randnum"]);
        }

        /// <summary>How many of a goods the save holds in the bag.</summary>
        static int Count(int goodsId)
        {
            JsonData rows = BaseModle.StaticM("goods");
            int count = 0;
            for (int i = 0; i < rows.Count; i++)
                if (Int(rows[i]["goods_id"]) == goodsId && Int(rows[i]["location"]) == 4) count += Real(rows[i], "num");
            return count;
        }

        /// <summary>Gives goods as the local save's models do; the row's id.</summary>
        static int Give(string goods, int num = 1)
        {
            // Gives into location "4", the bag location that Count sums over, and returns the new
            // row's id.
            return new GoodsModel().give_goods(goods, "4", num);
        }

        [Fact]
        public void PartsMountForFreeAndUnloadForTheGoldOfTheirStar()
        {
            InProcess.EnterHome();
            int gun = Give("41000"), part = Give("50101|2"), other = Give("50103");
            // type 1 mounts pid into hole hole_num of gid, and type 2 unloads it.
            CCMD15301 mount = new CCMD15301 { type = 1, gid = gun, pid = part, hole_num = 1 };
            SetReal(Player, "gold", 300);
            Assert.Null(Answer(Handle(15301, mount), "error"));
            // holes lists the row id in each of the four holes, with 0 for empty, and parts names
            // the mounted goods. The part's row moves to location 0, and mounting costs nothing.
            Assert.Equal("0|" + part + "|0|0", Goods(gun)["holes"].ToString());
            Assert.Equal("50101", Goods(gun)["parts"].ToString());
            Assert.Equal(0, Int(Goods(part)["location"]));
            Assert.Equal(300, Real(Player, "gold"));

            // the part's star 2 costs 400 gold to unload
            CCMD15301 unload = new CCMD15301 { type = 2, gid = gun, pid = part, hole_num = 1 };
            Assert.Equal("金币不足", Answer(Handle(15301, unload), "error"));
            Assert.Equal("0|" + part + "|0|0", Goods(gun)["holes"].ToString());
            Assert.Equal(0, Int(Goods(part)["location"]));
            Assert.Equal(300, Real(Player, "gold"));

            SetReal(Player, "gold", 1000);
            // 1000 - 400 = 600; the hole empties and the part returns to the bag at location 4.
            Assert.Null(Answer(Handle(15301, unload), "error"));
            Assert.Equal("0|0|0|0", Goods(gun)["holes"].ToString());
            Assert.Equal(4, Int(Goods(part)["location"]));
            Assert.Equal(600, Real(Player, "gold"));

            // Mounting into hole 0 fills the first place of holes, and parts names the new part.
            Handle(15301, new CCMD15301 { type = 1, gid = gun, pid = other, hole_num = 0 });
            Assert.Equal(other + "|0|0|0", Goods(gun)["holes"].ToString());
            Assert.Equal("50103", Goods(gun)["parts"].ToString());
        }

        /// <summary>Seeds the random numbers with the first seed whose draws pass the test.</summary>
        static void Seed(Func<bool> draws)
        {
            // Tries seeds from 0 up until draws returns true, then sets that seed again. draws
            // must make the same Random calls, in the same order, as the code under test.
            for (int seed = 0; ; seed++)
            {
                UnityEngine.Random.seed = seed;
                if (!draws()) continue;
                UnityEngine.Random.seed = seed;
                return;
            }
        }

        [Fact]
        public void PolishGoodsRaisesTheQualityAfterItsCountAndPaysItsCost()
        {
            InProcess.EnterHome();
            int gun = Give("41100");
            JsonData row = Goods(gun);
            CCMD15130 cash = new CCMD15130 { gid = gun, type = 2 }, material = new CCMD15130 { gid = gun, type = 1 };
            // One cash polish at quality 1 costs 10 (15 -> 5). It keeps quality 1, sets polish_num
            // to 1 and stores a pending new property as field|number.
            SetReal(Player, "cash", 15);

            Assert.Null(Answer(Handle(15130, cash), "error"));
            Assert.Equal(1, Int(row["quality"]));
            Assert.Equal(1, Int(row["polish_num"]));
            Assert.Equal(5, Real(Player, "cash"));
            Assert.Matches(@"^(attack|hit|crit|bullet_num)\|\d+$", row["new_polish_pro"].ToString());

            // quality 1 is polished once (polishCount 1): the next polish raises it and costs quality 2's 20 cash
            Assert.Equal("钻石不足", Answer(Handle(15130, cash), "error"));
            Assert.Equal(1, Int(row["quality"]));
            // 25 - 20 = 5; the quality rises to 2 and polish_num restarts at 0.
            SetReal(Player, "cash", 25);
            Handle(15130, cash);
            Assert.Equal(2, Int(row["quality"]));
            Assert.Equal(0, Int(row["polish_num"]));
            Assert.Equal(5, Real(Player, "cash"));

            // material polish at quality 2: two 精炼强化石
            int stones = Give("50002");
            // At quality 2, a material polish is refused with one 50002; with two, both are spent.
            SetReal(Goods(stones), "num", 1);
            Assert.Equal("打磨材料不足", Answer(Handle(15130, material), "error"));
            SetReal(Goods(stones), "num", 2);
            Handle(15130, material);
            Assert.Equal(0, Real(Goods(stones), "num"));
            Assert.Equal(1, Int(row["polish_num"]));

            string polished = row["new_polish_pro"].ToString();
            // type 3 makes the pending property the current polish_pro and clears the pending one.
            Handle(15130, new CCMD15130 { gid = gun, type = 3 });
            Assert.Equal(polished, row["polish_pro"].ToString());
            Assert.Equal(string.Empty, row["new_polish_pro"].ToString());
        }

        [Fact]
        public void OnDecomGoodsReturnsTheDrawnMaterialDoubledByChanceAndRemovesTheGun()
        {
            InProcess.EnterHome();
            int before = Count(50001);
            int gun = Give("41200|2");
            CCMD15306 decompose = new CCMD15306 { type = 2 };
            decompose.goodsIdList.Add(gun);
            decompose.goodsNumList.Add(1);
            // the draws of OnDecomGoods: the material (weights 70,30), then the double (10000 draws, 1000 of them double)
            Seed(() => UnityEngine.Random.Range(1, 101) <= 70 && UnityEngine.Random.Range(0, 10000) > 1000);
            JsonData answer = Handle(15306, decompose);
            Assert.Equal("分解成功", Answer(answer, "info"));
            // The first seed draws 50001 without doubling, giving 4 stones, and the gun's row is
            // removed.
            Assert.Equal("50001", answer["material"][0]["id"].ToString());
            Assert.Equal("4", answer["material"][0]["num"].ToString());
            Assert.Null(Goods(gun));
            Assert.Equal(before + 4, Count(50001));

            int second = Give("41200|2");
            decompose.goodsIdList[0] = second;
            // The second seed's material draw above 70 picks 50002, and its last draw doubles the
            // amount, also giving 4.
            Seed(() => UnityEngine.Random.Range(1, 101) > 70 && UnityEngine.Random.Range(1, 31) > 0 && UnityEngine.Random.Range(0, 10000) <= 1000);
            answer = Handle(15306, decompose);
            Assert.Equal("50002", answer["material"][0]["id"].ToString());
            Assert.Equal("4", answer["material"][0]["num"].ToString());

            decompose.goodsIdList[0] = Give("50101");
            Assert.Equal("该物品不能分解", Answer(Handle(15306, decompose), "error"));
        }

        [Fact]
        public void OnSaleGoodsPaysEachUnitSold()
        {
            InProcess.EnterHome();
            // Two of three stones sold at 20 each: gold rises by 40 and one stone is left.
            int stones = Give("50001"), gold = Real(Player, "gold");
            SetReal(Goods(stones), "num", 3);
            CCMD15306 sell = new CCMD15306 { type = 1 };
            sell.goodsIdList.Add(stones);
            sell.goodsNumList.Add(2);
            Assert.Equal("出售成功", Answer(Handle(15306, sell), "info"));
            Assert.Equal(gold + 40, Real(Player, "gold"));
            Assert.Equal(1, Real(Goods(stones), "num"));
        }

        [Fact]
        public void OnComposeGoodsSpendsNumTimesTheMaterialsAndGold()
        {
            InProcess.EnterHome();
            int stones = Give("50001"), refined = Count(50002);
            SetReal(Goods(stones), "num", 7);
            SetReal(Player, "gold", 150);
            // With seven stones, num 3 needs 9 and is refused. num 2 needs 6 stones and 200 gold,
            // so 150 gold is refused. Both refusals keep all seven stones.
            CCMD15307 compose = new CCMD15307 { id = stones, num = 3 };
            Assert.Equal("材料数量不足", Answer(Handle(15307, compose), "error"));
            compose.num = 2;
            Assert.Equal("金币不足", Answer(Handle(15307, compose), "error"));
            Assert.Equal(7, Real(Goods(stones), "num"));

            SetReal(Player, "gold", 250);
            // With 250 gold, 250 - 200 = 50, stones go 7 - 6 = 1, and the bag gains two more
            // 50002.
            Assert.Equal("合成成功", Answer(Handle(15307, compose), "info"));
            Assert.Equal(1, Real(Goods(stones), "num"));
            Assert.Equal(50, Real(Player, "gold"));
            Assert.Equal(refined + 2, Count(50002));
        }
    }
}
