/*
 * LitJson JsonData subclass used as a small in-memory table whose rows are array elements. where
 * stores an equality filter that find and select apply, and order returns a copy sorted by an
 * integer field. Save registers the instance under its name in BaseModle.saveDataList. The
 * remaining classes are field layouts for attributes, dungeon records, goods and level data, with
 * numbered ProtoBuf member tags.
 */
using UnityEngine;
using System.Collections;
using BrateLix.Local.DB;
using System.Collections.Generic;
using BrateLix.Local;
using LitJson;
using System;

namespace BrateLix.Local.DB
{
    /// <summary>
    /// 自定义数据类型
    /// </summary>
    public class MData : JsonData
    {
        /// <summary>
        /// Key under which Save stores this instance in BaseModle.saveDataList.
        /// </summary>
        public string name;
        /// <summary>
        /// 过滤前规则
        /// </summary>
        private JsonData htwhere;
        /// <summary>
        /// 排序字段
        /// </summary>
        static string order_fieldname = string.Empty;

        /// <summary>
        /// Count depends on this: when base ToJson returns an empty string, Count returns 0 instead
        /// of asking the base.
        /// </summary>
        public bool IsNull
        {
            get
            {
                return base.ToJson() == string.Empty;
            }
        }
        /// <summary>
        /// 过滤一级键值对
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        public MData @where(JsonData @where)
        {
            // Returns this so calls can chain, as in data.where(f).select(). The filter stays on
            // the instance for later find and select calls until it is replaced.
            htwhere = @where;
            return this;
        }
        /// <summary>
        /// 返回符合规则的第一个数据
        /// </summary>
        /// <returns></returns>
        public JsonData find()
        {
            // Linear scan that returns the first matching row, or null if none match. With no
            // filter set, it returns the first element.
            for (int i = 0; i < Count; i++)
            {
                JsonData item = this[i];
                if (Checkwhere(item))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 选取所有数据
        /// </summary>
        /// <returns></returns>
        public MData select()
        {
            // The result is a fresh MData with no name and no filter set; rows go in in their
            // original order.
            MData mda = new MData();
            for (int i = 0; i < Count; i++)
            {
                JsonData item = this[i];
                if (Checkwhere(item))
                {
                    mda.AddData(item);
                }
            }
            return mda;
        }
        /// <summary>
        /// 对一级内容排序
        /// </summary>
        /// <param name="fieldname">Fieldname.</param>
        public MData order(string fieldname)
        {
            // The field is static, so it holds the last field name used by any instance; the
            // static comparer reads it during the sort.
            order_fieldname = fieldname;
            MData mda = new MData();
          
            List<JsonData> jslist = new List<JsonData>();
            for (int i = 0; i < Count; i++)
            {
                jslist.Add(this[i]);
            }
            jslist.Sort(SortCompare);

            foreach (var item in jslist)
            {
                mda.AddData(item);
            }
            return mda;
        }
        /// <summary>
        /// 比较数组中2个的大小
        /// </summary>
        /// <param name="data1"></param>
        /// <param name="data2"></param>
        /// <returns></returns>
        static int SortCompare(JsonData data1, JsonData data2)
        {
            // The comparer returns -1 only when the first value is smaller, otherwise 1, and never
            // 0. Comparing 3 with 5 gives -1, 5 with 3 gives 1, and 4 with 4 gives 1. Values are
            // read as text through int.Parse, which throws on non-integer fields.
            int result = 1;
            int f = int.Parse(data1[order_fieldname].ToString());
            int s = int.Parse(data2[order_fieldname].ToString());
            if (f < s)
            {
                result = -1;
            }
            return result;
        }

        private bool Checkwhere(JsonData ht)
        {
            if (htwhere != null)
            {
                // The filter is cast to IDictionary, so it must hold a JSON object. A row passes
                // only if every non-null filter value equals the row's field of the same key,
                // compared as lowercase text. For example, {"type":"A"} matches a row whose type
                // is "a"; null filter values are skipped.
                foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)htwhere)
                {
                    if (item.Value != null && item.Value.ToString().ToLower() != ht[item.Key.ToString()].ToString().ToLower())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public void Save()
        {
            // Adds or replaces, so saveDataList always maps name to the instance saved last.
            if (!BaseModle.saveDataList.ContainsKey(name))
            {
                BaseModle.saveDataList.Add(name, this);
            }
            else
            {
                BaseModle.saveDataList[name] = this;
            }
        }


        /// <summary>
        /// 添加数据 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isSave">是否需要保存到本地文件</param>
        /// <returns></returns>
        public int AddData(JsonData data, bool isSave)
        {
            // The first add turns the data into an array; later adds append.
            if (!IsArray)
            {
                SetJsonType(JsonType.Array);
            }

            Add(data);

            if (isSave)
            {
                Save();
            }

            // Returns 0 whatever was added.
            return 0;
        }
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int AddData(JsonData data)
        {
            // Adds without saving.
            return this.AddData(data, false);
        }

        /// <summary>
        /// 数组长度
        /// </summary>
        public int Count
        {

            get
            {
                if (IsNull)
                {
                    return 0;
                }
                return base.Count;
            }
        }

        /// <summary>
        /// Declared without override, so it runs only when called through an MData reference; calls
        /// through a JsonData reference reach the base method. For arrays it joins each item's JSON
        /// with commas inside brackets, so items {"a":1} and {"a":2} give [{"a":1},{"a":2}], and no
        /// items give "[]".
        /// </summary>
        public string ToJson()
        {
            if (IsArray)
            {
                string json = string.Empty;
                for (int i = 0; i < Count; i++)
                {
                    JsonData item = this[i];
                    if (json == string.Empty)
                    {
                        json = item.ToJson();
                    }
                    else
                    {
                        json += "," + item.ToJson();
                    }
                }

                json = "[" + json + "]";
                return json;
            }
            else
            {
                return base.ToJson();
            }


        }
    }

    /// <summary>
    /// 铺助属性
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class MAttribute
    {
        /// <summary>
        /// ProtoBuf tags run from 1 to 31 in declaration order; changing a number changes which
        /// field a serialized value maps to.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public int ant_penetration;
        [ProtoBuf.ProtoMember(2)]
        public int attack;
        [ProtoBuf.ProtoMember(3)]
        public int att_distan;
        [ProtoBuf.ProtoMember(4)]
        public int bullet_num;
        [ProtoBuf.ProtoMember(5)]
        public int cfq_anti;
        [ProtoBuf.ProtoMember(6)]
        public int crit;
        [ProtoBuf.ProtoMember(7)]
        public int crit_hurt;
        [ProtoBuf.ProtoMember(8)]
        public int def;
        [ProtoBuf.ProtoMember(9)]
        public int dodge;
        [ProtoBuf.ProtoMember(10)]
        public int energy;
        [ProtoBuf.ProtoMember(11)]
        public int euip_drop;
        [ProtoBuf.ProtoMember(12)]
        public int exp_get;
        [ProtoBuf.ProtoMember(13)]
        public int glod_get;
        [ProtoBuf.ProtoMember(14)]
        public int hit;
        [ProtoBuf.ProtoMember(15)]
        public int hp;
        [ProtoBuf.ProtoMember(16)]
        public int id;
        [ProtoBuf.ProtoMember(17)]
        public int jjbq_anti;
        [ProtoBuf.ProtoMember(18)]
        public int penetration;
        [ProtoBuf.ProtoMember(19)]
        public int player_id;
        [ProtoBuf.ProtoMember(20)]
        public int qjq_anti;
        [ProtoBuf.ProtoMember(21)]
        public int reload_speed;
        [ProtoBuf.ProtoMember(22)]
        public int sdq_anti;
        [ProtoBuf.ProtoMember(23)]
        public int skill_cd;
        [ProtoBuf.ProtoMember(24)]
        public int skill_effct_delay;
        [ProtoBuf.ProtoMember(25)]
        public int skill_effect_anti;
        [ProtoBuf.ProtoMember(26)]
        public int skill_tigger;
        [ProtoBuf.ProtoMember(27)]
        public int speed;
        [ProtoBuf.ProtoMember(28)]
        public int ten;
        [ProtoBuf.ProtoMember(29)]
        public int tjbq_anti;
        [ProtoBuf.ProtoMember(30)]
        public int weapon_speed;
        [ProtoBuf.ProtoMember(31)]
        public int wxcfq_anti;

    }


    /// <summary>
    /// 副本信息
    /// </summary>
    public class MFuben
    {
        /// <summary>
        /// Tags 1 to 9 follow declaration order.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public int city_id;
        [ProtoBuf.ProtoMember(2)]
        public String drop;
        [ProtoBuf.ProtoMember(3)]
        public int drop_id;
        [ProtoBuf.ProtoMember(4)]
        public int f_time;
        [ProtoBuf.ProtoMember(5)]
        public int id;
        [ProtoBuf.ProtoMember(6)]
        public int map_id;
        [ProtoBuf.ProtoMember(7)]
        public int player_id;
        [ProtoBuf.ProtoMember(8)]
        public string rand;
        [ProtoBuf.ProtoMember(9)]
        public int status;


    }

    /// <summary>
    /// 物品信息
    /// </summary>
    public class MPlayerGoodsVO
    {

        /// <summary>
        /// Tags 1 to 57 follow declaration order.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public int ant_penetration;
        [ProtoBuf.ProtoMember(2)]
        public int attack;
        [ProtoBuf.ProtoMember(3)]
        public int att_distan;
        [ProtoBuf.ProtoMember(4)]
        public int bullet_num;
        [ProtoBuf.ProtoMember(5)]
        public int cfq_anti;
        [ProtoBuf.ProtoMember(6)]
        public int crit;
        [ProtoBuf.ProtoMember(7)]
        public int crit_hurt;
        [ProtoBuf.ProtoMember(8)]
        public int def;
        [ProtoBuf.ProtoMember(9)]
        public int dodge;
        [ProtoBuf.ProtoMember(10)]
        public int energy;
        [ProtoBuf.ProtoMember(11)]
        public int euip_drop;
        [ProtoBuf.ProtoMember(12)]
        public int exp;
        [ProtoBuf.ProtoMember(13)]
        public int exp_get;
        [ProtoBuf.ProtoMember(14)]
        public int glod_get;
        [ProtoBuf.ProtoMember(15)]
        public int goods_id;
        [ProtoBuf.ProtoMember(16)]
        public string goods_name;
        [ProtoBuf.ProtoMember(17)]
        public int hit;
        [ProtoBuf.ProtoMember(18)]
        public string holes;
        [ProtoBuf.ProtoMember(19)]
        public int hp;
        [ProtoBuf.ProtoMember(20)]
        public int id;
        [ProtoBuf.ProtoMember(21)]
        public int isUpStar;
        [ProtoBuf.ProtoMember(22)]
        public int jjbq_anti;
        [ProtoBuf.ProtoMember(23)]
        public int level;
        [ProtoBuf.ProtoMember(24)]
        public int level_stren_num;
        [ProtoBuf.ProtoMember(25)]
        public int location;
        [ProtoBuf.ProtoMember(26)]
        public int max_exp;
        [ProtoBuf.ProtoMember(27)]
        public int max_stren;
        [ProtoBuf.ProtoMember(28)]
        public int motility;
        [ProtoBuf.ProtoMember(29)]
        public int mp;
        [ProtoBuf.ProtoMember(30)]
        public string new_polish_pro;
        [ProtoBuf.ProtoMember(31)]
        public int num;
        [ProtoBuf.ProtoMember(32)]
        public string parts;
        [ProtoBuf.ProtoMember(33)]
        public int penetration;
        [ProtoBuf.ProtoMember(34)]
        public int player_id;
        [ProtoBuf.ProtoMember(35)]
        public int polish_num;
        [ProtoBuf.ProtoMember(36)]
        public string polish_pro;
        [ProtoBuf.ProtoMember(37)]
        public int qjq_anti;
        [ProtoBuf.ProtoMember(38)]
        public int quality;
        [ProtoBuf.ProtoMember(39)]
        public string randpro;
        [ProtoBuf.ProtoMember(40)]
        public int reload_speed;
        [ProtoBuf.ProtoMember(41)]
        public int sdq_anti;
        [ProtoBuf.ProtoMember(42)]
        public int sell_price;
        [ProtoBuf.ProtoMember(43)]
        public int skillId;
        [ProtoBuf.ProtoMember(44)]
        public int skill_cd;
        [ProtoBuf.ProtoMember(45)]
        public int skill_effct_delay;
        [ProtoBuf.ProtoMember(46)]
        public int skill_effect_anti;
        [ProtoBuf.ProtoMember(47)]
        public int skill_tigger;
        [ProtoBuf.ProtoMember(48)]
        public int speed;
        [ProtoBuf.ProtoMember(49)]
        public int star;
        [ProtoBuf.ProtoMember(50)]
        public int stren_num;
        [ProtoBuf.ProtoMember(51)]
        public int subtype;
        [ProtoBuf.ProtoMember(52)]
        public int ten;
        [ProtoBuf.ProtoMember(53)]
        public int tired;
        [ProtoBuf.ProtoMember(54)]
        public int tjbq_anti;
        [ProtoBuf.ProtoMember(55)]
        public int type;
        [ProtoBuf.ProtoMember(56)]
        public int weapon_speed;
        [ProtoBuf.ProtoMember(57)]
        public int wxcfq_anti;

    }



    /// <summary>
    /// c#类
    /// 等级和经验
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class MPlayerLevelAndExp
    {
        /// <summary>
        /// Tags 1 to 31 follow declaration order; changing a number changes which field a
        /// serialized value maps to.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public int attack;
        [ProtoBuf.ProtoMember(2)]
        public int att_distan;
        [ProtoBuf.ProtoMember(3)]
        public int bullet_num;
        [ProtoBuf.ProtoMember(4)]
        public int cfq_anti;
        [ProtoBuf.ProtoMember(5)]
        public int crit;
        [ProtoBuf.ProtoMember(6)]
        public int crit_hurt;
        [ProtoBuf.ProtoMember(7)]
        public int def;
        [ProtoBuf.ProtoMember(8)]
        public int dodge;
        [ProtoBuf.ProtoMember(9)]
        public int energy;
        [ProtoBuf.ProtoMember(10)]
        public int euip_drop;
        [ProtoBuf.ProtoMember(11)]
        public int exp;
        [ProtoBuf.ProtoMember(12)]
        public int exp_get;
        [ProtoBuf.ProtoMember(13)]
        public int glod_get;
        [ProtoBuf.ProtoMember(14)]
        public int hit;
        [ProtoBuf.ProtoMember(15)]
        public int hp;

        [ProtoBuf.ProtoMember(16)]
        public int jjbq_anti;
        [ProtoBuf.ProtoMember(17)]
        public int level;

        [ProtoBuf.ProtoMember(18)]
        public int penetration;
        [ProtoBuf.ProtoMember(19)]
        public int qjq_anti;
        [ProtoBuf.ProtoMember(20)]
        public int reload_speed;
        [ProtoBuf.ProtoMember(21)]
        public int sdq_anti;
        [ProtoBuf.ProtoMember(22)]
        public int skill_cd;
        [ProtoBuf.ProtoMember(23)]
        public int skill_effct_delay;
        [ProtoBuf.ProtoMember(24)]
        public int skill_effect_anti;
        [ProtoBuf.ProtoMember(25)]
        public int skill_tigger;
        [ProtoBuf.ProtoMember(26)]
        public int speed;
        [ProtoBuf.ProtoMember(27)]
        public int ten;
        [ProtoBuf.ProtoMember(28)]
        public int tjbq_anti;
        [ProtoBuf.ProtoMember(29)]
        public int top;
        [ProtoBuf.ProtoMember(30)]
        public int weapon_speed;
        [ProtoBuf.ProtoMember(31)]
        public int wxcfq_anti;


    }
}
