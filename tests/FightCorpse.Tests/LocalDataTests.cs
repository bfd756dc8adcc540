/*
 * Checks the local data layer directly in the shared in-process game: MData filtering, first
 * match, selection and ordering; BaseModle writing a table to the data folder, listing it in
 * table_sys and reading it back; and goods parsing, which removes the randnum offset from some
 * fields only.
 */
using System.Collections;
using System.IO;
using BrateLix.Local;
using BrateLix.Local.DB;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.BackPack;
using LitJson;
using UnityEngine;
using Xunit;

namespace FightCorpse.Tests
{
    /// <summary>The rules the local save rests on: MData queries, BaseModle's save and load, the randnum offset.</summary>
    [Collection(InProcess.Collection)]
    public class LocalDataTests
    {
        static readonly string Folder = InProcess.Folder;

        /// <summary>
        /// Points the engine at the shared folder before any test here touches BaseModle, even when
        /// these tests run before one that calls EnterHome.
        /// </summary>
        static LocalDataTests()
        {
            EngineLoop.DataFolder = Folder;
        }

        static JsonData Row(int id, int type, int lv)
        {
            JsonData row = new JsonData();
            row["id"] = id;
            row["type"] = type;
            row["lv"] = lv;
            return row;
        }

        [Fact]
        public void MDataWhereFindSelectOrder()
        {
            MData table = new MData();
            table.AddData(Row(1, 1, 30));
            table.AddData(Row(2, 2, 10));
            table.AddData(Row(3, 1, 20));

            JsonData query = new JsonData();
            // The query holds the string "1" while the rows hold the number 1, yet both type-1
            // rows match, so where does not require the same JSON type.
            query["type"] = "1";
            MData ones = table.where(query).select();
            Assert.Equal(2, ones.Count);
            Assert.Equal(1, (int)table.where(query).find()["id"]);

            query["type"] = 9;
            Assert.Null(table.where(query).find());
            Assert.Equal(0, table.where(query).select().Count);

            // ones keeps its two rows (ids 1 and 3, lv 30 and 20) even though query has changed
            // since. Ordering by lv puts id 3 first, so order sorts ascending.
            MData sorted = ones.order("lv");
            Assert.Equal(3, (int)sorted[0]["id"]);
            Assert.Equal(1, (int)sorted[1]["id"]);
        }

        [Fact]
        public void SavedTableIsEncryptedListedAndReadBack()
        {
            MData table = new MData();
            table["nickname"] = "勇者";
            table["gold"] = 5007;
            BaseModle.SaveData(table, "round_trip");

            string file = File.ReadAllText(Path.Combine(Folder, "round_trip.txt"));
            // The key name does not appear in the file's text, so the table is not written as
            // plain JSON.
            Assert.DoesNotContain("nickname", file);
            Assert.True(((IDictionary)BaseModle.LoadData("table_sys", true)).Contains("round_trip"));

            MData back = BaseModle.LoadData("round_trip", true);
            Assert.Equal("勇者", (string)back["nickname"]);
            Assert.Equal(5007, (int)back["gold"]);

            // LoadData's second argument chooses the decoding: false reads this plain JSON as it
            // is, and a missing table gives a null JsonData rather than an exception.
            File.WriteAllText(Path.Combine(Folder, "plain.txt"), "{\"gold\":12}");
            Assert.Equal(12, (int)BaseModle.LoadData("plain", false)["gold"]);
            Assert.True(BaseModle.LoadData("missing", false).IsNull);
        }

        [Fact]
        public void StoredNumbersLoseTheirRandnumOffset()
        {
            string[] keys = { "ant_penetration", "att_distan", "attack", "bullet_num", "cfq_anti", "crit", "crit_hurt", "def", "dodge", "energy",
                "euip_drop", "exp", "exp_get", "glod_get", "goods_id", "hit", "hp", "id", "isUpStar", "jjbq_anti", "level", "location", "max_exp",
                "motility", "mp", "num", "penetration", "polish_num", "qjq_anti", "quality", "reload_speed", "sdq_anti", "skillId", "skill_cd",
                "skill_effct_delay", "skill_effect_anti", "skill_tigger", "speed", "star", "stren_num", "subtype", "ten", "tired", "tjbq_anti",
                "type", "weapon_speed", "wxcfq_anti" };
            JsonData stored = new JsonData();
            foreach (string key in keys) stored[key] = 107;
            foreach (string key in new[] { "holes", "new_polish_pro", "parts", "polish_pro", "randpro" }) stored[key] = "";
            stored["randnum"] = 7;

            // Each number is stored as 100 + 7. num, attack and stren_num come back as 100, while
            // level and goods_id keep 107.
            GoodsInfo info = new BaseCommand().PaseGoodsInfo(stored);
            Assert.Equal(100, info.num);
            Assert.Equal(100, info.attack);
            Assert.Equal(100, info.stren_num);
            Assert.Equal(107, info.level);
            Assert.Equal(107, info.goods_id);
        }
    }
}
