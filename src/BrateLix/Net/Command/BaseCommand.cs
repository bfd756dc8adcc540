/*
 * Converts a server JSON response into client value objects and also keeps a small name-keyed
 * value store. CommonInfo reads "ssid" and then runs each section parser in turn. Each parser
 * checks for its own key and appends what it finds to a public list, so these lists grow across
 * calls on the same object. Many numeric stats have the response's "randnum" value subtracted, and
 * many player rates are then divided by 10000. Two parsers write into singleton managers instead
 * of fields, and ReadInt, ReadFloat and ReadString do the low-level reads for every parser.
 */
using System.Collections.Generic;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.DialyCheck;
using BrateLix.Scene.Friend.Vo;
using BrateLix.Scene.Skill;
using BrateLix.Scene.TrainCamp;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Friend;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.TuJian;
using LitJson;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// Base type for commands. The virtual paramData and PaseData let a derived command supply its
	/// own request parameters and response parsing, while CommonInfo, the section parsers and the
	/// Read helpers are shared by all commands.
	/// </summary>
	public class BaseCommand
	{
		/// <summary>
		/// Stays null until a response carries "ssid". A response without that key leaves the
		/// previous value in place.
		/// </summary>
		public string ssid;
		/// <summary>
		/// Filled from the response's "session_id" key, not a key named player_id. If the key is
		/// absent, the old value is kept.
		/// </summary>
		public string player_id;
        /// <summary>
        /// Replaced with a new object each time PasePlayerInfo runs, and set to null when the
        /// response has no "playerinfo", so callers must null-check it after CommonInfo.
        /// </summary>
        public PlayerBaseVo playerInfo;

		/// <summary>
		/// This list and the section lists below start empty and are only ever appended to. Nothing
		/// here clears them, so parsing two responses with one command object joins the entries of
		/// both responses.
		/// </summary>
		public List<GoodsInfo> goodsList = new List<GoodsInfo>();
        /// <summary>
        /// Filled from the "traingoods" array by PaseTrainGoodsList.
        /// </summary>
        public List<TrainGoodsVO> trainGoodsList = new List<TrainGoodsVO>();
        /// <summary>
        /// Filled from the top-level "skills" array, without the SkillManager lookup that
        /// PaseUserInfo applies.
        /// </summary>
        public List<SkillVo> skillList = new List<SkillVo>();

        /// <summary>
        /// The three friend lists come from "friend", "friend_recommond" and "friend_apply". Each
        /// array names its id key differently.
        /// </summary>
        public List<FriendVO> friendList = new List<FriendVO>();
        public List<FriendVO> friendRecommondList = new List<FriendVO>();
        public List<FriendVO> friendApplyList = new List<FriendVO>();

        /// <summary>
        /// Each entry's basic field comes from the goods catalog and is null for a goods_id the
        /// catalog does not know.
        /// </summary>
        public List<Scene.Shop.Vo.ShopGoodsVo> shopGoodsList = new List<Scene.Shop.Vo.ShopGoodsVo>();
        public List<Scene.Shop.Vo.CashShopVO> cashShopList = new List<Scene.Shop.Vo.CashShopVO>();

        public List<Scene.Task.TaskVO> taskList = new List<Scene.Task.TaskVO>();
        /// <summary>
        /// Holds only the "list" part of "dialycheck". Month and total day go to DialyCheckManager
        /// instead.
        /// </summary>
        public List<DialyCheckVO> dialyCheckList = new List<DialyCheckVO>();
        public List<OpenMapVO> openMapList = new List<OpenMapVO>();
        /// <summary>
        /// Maps goods_id to the total count received. PaseGotGoods sums repeated goods_id entries
        /// instead of replacing them.
        /// </summary>
        public Dictionary<int,int> gotGoodsDic = new Dictionary<int, int>();
        public List<FuBenAwardVO> fuBenAwardList = new List<FuBenAwardVO>();
        public List<TuJianVO> tuJianVOList = new List<TuJianVO>();
        /// <summary>
        /// Holds the trimmed "key" string of each element in the "newstep" array, in array order.
        /// </summary>
        public List<string> newStepList = new List<string>();

		/// <summary>
		/// Set by ReadError. Cleared to empty when a response has no "error" key, and left as it
		/// was when ReadError gets null.
		/// </summary>
		public string errorMsg = string.Empty;
        /// <summary>
        /// Set by ReadInfo only when a response has an "info" key. Otherwise it keeps the last
        /// message it received.
        /// </summary>
        public string infoMsg = string.Empty;

        /// <summary>
        /// Backing store for the SetValue/GetValue overloads. All three value types share one key
        /// space, so an int and a string set under the same name replace each other.
        /// </summary>
        Dictionary<string, object> data;

		public BaseCommand()
		{
			// Created here so the store is never null for the SetValue/GetValue overloads.
			data = new Dictionary<string, object>();
		}

		/// <summary>
		/// 设置对象值
		/// </summary>
		public void SetValue(string name, int value)
		{
			// Adds a new name or overwrites an existing one. Setting the same name twice keeps
			// only the latest value.
			if (!data.ContainsKey(name))
			{
				data.Add(name, value);
			}
			else
			{
				data[name] = value;
			}

		}

		/// <summary>
		/// 获取对象值，获取不到返回0
		/// </summary>
		public int GetValue(string name, int value)
		{
			// A name that was never set gives 0.
			if (!data.ContainsKey(name))
			{
				return 0;
			}
			else
			{
				// The cast unboxes the stored object, so a value stored through the ushort or
				// string overload throws InvalidCastException here. For example, (ushort)5 stored
				// and read back through this int overload throws.
				return (int)data[name];
			}

		}

		/// <summary>
		/// 设置对象值
		/// </summary>
		public void SetValue(string name, ushort value)
		{
			// Adds or overwrites the value; the boxed ushort can be read back only through the
			// ushort GetValue.
			if (!data.ContainsKey(name))
			{
				data.Add(name, value);
			}
			else
			{
				data[name] = value;
			}

		}

		/// <summary>
		/// 获取对象值，获取不到返回0
		/// </summary>
		public ushort GetValue(string name, ushort value)
		{
			// A name that was never set gives 0.
			if (!data.ContainsKey(name))
			{
				return 0;
			}
			else
			{
				// Unboxing must match the stored type exactly, so a value set through the int
				// overload throws InvalidCastException here, even a small one like 3.
				return (ushort)data[name];
			}

		}

		/// <summary>
		/// 设置对象值
		/// </summary>
		public void SetValue(string name, string value)
		{
			// Adds or overwrites the value; a null string is stored as null.
			if (!data.ContainsKey(name))
			{
				data.Add(name, value);
			}
			else
			{
				data[name] = value;
			}

		}

		/// <summary>
		/// 获取对象值，获取不到返回""
		/// </summary>
		public string GetValue(string name, string value)
		{
			// A name that was never set gives string.Empty.
			if (!data.ContainsKey(name))
			{
				return string.Empty;
			}
			else
			{
				// An int or ushort stored under this name makes the cast throw
				// InvalidCastException. A stored null comes back as null, not as string.Empty.
				return (string)data[name];
			}

		}

		/// <summary>
		/// 获取请求参数
		/// </summary>
        public virtual Dictionary<string,string> paramData()
		{

			// The base version returns null. A command with request parameters overrides this
			// method.
			return null;
		}
		/// <summary>
		/// 解析kv参数
		/// </summary>
        public virtual void PaseData(JsonData data)
		{

		}

		/// <summary>
		/// 解析基础值----所有请求返回都包含基础值
		/// </summary>
		/// <param name="data">Data.</param>
        public void CommonInfo(JsonData data)
		{
			// ssid is updated only when present, so a response without it keeps the earlier
			// session id.
			if (data.Contains("ssid"))
			{
				ssid = ReadString(data["ssid"]);
			}

			// Each parser below tests for its own key and does nothing when that key is absent,
			// except PasePlayerInfo, which sets playerInfo to null. PasePlayerInfo, PaseShopGoods
			// and the weapon-part mapping use GoodsListManage lookups, so the goods catalog must
			// be loaded before this runs for parts and shop items to resolve.
			PasePlayerInfo(data);
            PaseNewStepList(data);
            PaseGoodsList(data);
            PaseSkillList(data);
            PaseTrainGoodsList(data);
            PaseFriendList(data);
            PaseShopGoods(data);
            PaseCashShop(data);
            PaseTaskList(data);
            // PaseDialyCheckList and, below, PaseArenaNum write straight into singleton managers
            // rather than into fields of this command.
            PaseDialyCheckList(data);
            PaseopenMapList(data);
            PaseGotGoods(data);
            PasefuBenAwardList(data);
            PaseTuJianList(data);
            PaseArenaNum(data);
            
		}

        /// <summary>
        /// 解析物品详细信息
        /// </summary>
        public GoodsInfo PaseGoodsInfo(JsonData data)
        {
            // Builds a new GoodsInfo from one goods JSON object. It is used for the "goods"
            // section and for the goods inside "userinfo".
            GoodsInfo info = new GoodsInfo();
            // Stays 0 when the goods object has no "randnum", so all values pass through
            // unchanged.
            int dividerScale = 0;
            if(data.Contains("randnum"))
            {
                dividerScale = ReadInt(data["randnum"]);
            }
            // Each key below is read through the indexer without a Contains check, so every goods
            // object must carry all of them.
            info.id = ReadInt(data["id"]);
            info.location = ReadInt(data["location"]);
            info.type = ReadInt(data["type"]);
            info.subtype = ReadInt(data["subtype"]);
            info.goods_id = ReadInt(data["goods_id"]);
            // Stat-like fields have randnum subtracted. For example, randnum 7 and attack 157 give
            // attack 150. No division by 10000 happens here, unlike the player stats.
            info.num = ReadInt(data["num"])-dividerScale;
            info.parts = ReadString(data["parts"]);
            info.hp = ReadInt(data["hp"])-dividerScale;
            // mp and level, and later star, isUpStar, quality, energy, polish_num, exp, max_exp,
            // motility, tired and skillId, keep the raw server value without the subtraction.
            info.mp = ReadInt(data["mp"]);
            info.level = ReadInt(data["level"]);
            info.attack = ReadInt(data["attack"])-dividerScale;
            info.def = ReadInt(data["def"])-dividerScale;
            info.hit = ReadInt(data["hit"])-dividerScale;
            info.dodge = ReadInt(data["dodge"])-dividerScale;
            info.crit = ReadInt(data["crit"])-dividerScale;
            info.ten = ReadInt(data["ten"])-dividerScale;
            info.speed = ReadInt(data["speed"])-dividerScale;
            info.weapon_speed = ReadInt(data["weapon_speed"])-dividerScale;
            info.att_distan = ReadInt(data["att_distan"])-dividerScale;
            info.penetration = ReadInt(data["penetration"])-dividerScale;
            info.ant_penetration = ReadInt(data["ant_penetration"])-dividerScale;
            info.bullet_num = ReadInt(data["bullet_num"])-dividerScale;
            info.reload_speed = ReadInt(data["reload_speed"])-dividerScale;
            info.crit_hurt = ReadInt(data["crit_hurt"])-dividerScale;
            info.exp_get = ReadInt(data["exp_get"])-dividerScale;
            info.euip_drop = ReadInt(data["euip_drop"])-dividerScale;
            info.glod_get = ReadInt(data["glod_get"]) -dividerScale;
            info.skill_cd = ReadInt(data["skill_cd"])-dividerScale;
            info.skill_effct_delay = ReadInt(data["skill_effct_delay"])-dividerScale;
            info.skill_tigger = ReadInt(data["skill_tigger"])-dividerScale;
            info.skill_effect_anti = ReadInt(data["skill_effect_anti"])-dividerScale;
            info.tjbq_anti = ReadInt(data["tjbq_anti"])-dividerScale;
            info.wxcfq_anti = ReadInt(data["wxcfq_anti"]) -dividerScale;
            info.sdq_anti = ReadInt(data["sdq_anti"])-dividerScale;
            info.jjbq_anti = ReadInt(data["jjbq_anti"])-dividerScale;
            info.cfq_anti = ReadInt(data["cfq_anti"]) -dividerScale;
            info.qjq_anti = ReadInt(data["qjq_anti"]) -dividerScale;
            info.star = ReadInt(data["star"]);
            info.isUpStar= ReadInt(data["isUpStar"]);
            info.quality = ReadInt(data["quality"]);
            info.energy = ReadInt(data["energy"]);
            // stren_num is adjusted by randnum like the stats, while polish_num on the next line
            // is not.
            info.stren_num = ReadInt(data["stren_num"])-dividerScale;
            info.polish_num = ReadInt(data["polish_num"]);
            info.exp = ReadInt(data["exp"]);
            info.max_exp = ReadInt(data["max_exp"]);
            info.motility = ReadInt(data["motility"]);
            // holes and the three property strings are kept as trimmed raw text; they are not
            // split here.
            info.holes = ReadString(data["holes"]);
            info.polishPro = ReadString(data["polish_pro"]);
            info.newPolishPro = ReadString(data["new_polish_pro"]);
            info.randPro = ReadString(data["randpro"]);
            info.tired = ReadInt(data["tired"]);
            info.skillId = ReadInt(data["skillId"]);
            return info;
        }

        /// <summary>
        /// 解析 玩家信息
        /// </summary>
        /// <param name="data">Data.</param>
        public void PasePlayerInfo(JsonData data)
        {
            // player_id is read from "session_id" whether or not "playerinfo" is present.
            if (data.Contains("session_id"))
            {
                player_id = ReadString(data["session_id"]);
            }
            if (data.Contains("playerinfo"))
            {
                JsonData userinfo = data["playerinfo"];

                // A new object on every call, so nothing from a previous playerInfo carries over.
                playerInfo = new PlayerBaseVo();
                int dividerScale = 0;
                // randnum is read from inside the "playerinfo" object, not from the top level of
                // the response.
                if (userinfo.Contains("randnum"))
                {
                    dividerScale = ReadInt(userinfo["randnum"]);
                }
                // Currency, hp, level, exp and combat stats have randnum subtracted. For example,
                // randnum 40 and gold 1040 give gold 1000.
                playerInfo.gold = ReadInt(userinfo["gold"])-dividerScale;
                playerInfo.cash = ReadInt(userinfo["cash"])-dividerScale;
                playerInfo.sex = ReadInt(userinfo["sex"]);
                playerInfo.name = ReadString(userinfo["nickname"]);
                playerInfo.career = ReadInt(userinfo["career"]);
                playerInfo.cell_num = ReadInt(userinfo["cell_num"]);
                playerInfo.hp = ReadInt(userinfo["hp"])-dividerScale;
                // maxHp starts equal to the adjusted base hp. It is set again after any attribute
                // bonus is added.
                playerInfo.maxHp = playerInfo.hp;
                playerInfo.level = ReadInt(userinfo["level"]) - dividerScale;
                playerInfo.exp = ReadInt(userinfo["exp"])-dividerScale;
                // maxExp comes from "exp_lim" and is not adjusted by randnum, unlike exp.
                playerInfo.maxExp = ReadInt(userinfo["exp_lim"]);
                playerInfo.def = ReadInt(userinfo["def"])-dividerScale;
                playerInfo.hit = ReadInt(userinfo["hit"])-dividerScale;
                playerInfo.dodge = ReadInt(userinfo["dodge"])-dividerScale;
                playerInfo.crit = ReadInt(userinfo["crit"])-dividerScale;
                playerInfo.ten = ReadInt(userinfo["ten"])-dividerScale;
                playerInfo.attack = ReadInt(userinfo["attack"])-dividerScale;
                playerInfo.speed = ReadInt(userinfo["speed"])-dividerScale;
                playerInfo.weapon_speed = ReadInt(userinfo["weapon_speed"])-dividerScale;
                playerInfo.att_distan = ReadInt(userinfo["att_distan"])-dividerScale;
                // Rate fields subtract first in integer arithmetic and then divide by 10000f,
                // which gives a float. For example, randnum 40 and penetration 2540 give (2540 -
                // 40) / 10000 = 0.25.
                playerInfo.penetration = (ReadInt(userinfo["penetration"])-dividerScale) / 10000f;
                playerInfo.ant_penetration = (ReadInt(userinfo["ant_penetration"])-dividerScale) / 10000f;
                playerInfo.bullet_num = ReadInt(userinfo["bullet_num"])-dividerScale;
                playerInfo.reload_speed = ReadInt(userinfo["reload_speed"])-dividerScale;
                playerInfo.crit_hurt = (ReadInt(userinfo["crit_hurt"])-dividerScale) / 10000f;
                playerInfo.exp_get = (ReadInt(userinfo["exp_get"])-dividerScale) / 10000f;
                playerInfo.euip_drop = (ReadInt(userinfo["euip_drop"])-dividerScale) / 10000f;
                playerInfo.glod_get = (ReadInt(userinfo["glod_get"])-dividerScale) / 10000f;
                playerInfo.skill_cd = (ReadInt(userinfo["skill_cd"])-dividerScale) / 10000f;
                playerInfo.skill_effct_delay = (ReadInt(userinfo["skill_effct_delay"])-dividerScale) / 10000f;
                playerInfo.skill_tigger = (ReadInt(userinfo["skill_tigger"])-dividerScale) / 10000f;
                playerInfo.skill_effect_anti = (ReadInt(userinfo["skill_effect_anti"])-dividerScale) / 10000f;
                playerInfo.tjbq_anti = (ReadInt(userinfo["tjbq_anti"])-dividerScale) / 10000f;
                playerInfo.wxcfq_anti = (ReadInt(userinfo["wxcfq_anti"])-dividerScale) / 10000f;
                playerInfo.sdq_anti = (ReadInt(userinfo["sdq_anti"])-dividerScale) / 10000f;
                playerInfo.jjbq_anti = (ReadInt(userinfo["jjbq_anti"])-dividerScale) / 10000f;
                playerInfo.cfq_anti = (ReadInt(userinfo["cfq_anti"])-dividerScale) / 10000f;
                playerInfo.qjq_anti = (ReadInt(userinfo["qjq_anti"])-dividerScale) / 10000f;
                // tried, max_energy, arena fields, newstep, vip and cloth are taken without the
                // randnum subtraction.
                playerInfo.tried = ReadInt(userinfo["tried"]);
                playerInfo.energy = ReadInt(userinfo["energy"])-dividerScale;
                playerInfo.max_energy = ReadInt(userinfo["max_energy"]);
                // Read into a local first so it can be range-checked before it is stored.
                int energy_time = ReadInt(userinfo["energy_time"]);
                // Only values from 0 through 499 are stored. A value such as 600 or -1 leaves
                // energy_time at whatever PlayerBaseVo holds by default.
                if (0 <= energy_time && energy_time < 500)
                {
                    playerInfo.energy_time = energy_time;
                }
                

                playerInfo.love = ReadInt(userinfo["love"])-dividerScale;
                playerInfo.arena_score = ReadInt(userinfo["arena_score"]);
                playerInfo.arena_rank = ReadInt(userinfo["arena_rank"]);
                playerInfo.arena_max_num = ReadInt(userinfo["arena_max_num"]);
                playerInfo.honour = ReadInt(userinfo["honour"])-dividerScale;
                playerInfo.newstep = ReadInt(userinfo["newstep"]);
                playerInfo.vipLevel = ReadInt(userinfo["vip"]);
                // xslb is optional and is set to 0 when the key is missing.
                if(userinfo.Contains("xslb"))
                {
                    playerInfo.xslb = ReadInt(userinfo["xslb"]);
                }
                else
                {
                    playerInfo.xslb = 0;
                }
                playerInfo.Cloth = ReadInt(userinfo["cloth"]);
               
                // The "weapon" object is read without a Contains check, so playerinfo must carry
                // it with "gunbody" and "parts".
                JsonData weapon = userinfo["weapon"];
                playerInfo.gunBodyId = ReadInt(weapon["gunbody"]);
                string part = ReadString(weapon["parts"]);
                // Parts come as '|'-separated goods ids. For example, "101||205|" splits into
                // "101", "", "205" and "", and the empty pieces are skipped.
                string[] parts = part.Split('|');
                foreach (string g in parts)
                {
                    if (g != string.Empty)
                    {
                        // int.Parse throws FormatException on a non-numeric piece, which stops the
                        // rest of the player parse.
                        int goods_id = int.Parse(g);
                        // The slot comes from the catalog subtype, not from the position in the
                        // string. Ids unknown to the catalog are skipped, and subtypes outside 0
                        // to 5 are ignored.
                        GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goods_id);
                        if (basic != null)
                        {
                            // If two parts share a subtype, the later one in the string overwrites
                            // the earlier slot id.
                            switch (basic.subtype)
                            {
                                case 0:
                                    playerInfo.buttstockId = goods_id;
                                    break;
                                case 1:
                                    playerInfo.finderAdapterId = goods_id;
                                    break;
                                case 2:
                                    playerInfo.saggingId = goods_id;
                                    break;
                                case 3:
                                    playerInfo.cartridgeId = goods_id;
                                    break;
                                case 4:
                                    playerInfo.mufflerId = goods_id;
                                    break;
                                case 5:
                                    playerInfo.guardTimberId = goods_id;
                                    break;
                            }
                        }
                    }
                }

                // When "addtion_attribute" is absent, attributeVo keeps its value from
                // construction and hp gets no bonus.
                if (userinfo.Contains("addtion_attribute"))
                {
                    // Takes the attributeVo held by the new PlayerBaseVo, fills it, and assigns it
                    // back afterwards.
                    PlayerAttributeVo data1 = playerInfo.attributeVo;
                    JsonData ar = userinfo["addtion_attribute"];

                    // Each bonus subtracts the same randnum as the base stats, and the rate
                    // bonuses are then divided by 10000.
                    data1.hp = ReadInt(ar["hp"])-dividerScale;
                    data1.def = ReadInt(ar["def"]) - dividerScale;
                    data1.hit = ReadInt(ar["hit"])-dividerScale;
                    data1.attack = ReadInt(ar["attack"])-dividerScale;
                    data1.dodge = ReadInt(ar["dodge"])-dividerScale;
                    data1.crit = ReadInt(ar["crit"])-dividerScale;
                    data1.ten = ReadInt(ar["ten"])-dividerScale;
                    data1.speed = ReadInt(ar["speed"])-dividerScale;
                    data1.weapon_speed = ReadInt(ar["weapon_speed"])-dividerScale;
                    data1.att_distan = ReadInt(ar["att_distan"])-dividerScale;
                    // For example, randnum 40 and penetration 540 give (540 - 40) / 10000 = 0.05.
                    data1.penetration = (ReadInt(ar["penetration"])-dividerScale) / 10000f;
                    data1.bullet_num = ReadInt(ar["bullet_num"])-dividerScale;
                    data1.reload_speed = ReadInt(ar["reload_speed"])-dividerScale;
                    data1.crit_hurt = (ReadInt(ar["crit_hurt"])-dividerScale) / 10000f;
                    data1.exp_get = (ReadInt(ar["exp_get"])-dividerScale) / 10000f;
                    data1.euip_drop = (ReadInt(ar["euip_drop"])-dividerScale) / 10000f;
                    data1.glod_get = (ReadInt(ar["glod_get"])-dividerScale) / 10000f;
                    data1.skill_cd = (ReadInt(ar["skill_cd"])-dividerScale) / 10000f;
                    data1.skill_effct_delay = (ReadInt(ar["skill_effct_delay"])-dividerScale) / 10000f;
                    data1.skill_tigger = (ReadInt(ar["skill_tigger"])-dividerScale) / 10000f;
                    data1.skill_effect_anti = (ReadInt(ar["skill_effect_anti"])-dividerScale) / 10000f;
                    data1.tjbq_anti = (ReadInt(ar["tjbq_anti"])-dividerScale) / 10000f;
                    data1.wxcfq_anti = (ReadInt(ar["wxcfq_anti"])-dividerScale) / 10000f;
                    data1.sdq_anti = (ReadInt(ar["sdq_anti"])-dividerScale) / 10000f;
                    data1.jjbq_anti = (ReadInt(ar["jjbq_anti"])-dividerScale) / 10000f;
                    data1.cfq_anti = (ReadInt(ar["cfq_anti"])-dividerScale) / 10000f;
                    data1.qjq_anti = (ReadInt(ar["qjq_anti"])-dividerScale) / 10000f;
                    playerInfo.attributeVo = data1;
                    // The bonus is added to the already adjusted base hp, and maxHp follows. For
                    // example, base hp 500 plus bonus 120 gives hp 620 and maxHp 620.
                    playerInfo.hp = playerInfo.hp + data1.hp;
                    playerInfo.maxHp = playerInfo.hp;
                }
            }
            else
            {
                // A response without "playerinfo" leaves no player data, even if an earlier
                // response had set it.
                playerInfo = null;
            }
        }

        /// <summary>
        /// Appends the "key" of each element of the "newstep" array. A value that is not an array
        /// is ignored.
        /// </summary>
        public void PaseNewStepList(JsonData data)
        {
            if (data.Contains("newstep"))
            {
                JsonData cell = data["newstep"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        // Each element must have a "key" member; its value is trimmed by
                        // ReadString.
                        newStepList.Add(ReadString(cell[i]["key"]));
                    }
                }
            }
        }

        /// <summary>
        /// 解析物品列表
        /// </summary>
        public void PaseGoodsList(JsonData data)
        {
            // Goods come from the top-level "goods" array. Each element is parsed with its own
            // randnum, if it has one.
            if (data.Contains("goods"))
            {
                JsonData cell = data["goods"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        // type and subtype stay as the server sent them here. Only PaseUserInfo
                        // overwrites them from the catalog.
                        GoodsInfo info = PaseGoodsInfo(cell[i]);
                        goodsList.Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// 解析技能信息
        /// </summary>
        public void PaseSkillList(JsonData data)
        {
            
            // Skills come from the top-level "skills" array and are stored as parsed, with no
            // check against SkillManager.
            if (data.Contains("skills"))
            {
                JsonData cell = data["skills"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        SkillVo skill = PaseSkill(cell[i]);
                        skillList.Add(skill);
                    }
                }

            }
        }

        /// <summary>
        /// Reads only id, skill_id, level and status. levs is always a new empty dictionary, so
        /// level data has to come from elsewhere.
        /// </summary>
        public SkillVo PaseSkill(JsonData data)
        {
            SkillVo skill = new SkillVo();
            skill.id = ReadInt(data["id"]);
            skill.skill_id = ReadInt(data["skill_id"]);
            skill.level = ReadInt(data["level"]);
            skill.status = ReadInt(data["status"]);
            skill.levs = new Dictionary<int, LevelVo>();
            return skill;
        }

        /// <summary>
        /// 解析训练中物品信息
        /// </summary>
        public void PaseTrainGoodsList(JsonData data)
        {
            
            // Training entries come from the "traingoods" array; each element needs all six keys
            // read below.
            if (data.Contains("traingoods"))
            {
                JsonData cell = data["traingoods"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        TrainGoodsVO trainGoodsVO = new TrainGoodsVO();

                        // The entry id is read from "gid".
                        trainGoodsVO.id = ReadInt(cell[i]["gid"]);
                        trainGoodsVO.hour = ReadInt(cell[i]["hour"]);
                        trainGoodsVO.exp = ReadInt(cell[i]["exp"]);
                        // begin_time and expire_time are kept as the raw integers from the server;
                        // no time conversion happens here.
                        trainGoodsVO.begin_time = ReadInt(cell[i]["begin_time"]);
                        trainGoodsVO.expire_time = ReadInt(cell[i]["expire_time"]);
                        trainGoodsVO.status = ReadInt(cell[i]["status"]);
                        trainGoodsList.Add(trainGoodsVO);

                    }
                }

            }
        }

        public void PaseFriendList(JsonData data)
        {
            if (data.Contains("friend"))
            {
                JsonData cell = data["friend"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        FriendVO friend = new FriendVO();
                        // The id key differs in each friend array: "friend_id" here, "id" for
                        // recommendations, and "player_id" for applications.
                        friend.player_id = ReadInt(cell[i]["friend_id"]);
                        friend.career = ReadInt(cell[i]["sex"]);
                        friend.nickname = ReadString(cell[i]["nickname"]);
                        friend.level = ReadInt(cell[i]["level"]);
                        friend.arena_score = ReadInt(cell[i]["arena_score"]);
                        friend.vipLevel = ReadInt(cell[i]["vip"]);
                        // flight_time is read as a count of seconds.
                        int flightTime = ReadInt(cell[i]["flight_time"]);
                        // A positive count gives a time that many seconds from now; for example,
                        // 3600 gives one hour ahead. Zero or a negative count gives a time 25
                        // hours in the past.
                        if(flightTime>0)
                        {
                            friend.flight_time = System.DateTime.Now.AddSeconds(flightTime);
                        }
                        else
                        {
                            friend.flight_time = System.DateTime.Now.AddHours(-25);
                        }

                        friend.state = ReadInt(cell[i]["state"]);
                        friendList.Add(friend);
                    }
                }
            }
            // Recommended friends carry no state or flight_time, so those fields keep their
            // FriendVO defaults.
            if (data.Contains("friend_recommond"))
            {
                JsonData cell = data["friend_recommond"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        FriendVO friend = new FriendVO();
                        friend.player_id = ReadInt(cell[i]["id"]);
                        friend.nickname = ReadString(cell[i]["nickname"]);
                        friend.level = ReadInt(cell[i]["level"]);
                        friend.arena_score = ReadInt(cell[i]["arena_score"]);
                        friend.vipLevel = ReadInt(cell[i]["vip"]);
                        friendRecommondList.Add(friend);
                    }
                }
            }
            // Applicants are read with state but without a flight time.
            if (data.Contains("friend_apply"))
            {
                JsonData cell = data["friend_apply"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        FriendVO friend = new FriendVO();
                        friend.player_id = ReadInt(cell[i]["player_id"]);
                        friend.nickname = ReadString(cell[i]["nickname"]);
                        friend.level = ReadInt(cell[i]["level"]);
                        friend.arena_score = ReadInt(cell[i]["arena_score"]);
                        friend.state = ReadInt(cell[i]["state"]);
                        friendApplyList.Add(friend);
                        friend.vipLevel = ReadInt(cell[i]["vip"]);
                    }
                }
            }
        }
       
        /// <summary>
        /// 解析商城数据
        /// </summary>
        public void PaseShopGoods(JsonData data)
        {
            
            // Shop items come from the "shop" array; every listed key must be present in each
            // element.
            if (data.Contains("shop"))
            {
                JsonData cell = data["shop"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        Scene.Shop.Vo.ShopGoodsVo shopVo = new Scene.Shop.Vo.ShopGoodsVo();
                        shopVo.id = ReadInt(cell[i]["id"]);
                         shopVo.type = ReadInt(cell[i]["type"]);
                        shopVo.goods_id = ReadInt(cell[i]["goods_id"]);
                        shopVo.star = ReadInt(cell[i]["star"]);
                        shopVo.price = ReadInt(cell[i]["price"]);
                        shopVo.gold = ReadInt(cell[i]["gold"]);
                        shopVo.honour = ReadInt(cell[i]["honour"]);
                        // The xs_ price and time fields are read as plain ints; no time conversion
                        // happens here.
                        shopVo.xs_price = ReadInt(cell[i]["xs_price"]);
                        shopVo.xs_start_time = ReadInt(cell[i]["xs_start_time"]);
                        shopVo.xs_end_time = ReadInt(cell[i]["xs_end_time"]);
                        shopVo.limit_num = ReadInt(cell[i]["limit_num"]);
                        shopVo.limit_day = ReadInt(cell[i]["limit_day"]);
                        shopVo.payid = ReadString(cell[i]["payid"]);
                        shopVo.isShow = ReadInt(cell[i]["isShow"]);
                        // basic is looked up in the goods catalog and is null for an unknown
                        // goods_id, so users of shopGoodsList must allow for that.
                        shopVo.basic = GoodsListManage.Instance.getBasicGood(shopVo.goods_id);
                        shopGoodsList.Add(shopVo);
                    }
                }
            }
        }

        public void PaseCashShop(JsonData data)
        {
            // Cash shop items come from the "cashshop" array.
            if (data.Contains("cashshop"))
            {
                JsonData cell = data["cashshop"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        Scene.Shop.Vo.CashShopVO cashShopVo = new Scene.Shop.Vo.CashShopVO();
                        cashShopVo.id = ReadInt(cell[i]["id"]);
                        cashShopVo.cash = ReadInt(cell[i]["cash"]);
                        cashShopVo.first_present = ReadInt(cell[i]["first_present"]);
                        cashShopVo.present = ReadInt(cell[i]["present"]);
                        cashShopVo.limitbuy = ReadInt(cell[i]["limitbuy"]);
                        // price is the only field read with ReadFloat, so a decimal value such as
                        // "6.99" parses here. float.Parse follows the current culture's decimal
                        // separator.
                        cashShopVo.price = ReadFloat(cell[i]["price"]);
                        cashShopVo.recommond = ReadInt(cell[i]["recommond"]);
                        cashShopVo.icon = ReadString(cell[i]["icon"]);
                        cashShopVo.dec = ReadString(cell[i]["dec"]);
                        cashShopVo.identifier = ReadString(cell[i]["identifier"]);

                        cashShopList.Add(cashShopVo);
                    }
                }
            }
        }

        /// <summary>
        /// 解析任务信息
        /// </summary>
        public void PaseTaskList(JsonData data)
        {
            
            // Tasks come from the "task" array; award is kept as a trimmed string.
            if (data.Contains("task"))
            {
                JsonData cell = data["task"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        Scene.Task.TaskVO taskVo = new Scene.Task.TaskVO();
                        taskVo.id = ReadInt(cell[i]["id"]);
                        taskVo.task_id = ReadInt(cell[i]["task_id"]);
                        taskVo.award = ReadString(cell[i]["award"]);
                        taskVo.num = ReadInt(cell[i]["num"]);
                        taskVo.total_num = ReadInt(cell[i]["total_num"]);
                        taskVo.state = ReadInt(cell[i]["state"]);
                        taskList.Add(taskVo);
                    }
                }
            }
        }

        public void PaseDialyCheckList(JsonData data)
        {
            // "dialycheck" is an object, not an array. Its "list" array fills dialyCheckList, and
            // "month" and "totalday" go to DialyCheckManager.
            if (data.Contains("dialycheck"))
            {
                JsonData cell = data["dialycheck"];
                // Each of the three members is optional and is checked separately.
                if (cell.Contains("list"))
                {
                    JsonData list = cell["list"];
                    if (list != null && list.IsArray)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            DialyCheckVO vo = new DialyCheckVO();
                            vo.id = ReadInt(list[i]["id"]);
                            vo.goods = ReadInt(list[i]["goods"]);
                            vo.num = ReadInt(list[i]["num"]);
                            vo.status = ReadInt(list[i]["status"]);
                            dialyCheckList.Add(vo);
                        }
                    }
                }
                if(cell.Contains("month"))
                {
                    // Month and total day are written to the DialyCheckManager singleton, so they
                    // change shared state outside this command.
                    BralaVio.FightCorpse.Common.DialyCheckManager.Instance.month = ReadInt(cell["month"]);
                }
                if(cell.Contains("totalday"))
                {
                    BralaVio.FightCorpse.Common.DialyCheckManager.Instance.totalDay = ReadInt(cell["totalday"]);
                }
            }
            
        }

        public void PaseGotGoods(JsonData data)
        {
            // Received goods come from the "gotGoods" array.
            if(data.Contains("gotGoods"))
            {
                JsonData cell = data["gotGoods"];
                int goods_id = 0;
                int num = 0;
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        goods_id = ReadInt(cell[i]["goods_id"]);
                        num = ReadInt(cell[i]["num"]);

                        // Repeated ids add up. For example, entries (101, 2) and (101, 3) leave
                        // gotGoodsDic[101] = 5.
                        if (!gotGoodsDic.ContainsKey(goods_id))
                        {
                            gotGoodsDic.Add(goods_id, num);
                        }
                        else
                        {
                            gotGoodsDic[goods_id] += num;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 注册用
        /// </summary>
        public PlayerBaseVo PaseUserInfo(JsonData data)
        {
            // Returns null when there is no "userinfo". Unlike PasePlayerInfo, it subtracts no
            // randnum, returns the result instead of setting playerInfo, and fills the returned
            // object's own goods and skill lists.
            PlayerBaseVo info = null;
            if (data.Contains("userinfo"))
            {
                info = new PlayerBaseVo();
                JsonData userinfo = data["userinfo"];

                // id is read here, while PasePlayerInfo does not read it.
                info.id = ReadInt(userinfo["id"]);
                info.gold = ReadInt(userinfo["gold"]);
                info.cash = ReadInt(userinfo["cash"]);
                info.sex = ReadInt(userinfo["sex"]);
                info.name = ReadString(userinfo["nickname"]);
                info.career = ReadInt(userinfo["career"]);
                info.hp = ReadInt(userinfo["hp"]);
                info.maxHp = info.hp;
                info.level = ReadInt(userinfo["level"]);
                info.exp = ReadInt(userinfo["exp"]);
                info.maxExp = ReadInt(userinfo["exp_lim"]);
                info.def = ReadInt(userinfo["def"]);
                info.hit = ReadInt(userinfo["hit"]);
                info.dodge = ReadInt(userinfo["dodge"]);
                info.crit = ReadInt(userinfo["crit"]);
                info.ten = ReadInt(userinfo["ten"]);
                info.attack = ReadInt(userinfo["attack"]);
                info.speed = ReadInt(userinfo["speed"]);
                info.weapon_speed = ReadInt(userinfo["weapon_speed"]);
                info.att_distan = ReadInt(userinfo["att_distan"]);
                // Rates are divided by 10000 without any subtraction; for example, 2500 becomes
                // 0.25.
                info.penetration = ReadInt(userinfo["penetration"]) / 10000f;
                info.bullet_num = ReadInt(userinfo["bullet_num"]);
                info.reload_speed = ReadInt(userinfo["reload_speed"]);
                info.crit_hurt = ReadInt(userinfo["crit_hurt"]) / 10000f;
                info.exp_get = ReadInt(userinfo["exp_get"]) / 10000f;
                info.euip_drop = ReadInt(userinfo["euip_drop"]) / 10000f;
                info.glod_get = ReadInt(userinfo["glod_get"]) / 10000f;
                info.skill_cd = ReadInt(userinfo["skill_cd"]) / 10000f;
                info.skill_effct_delay = ReadInt(userinfo["skill_effct_delay"]) / 10000f;
                info.skill_tigger = ReadInt(userinfo["skill_tigger"]) / 10000f;
                info.skill_effect_anti = ReadInt(userinfo["skill_effect_anti"]) / 10000f;
                info.tjbq_anti = ReadInt(userinfo["tjbq_anti"]) / 10000f;
                info.wxcfq_anti = ReadInt(userinfo["wxcfq_anti"]) / 10000f;
                info.sdq_anti = ReadInt(userinfo["sdq_anti"]) / 10000f;
                info.jjbq_anti = ReadInt(userinfo["jjbq_anti"]) / 10000f;
                info.cfq_anti = ReadInt(userinfo["cfq_anti"]) / 10000f;
                info.qjq_anti = ReadInt(userinfo["qjq_anti"]) / 10000f;


                info.tried = ReadInt(userinfo["tried"]);

                info.love = ReadInt(userinfo["love"]);
                info.honour = ReadInt(userinfo["honour"]);
                info.arena_score = ReadInt(userinfo["arena_score"]);
                info.arena_rank = ReadInt(userinfo["arena_rank"]);

                
                info.Cloth = ReadInt(userinfo["cloth"]);
                info.vipLevel = ReadInt(userinfo["vip"]);

                // The weapon parts are mapped to slots exactly as in PasePlayerInfo: catalog
                // subtypes 0 to 5, unknown ids skipped, and later parts win.
                JsonData weapon = userinfo["weapon"];
                info.gunBodyId = ReadInt(weapon["gunbody"]);
                string part = ReadString(weapon["parts"]);
                string[] parts = part.Split('|');
                foreach (string g in parts)
                {
                    if (g != string.Empty)
                    {
                        int goods_id = int.Parse(g);
                        GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goods_id);
                        if (basic != null)
                        {
                            switch (basic.subtype)
                            {
                                case 0:
                                    info.buttstockId = goods_id;
                                    break;
                                case 1:
                                    info.finderAdapterId = goods_id;
                                    break;
                                case 2:
                                    info.saggingId = goods_id;
                                    break;
                                case 3:
                                    info.cartridgeId = goods_id;
                                    break;
                                case 4:
                                    info.mufflerId = goods_id;
                                    break;
                                case 5:
                                    info.guardTimberId = goods_id;
                                    break;
                            }
                        }
                    }
                }

                // The attribute bonus is optional; when present, its hp is added to base hp and
                // maxHp follows.
                if (userinfo.Contains("addtion_attribute"))
                {
                    PlayerAttributeVo data1 = info.attributeVo;
                    JsonData ar = userinfo["addtion_attribute"];

                    data1.hp = ReadInt(ar["hp"]);
                    data1.def = ReadInt(ar["def"]);
                    data1.hit = ReadInt(ar["hit"]);
                    data1.attack = ReadInt(ar["attack"]);
                    data1.dodge = ReadInt(ar["dodge"]);
                    data1.crit = ReadInt(ar["crit"]);
                    data1.ten = ReadInt(ar["ten"]);
                    data1.speed = ReadInt(ar["speed"]);
                    data1.weapon_speed = ReadInt(ar["weapon_speed"]);
                    data1.att_distan = ReadInt(ar["att_distan"]);
                    data1.penetration = ReadInt(ar["penetration"]) / 10000f;
                    data1.bullet_num = ReadInt(ar["bullet_num"]);
                    data1.reload_speed = ReadInt(ar["reload_speed"]);
                    data1.crit_hurt = ReadInt(ar["crit_hurt"]) / 10000f;
                    data1.exp_get = ReadInt(ar["exp_get"]) / 10000f;
                    data1.euip_drop = ReadInt(ar["euip_drop"]) / 10000f;
                    data1.glod_get = ReadInt(ar["glod_get"]) / 10000f;
                    data1.skill_cd = ReadInt(ar["skill_cd"]) / 10000f;
                    data1.skill_effct_delay = ReadInt(ar["skill_effct_delay"]) / 10000f;
                    data1.skill_tigger = ReadInt(ar["skill_tigger"]) / 10000f;
                    data1.skill_effect_anti = ReadInt(ar["skill_effect_anti"]) / 10000f;
                    data1.tjbq_anti = ReadInt(ar["tjbq_anti"]) / 10000f;
                    data1.wxcfq_anti = ReadInt(ar["wxcfq_anti"]) / 10000f;
                    data1.sdq_anti = ReadInt(ar["sdq_anti"]) / 10000f;
                    data1.jjbq_anti = ReadInt(ar["jjbq_anti"]) / 10000f;
                    data1.cfq_anti = ReadInt(ar["cfq_anti"]) / 10000f;
                    data1.qjq_anti = ReadInt(ar["qjq_anti"]) / 10000f;
                    
                    // For example, hp 300 with a bonus of 50 gives hp and maxHp of 350.
                    info.hp = info.hp + data1.hp;
                    info.maxHp = info.hp;

                    info.attributeVo = data1;
                }

                
                // Goods inside userinfo go to info.goodsList, not to this command's goodsList.
                if (userinfo.Contains("goods"))
                {
                    if(userinfo.Contains("goods"))
                    {
                        JsonData goodsListData = userinfo["goods"];
                        if (goodsListData != null && goodsListData.IsArray)
                        {
                            for (int i = 0; i < goodsListData.Count; i++)
                            {
                                GoodsInfo info1 = PaseGoodsInfo(goodsListData[i]);
                                // When the catalog knows the goods_id, type, subtype and name are
                                // taken from the catalog instead of the server. Unknown goods are
                                // still added with the server values.
                                GoodsBasic basic = GoodsListManage.Instance.getBasicGood(info1.goods_id);
                                if (basic != null)
                                {
                                    info1.type = basic.type;
                                    info1.subtype = basic.subtype;
                                    info1.name = basic.goods_name;
                                }
                                info.goodsList.Add(info1);
                            }
                        }
                    }

                    
                }

                // Only skills whose skill_id exists in SkillManager.Instance.SkillDic are kept;
                // any other skill is dropped.
                if (userinfo.Contains("skills"))
                {
                    JsonData skillsData = userinfo["skills"];
                    if (skillsData != null && skillsData.IsArray)
                    {
                        for (int i = 0; i < skillsData.Count; i++)
                        {
                            SkillVo vo = PaseSkill(skillsData[i]);
                            if (SkillManager.Instance.SkillDic.ContainsKey(vo.skill_id))
                            {
                                // The SkillDic entry is used as the base, and the server's id,
                                // level and status are copied onto it. The levs dictionary that
                                // PaseSkill created is not used.
                                SkillVo newVo = SkillManager.Instance.SkillDic[vo.skill_id];
                                newVo.id = vo.id;
                                newVo.level = vo.level;
                                newVo.status = vo.status;

                                info.skillList.Add(newVo);
                            }
                        }
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// 解析打开的地图
        /// </summary>
        public void PaseopenMapList(JsonData data)
        {

            // Opened maps come from the "player_map" array.
            if (data.Contains("player_map"))
            {
                JsonData cell = data["player_map"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        OpenMapVO mapVO = new OpenMapVO();
                        mapVO.city_id = ReadInt(cell[i]["city_id"]);
                        mapVO.map_id = ReadInt(cell[i]["map_id"]);
                        mapVO.score = ReadInt(cell[i]["score"]);
                        mapVO.star_1 = ReadInt(cell[i]["star_1"]);
                        mapVO.star_2 = ReadInt(cell[i]["star_2"]);
                        mapVO.star_3 = ReadInt(cell[i]["star_3"]);
                        // isShow is true only when "isshow" is exactly 1; any other number gives
                        // false.
                        mapVO.isShow = ReadInt(cell[i]["isshow"]) == 1;
                        mapVO.status_1 = ReadInt(cell[i]["status_1"]);
                        mapVO.status_2 = ReadInt(cell[i]["status_2"]);
                        mapVO.status_3 = ReadInt(cell[i]["status_3"]);
                        mapVO.level = ReadInt(cell[i]["level"]);
                        openMapList.Add(mapVO);
                    }
                }

            }
        }

        /// <summary>
        /// Dungeon rewards come from the "fubenaward" array, with cityid, star and status per
        /// entry.
        /// </summary>
        public void PasefuBenAwardList(JsonData data)
        {
            if(data.Contains("fubenaward"))
            {
                JsonData cell = data["fubenaward"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        FuBenAwardVO mapVO = new FuBenAwardVO();
                        mapVO.cityid = ReadInt(cell[i]["cityid"]);
                        mapVO.star = ReadInt(cell[i]["star"]);
                        mapVO.status = ReadInt(cell[i]["status"]);
                        fuBenAwardList.Add(mapVO);
                    }
                }
            }
        }

        /// <summary>
        /// 解析图鉴
        /// </summary>
        public void PaseTuJianList(JsonData data)
        {
            // Collection entries come from the "tujian" array.
            if (data.Contains("tujian"))
            {
                JsonData cell = data["tujian"];
                if (cell != null && cell.IsArray)
                {
                    for (int i = 0; i < cell.Count; i++)
                    {
                        TuJianVO tuJianVO = new TuJianVO();
                        tuJianVO.goods_id = ReadInt(cell[i]["goods_id"]);
                        tuJianVO.star = ReadInt(cell[i]["star"]);
                        tuJianVO.status = ReadInt(cell[i]["status"]);
                        tuJianVOList.Add(tuJianVO);
                    }
                }
            }
        }

        public void PaseArenaNum(JsonData data)
        {
            // Each of the two keys is optional. When present, its value is written to the
            // ArenaManager singleton rather than to this command.
            if(data.Contains("challenge_num"))
            {
                BrateLix.Scene.Arena.ArenaManager.Instance.challenge_num = ReadInt(data["challenge_num"]);
            }
            if(data.Contains("challenge_time"))
            {
                BrateLix.Scene.Arena.ArenaManager.Instance.challenge_time = ReadInt(data["challenge_time"]);
            }
        }

        /// <summary>
        /// Returns 0 for a null reference. Otherwise it parses the value's text, so both JSON
        /// numbers and numeric strings work, but text such as "1.5" throws FormatException.
        /// </summary>
        public int ReadInt(JsonData data)
        {
            if (data != null)
                return int.Parse(data.ToString());
            return 0;
        }
        /// <summary>
        /// Returns 0 for a null reference. Otherwise it uses float.Parse on the value's text, which
        /// follows the current culture.
        /// </summary>
        public float ReadFloat(JsonData data)
        {
            if (data != null)
                return float.Parse(data.ToString());
            return 0;
        }

        /// <summary>
        /// Returns string.Empty for a null reference and otherwise the text with leading and
        /// trailing whitespace removed.
        /// </summary>
        public string ReadString(JsonData data)
        {
            if (data != null)
                return data.ToString().Trim();
            return string.Empty;
        }

        /// <summary>
        /// A null argument leaves errorMsg unchanged. A response without "error" clears it, so a
        /// check after each response shows only that response's error.
        /// </summary>
        public void ReadError(JsonData data)
        {
            if (data != null)
            {
                if (data.Contains("error"))
                {
                    errorMsg = ReadString(data["error"]);
                }
                else
                {
                    errorMsg = string.Empty;
                }
            }
        }


        /// <summary>
        /// The result is the infoMsg field, so a response without "info" returns the previous
        /// message and not an empty string.
        /// </summary>
        public string ReadInfo(JsonData data)
        {
            if (data != null)
            {
                if (data.Contains("info"))
                {
                    infoMsg = ReadString(data["info"]);
                }
            }
            return infoMsg;
        }
	}
}
