/*
 * Keeps the game's saved data in local JSON tables and runs player, item, task and attribute rules
 * on them. StaticM loads each table once from a text file under the data path, decrypting it when
 * the table_sys registry lists it, and caches it in dbCacheDic, so every model instance works on
 * the same objects. SaveData encrypts a table, registers it in table_sys and replaces its file.
 * Most numeric fields are stored with a per-row offset kept under the randnum key: each check
 * subtracts it and each write re-adds it. CheckAnti adds these offsets once to data that has none
 * yet, and CalculatePlayer rebuilds the player's stats from level data, equipped goods, their
 * attribute rows, VIP and career bonuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Equipment;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Role;
using BrateLix.Core.Resource;
using BrateLix.Local;
using BrateLix.Local.DB;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Fuben;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Common;
using UnityEngine;
using BrateLix.Core;
using GtkEggs.Core;
using BralaVio.FightCorpse.VO.Player;
using System.Security.Cryptography;
using System.Globalization;
using LitJson;

namespace BrateLix.Local
{
	public class  BaseModle
	{		
		/// <summary>
		/// Id written into the player_id field of new goods, mail, drop attribute and tujian rows.
		/// </summary>
		public int PLAYER_ID;
		/// <summary>
		/// The cached "player" table; its numeric fields hold the real value plus PLAYER_RAND_NUM.
		/// </summary>
		public BrateLix.Local.DB.MData PLAYER_INFO;
		/// <summary>
		/// Collects reply fields such as "playerinfo" and "info" for the current command.
		/// </summary>
		public BrateLix.Local.DB.MData RETURN_DATA = new BrateLix.Local.DB.MData();
		/// <summary>
		/// Named constants read through C(); values are mixed ints and strings, but C always
		/// returns them as text.
		/// </summary>
		protected BrateLix.Local.DB.MData CONFIG_DATA = new BrateLix.Local.DB.MData();
		protected BrateLix.Local.DB.MData LAN = new BrateLix.Local.DB.MData();		
		/// <summary>
		/// Stats that initgoodsInfo rolls at random between a goods type's base value and its max
		/// value.
		/// </summary>
		private string[] RAND_VALE_FIELD = new string[]{"hp","def","hit","dodge","crit","ten","attack"};
		/// <summary>
		/// Stats that carry the randnum offset on goods, player and player_attribute rows, and that
		/// CalculatePlayer sums.
		/// </summary>
		protected string[] BASE_FIELD = new string[]{"hp","def","hit","dodge","crit","ten","speed","attack","weapon_speed","att_distan","penetration","ant_penetration","bullet_num","reload_speed","crit_hurt","exp_get","euip_drop","glod_get","skill_cd","skill_effct_delay","skill_tigger","skill_effect_anti","tjbq_anti","wxcfq_anti","sdq_anti","jjbq_anti","cfq_anti","qjq_anti"};
		/*
		 * 生命	生命 
		防御	防御 
		命中	命中 
		闪避	闪避 
		暴击几率	暴击 
		韧性	韧性 
		速度（用不到但是返回！）	速度 
		攻击	攻击 
		射击速度	射击速度 
		命中距离	命中距离 
		穿刺	穿甲 
		破甲能力	破甲 
		弹量	子弹数量 
		填弹速度	装弹速度 
		爆头伤害	暴击伤害 
		战斗经验提升	经验提升 
		装备掉落提升	经验倍率 
		金币掉落提升	金币提升 
		技能CD 	技能速度 
		技能释放时间（用不到但是返回！）	技能生效时间 
		技能发动几率（用不到但是返回！）	技能触发概率 
		技能免疫百分比（用不到但是返回！）	技能抵抗 
		 * */
		private BrateLix.Local.DB.MData PERCENT_FIELD = new BrateLix.Local.DB.MData();
		
		
		/// <summary>
		/// Root for table files; LoadFileToStream treats it as a URL when it contains "://".
		/// </summary>
		private static string dataPath= ApplicationPath.dataPath;
		private static string persistentDataPath = Application.persistentDataPath;
		/// <summary>
		/// Field name under which each row keeps the random offset added to its protected values.
		/// </summary>
		public static string RAND_NUM_NAME = "randnum";
		/// <summary>
		/// One loaded table per name, shared by all instances; M and StaticM return these same
		/// objects, so edits to them are seen everywhere.
		/// </summary>
		public static Dictionary<string,BrateLix.Local.DB.MData> dbCacheDic = new Dictionary<string, BrateLix.Local.DB.MData>();
		public static Dictionary<string,BrateLix.Local.DB.MData> saveDataList = new Dictionary<string, BrateLix.Local.DB.MData>();//存放需要定时的写出操作的数据
		/// <summary>
		/// Registry table: a table name present in it is stored encrypted; table_sys itself is
		/// always read as encrypted.
		/// </summary>
		private static string TABLE_SYS = "table_sys";
		/// <summary>
		/// ASCII source for both the DES key and the IV in Encrypt and Decrypt.
		/// </summary>
		private static string encryptKey = "CHANGEME";
/// <summary>
/// Fills the percent-to-base map and the constants, then takes the cached player table; vip
/// defaults to 0 when absent, and arena_max_num is reset to 10 on every construction.
/// </summary>
public BaseModle()		
		{				
			
						// Each t_ key names a percentage bonus, counted in PERCENT_BASE units,
						// that applies to the base stat it maps to.
						PERCENT_FIELD["t_hp"]  = "hp";
						PERCENT_FIELD["t_def"] = "def";
						PERCENT_FIELD["t_hit"]  = "hit";
						PERCENT_FIELD["t_dodge"] = "dodge";
						PERCENT_FIELD["t_crit"] = "crit";
						PERCENT_FIELD["t_ten"] = "ten";
						PERCENT_FIELD["t_attack"] = "attack";
						PERCENT_FIELD["t_weapon_speed"] = "weapon_speed";
						PERCENT_FIELD["t_reload_speed"] = "reload_speed";
						PERCENT_FIELD["t_bullet_num"] = "bullet_num";
						this.CONFIG_DATA["HOME_URL"] = string.Empty;
						this.CONFIG_DATA["NOTICE_INTERVAL"] = 10;
						this.CONFIG_DATA["HEART_BEAT_INTERVAL"] = "300";
						this.CONFIG_DATA["OFFLINE_INTERVAL"] = 300;
						this.CONFIG_DATA["IN_BACKPACK"] = "4";
						this.CONFIG_DATA["ON_EQUIP"] = "1";
						this.CONFIG_DATA["PART_ON_EQUIP"] = "0";
						this.CONFIG_DATA["DELETE"] = "-1";
						this.CONFIG_DATA["PERCENT_BASE"] = 10000;
						this.CONFIG_DATA["GOODS_ATT_UPPOWER"] = 1;
						this.CONFIG_DATA["GOODS_ATT_POLISH"] = 2;
						this.CONFIG_DATA["GOODS_ATT_DROP"] = 3;
						this.CONFIG_DATA["TASK_NEW"] = 0;
						this.CONFIG_DATA["TASK_READ"] = 1;
						this.CONFIG_DATA["TASK_FINISH"] = 2;
						this.CONFIG_DATA["TASK_AWARD"] = 3;
						this.CONFIG_DATA["TASK_EXPIRED"] = 4;
						this.CONFIG_DATA["RELIVE_TIMES_BASE_COST"] = 6;
						this.CONFIG_DATA["NOTICE_MIN_STAR"] = 4;
						this.CONFIG_DATA["MAX_QUALITY"] = 7;
						this.CONFIG_DATA["MAIL_NEW"] = 1;
						this.CONFIG_DATA["MAIL_AWAR"] = 2;
						this.CONFIG_DATA["MAIL_TYPE_SYS"] = 2;
						this.CONFIG_DATA["MAIL_TYPE_FRIEND"] = 2;
						this.CONFIG_DATA["GOODS_GOLD"] = 1;
						this.CONFIG_DATA["GOODS_CASH"] = 2;
						this.CONFIG_DATA["GOODS_POWER"] = 3;
						this.CONFIG_DATA["GOODS_LOVE"] = 4;
						this.CONFIG_DATA["GOODS_EXP"] = 5;
						this.CONFIG_DATA["PAY_MD5"] = "<PAY_MD5_SALT>";
						this.CONFIG_DATA["NEW_STEP_GOODS1"] = "40000";
						this.CONFIG_DATA["NEW_STEP_GOODS1_START"] = "2";
						this.CONFIG_DATA["NEW_STEP_GOODS2"] = "43100";
						this.CONFIG_DATA["NEW_STEP_GOODS2_START"] = "3";
						this.CONFIG_DATA["NEW_STEP_SKILL"] = "20001";
						this.CONFIG_DATA["ARENA_RESET_INTVAL"] = 720;
						this.CONFIG_DATA["ARENA_SETTLE_INTVAL"] = 24;
						this.CONFIG_DATA["CHALLENG_RESET_INTVAL"] = 168;
						this.CONFIG_DATA["DEFUALT_RANK"] = 100000;
						this.CONFIG_DATA["LIMIT_FUBEN_CITYID"] = 9999;
						this.CONFIG_DATA["FRIEND_NORMAL"] = 0;
						this.CONFIG_DATA["FRIEND_DELETE"] = 1;
						this.CONFIG_DATA["LIBAO_ID"] = 99999;
						this.CONFIG_DATA["ENERGY_GOODS_ID"] = 10000;
						this.CONFIG_DATA["AP_GOODS_ID"] = 10005;
						this.CONFIG_DATA["BET_MATERIAL1"] = 10006;
						this.CONFIG_DATA["BET_MATERIAL2"] = 10007;						
						this.CONFIG_DATA["NEW_STEP_START"] = 0;
						this.CONFIG_DATA["NEW_STEP_FIRST_TASK"] = 8;
						this.CONFIG_DATA["NEW_STEP_FIRST_BET"] = 13;
						this.CONFIG_DATA["NEW_STEP_SCEOND_BET"] = 16;
						this.CONFIG_DATA["NEW_STEP_FIRST_EQUIP"] = 19;
						this.CONFIG_DATA["NEW_STEP_FIRST_PARTS"] = 23;
						this.CONFIG_DATA["NEW_STEP_SECOND_FUBEN"] = 28;
						this.CONFIG_DATA["NEW_STEP_SECOND_TASK"] = 32;
						this.CONFIG_DATA["NEWSTEP_DECOMPOSE_EQUIP"] = 36;
						this.CONFIG_DATA["NEWSTEP_STREN_EQUIP"] = 43;
						this.CONFIG_DATA["NEWSTEP_TUJIAN"] = 48;
						this.CONFIG_DATA["NEW_STEP_END"] = 9999;
						this.CONFIG_DATA["NEW_STEP_GOLD_BET"] = 1;	
						// Same object as M("player") returns later, so saving that table also
						// persists changes made through PLAYER_INFO.
						this.PLAYER_INFO = this.M("player");	
					if (!this.PLAYER_INFO.IsNull)
					{
						if (!((IDictionary)this.PLAYER_INFO).Contains("vip"))
						{
							this.PLAYER_INFO["vip"] = 0;
						}
						this.PLAYER_INFO["arena_max_num"] = 10;
					}
		}		
			
		public int PLAYER_LEVEL{
			get{
				// Strips the offset: a stored level of 305 with randnum 300 gives level 5.
				return this.intval(this.PLAYER_INFO["level"])-PLAYER_RAND_NUM;
			}
		}
		public int PLAYER_RAND_NUM{
			get{
				return this.intval(this.PLAYER_INFO[RAND_NUM_NAME]);
			}
		}

		/// <summary>
		/// Derived models can override this; the base version returns null.
		/// </summary>
		public virtual string HandleCMD(int cmd,BaseCommand data){
			return null;
		}
		public  BrateLix.Local.DB.MData M(string name)
		{					
			return StaticM(name);
		}
		public  static BrateLix.Local.DB.MData StaticM(string name)
		{
			// The first request for a name loads its file and caches it; later requests return the
			// cached object without touching disk.
			if(!dbCacheDic.ContainsKey(name))
				{
					var isEncrypt=true;
					// Asking for table_sys recurses once to load the registry, which decides
					// whether this table's file is decrypted.
					if(name!=TABLE_SYS){
                        MData table_sys = StaticM(TABLE_SYS);
                     
						if(!((IDictionary)table_sys).Contains(name)){
							isEncrypt = false;
						}
					}
					var db =LoadData(name,isEncrypt);
					dbCacheDic.Add(name,db);
				}	
			return dbCacheDic[name];
		}
		public  static BrateLix.Local.DB.MData  M_DB(string name)
		{
			
			// Same encryption choice as StaticM, but it always reloads the file and does not
			// update the cache.
			var isEncrypt=true;
			if(name!=TABLE_SYS){
                     
                MData table_sys =  StaticM(TABLE_SYS);
                
				if(!((IDictionary)table_sys).Contains(name)){
					isEncrypt = false;
				}
			}
			return LoadData(name,isEncrypt);
				
		}

        public static string HashtableToString(MData hashtable)
        {
            // Objects go through ReSetData so empty and null entries are dropped before
            // serializing; arrays are serialized unchanged.
            if (hashtable == null)
            {
                return string.Empty; ;
            }
            if (!hashtable.IsArray)
            {
				var reset = ReSetData(hashtable );
				return reset.ToJson()    ;  
			}else
			{
				return  hashtable.ToJson();
			}
        }
        /// <summary>
        /// 修正数据 空的值要去掉
        /// </summary>
        /// <param name="hashtable"></param>
        /// <returns></returns>
		public static JsonData ReSetData(JsonData hashtable)
        {
            // Keeps string and numeric values as they are, recurses into nested values whose JSON
            // is neither "{}" nor empty, and drops null or untyped entries; an array input is
            // returned as the same object.
            JsonData newTable = new JsonData();
          
			JsonData val = null;
              if (!hashtable.IsArray)
              {
                        foreach (DictionaryEntry de in (IDictionary)hashtable)
                        {
                            if (de.Value != null)
                            {
                                val = ((JsonData)de.Value);
								if(val.GetJsonType()!=JsonType.None){
									if (val.IsString ||val.IsInt ||val.IsLong ||val.IsDouble )
									{
										newTable[de.Key.ToString()] = val;
									}
									else if (val.ToJson() !="{}" && val.ToJson() != string.Empty)
									{
										newTable[de.Key.ToString()] = ReSetData(val);
									}
								}
                            }

                        }
              }
              else
              {
                  newTable =  hashtable;
              }

            return newTable;
        }
		
		
		
        /// <summary>
        /// 加载文件到系统
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static BrateLix.Local.DB.MData LoadData(string name,bool isEncrypt)
        {
           
           // A missing or unreadable file gives a null stream, so the text stays empty and the
           // table becomes "{}".
           MData returnData = new MData();
           using(Stream ms= LoadFileToStream(name+".txt"))
			{
	            string b = string.Empty;
	            if (ms !=null)
	            {
	                ms.Position = 0;
	                StreamReader sr = new StreamReader(ms);
					b = sr.ReadToEnd();
	                ms.Close();
	            }
	            if (b.Trim() == string.Empty)
	            {
	                b = "{}";
	            }
	            else if (isEncrypt)
	            {
	                b = Decrypt(b);
	                if (b.Trim() == string.Empty)
	                {
	                    b = "{}";
	                }
	            }
				
				JsonReader reader = new JsonReader(b);
				returnData =  JsonMapper.ToObject<MData>(reader);
			}
            // Records the table name on the loaded object.
            returnData.name = name;
            return returnData;
        }
        /// <summary>
        /// 写出文件到系统
        /// </summary>
        /// <param name="name"></param>
        public static void SaveData(MData hashtable,string name)
        {
			
			// Relative target path; Path.Combine with persistentDataPath returns fullFile itself
			// when fullFile is already rooted.
			string fullFile = Path.Combine(dataPath, name + ".txt");
			
			Stream hashtableWriter = null;
		
			FileInfo info = new FileInfo(Path.Combine(persistentDataPath,fullFile));
			try
			{
                string b = HashtableToString(hashtable);
               // The first save of a name adds it to table_sys and saves the registry, so later
               // loads decrypt it; saving table_sys itself adds its own key once, which stops the
               // recursion.
               MData TableData=StaticM(TABLE_SYS);
									if (!((IDictionary)TableData).Contains(name))
									{
										((IDictionary)TableData).Add(name, 0);
										SaveData(TableData, TABLE_SYS);
									}

	            // All saved tables are encrypted, which matches the table_sys registration above.
	            b = Encrypt(b);			    
			   byte[] data = Encoding.UTF8.GetBytes(b);
	
				// Create And Write All Bytes
				string tmpFile = info.FullName + ".tmp";
				// Writes to a .tmp file first, then deletes the old file and moves the temp into
				// place, so a failed write does not replace the old file with partial data.
				hashtableWriter = new FileInfo(tmpFile).Create();
				hashtableWriter.Write(data, 0, data.Length);
				hashtableWriter.Close();
				hashtableWriter.Dispose();
				if(info.Exists){
					info.Delete();
				}
				File.Move(tmpFile, info.FullName);
			}
			catch (Exception ex)
			{
				// Any failure is only logged; callers get no signal that the save did not happen.
				Debug.Log(ex.Message);
			}
        }
		
		/// <summary>
		/// 将制定的文件转换为流
		/// </summary>
		/// <param name="filename">文件路径</param>
		/// <returns>转换结果</returns>
		public static Stream LoadFileToStream(string filename)
		{
			
			try
			{
				// Names containing "://" are fetched with WWW and busy-waited until done; others
				// are opened as local files. Any exception returns null.
				filename = Path.Combine(dataPath, filename);
				
				if(filename.Contains("://")){
					WWW www = new WWW(filename);
					while(!www.isDone);
					return new MemoryStream(www.bytes);
				}else{
					
					return File.OpenRead(filename);
				}
			}
			catch
			{
				return null;
			}
		}
		
	   /// <summary>
		/// 根据字符串来获取值
		/// </summary>
		/// <param name="key">键</param>
		/// <returns>值</returns>
        protected int GetIntConfigValue(string key)
        {
            int returnData = 0;
            // Returns 10 for "RELIVE_TIMES_BASE_COST" and 0 for every other key.
            switch (key)
            {
                case "RELIVE_TIMES_BASE_COST":
                    returnData = 10;
                    break;
            }
            return returnData;
        }
        
        /// <summary>
        /// 转换时间
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
		
        protected int ConvertDateTimeInt(System.DateTime time)
        {
            // Whole seconds between time and 1970-01-01 passed through
            // TimeZone.CurrentTimeZone.ToLocalTime; the cast truncates fractions.
            int intResult = 0;
            System.DateTime startTime =System.TimeZone.CurrentTimeZone.ToLocalTime(
                new System.DateTime(1970, 1, 1));
            intResult = (int)(time - startTime).TotalSeconds;
            return intResult;
        }
		/// <summary>
		/// 翻译一段文本
		/// </summary>
		/// <param name="key">文本在配置表中对应的key</param>
		/// <returns>转换后的文本</returns>

		public String L(string key){
			return LanguageManager.Instance.GetValueByKey(key);
		}
		/// <summary>
		/// 获取一段字符串配置信息
		/// </summary>
		/// <param name="key">在配置中的key</param>
		/// <returns>对应key的值</returns>
		public String C(string key){
			// An unknown key is returned as the result itself, so a misspelled key yields its own
			// name rather than an error.
			if(((IDictionary)this.CONFIG_DATA).Contains(key))
			{
				
				return this.CONFIG_DATA[key].ToString();
			}else{
				return key;
			}
		}
		
		/// <summary>
		/// format must produce text matching "yyyy-MM-dd HH:mm:ss"; for example "{0:yyyy-MM-dd}
		/// 00:00:00" gives the seconds value of that day's midnight.
		/// </summary>
		protected long unix_time(string format, DateTime dateTime)
		{
			string result = string.Format(format,dateTime);
			return time(DateTime.ParseExact(result, "yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.AllowInnerWhite));
			
		}
		
		/**
		 * 文本分割
		 **/
		public String[] explode(string key,object data){
			
			// Splits on the key's first character only; an empty key throws.
			return explode(key[0],data);
		}
		
		/**
		 * 文本分割
		 **/
		public String[] explode(char key,object data){
			// null data gives null rather than an empty array; anything else is split on its
			// ToString text.
			if(data == null){
				
				return null;
			}
			return data.ToString().Split(key);
		}
		
		/**
		 * push一个元素至array中
		 **/
		protected void array_push<T>(List<T> list,T com){
			list.Add(com);
		}
		
		/**
		 * 获取当前时间
		 **/
		protected long time(){
			
			// Seconds from the same local epoch as time(DateTime), using DateTime.Now.
			return time(System.DateTime.Now);
		}
		
		/**
		 * 根据当前时间获取1970.1.1至今的时间
		 **/
		protected long  time(DateTime dateTime)
		{
	
			DateTime startTime =System.TimeZone.CurrentTimeZone.ToLocalTime(
				new System.DateTime(1970, 1, 1));
			return System.Convert.ToInt64((dateTime - startTime).TotalSeconds);
		}
		/**
		 * 判断元素是否为空
		 **/
		protected bool empty(object obj){
			// Treats null and values whose text is empty as empty; 0 and "0" are not empty.
			if(obj==null || obj.ToString()==string.Empty){
				return true;
			}else{
				return false;
			}
		}
		/**
		 * int转换
		 **/
		public int intval(object data){
			// null or empty gives 0; any other text must parse as an int, or int.Parse throws.
			if(empty(data)){
				return 0;	
			}else{
				return int.Parse(data.ToString());
			}
		}
		
		/**
		 * 检查玩家是否有足够金币数
		 **/
		public bool CheckPlayerGold(int num){
			return CheckPlayerItem("gold",num);
		}
		/**
		 * 检查玩家是否有足够房卡数
		 **/
		public bool CheckPlayerCash(int num){
			return CheckPlayerItem("cash",num);
		}
		/**
		 * 检查玩家是否有足够礼金
		 **/
		public bool CheckPlayerLove(int num){
			return CheckPlayerItem("love",num);
		}
		/**
		 * 检查玩家是否有足够荣誉数
		 **/
		public bool CheckPlayerHonour(int num){
			return CheckPlayerItem("honour",num);
		}
		
		/**
		 * 检查玩家是否有足够体力数
		 **/
		public bool CheckPlayerEnergy(int num){
			return CheckPlayerItem("energy",num);
		}
		
		/**
		 * 消费玩家金币
		 **/
		public void CostPlayerGold(int num){
			CostPlayerItem("gold",num);
		}
		
		/**
		 * 消费玩家房卡
		 **/
		public void CostPlayerCash(int num){
			CostPlayerItem("cash",num);
		}
		
		/**
		 * 消费玩家礼金
		 **/
		public void CostPlayerLove(int num){
			CostPlayerItem("love",num);
		}
		
		/**
		 * 消费玩家荣誉
		 **/
		public void CostPlayerHonour(int num){
			CostPlayerItem("honour",num);
		}
		/**
		 * 消费玩家体力
		 **/
		public void CostPlayerEnergy(int num){
			// When energy is at or above max_energy before spending, the regeneration clock starts
			// now; max_energy is compared without an offset.
			if(this.intval(PLAYER_INFO["energy"]) - PLAYER_RAND_NUM >= this.intval(PLAYER_INFO["max_energy"])){
				PLAYER_INFO["last_energy_time"] = time();
			}
			// Subtracting from the stored value leaves the offset in place, so the real value
			// drops by num.
			PLAYER_INFO["energy"] = this.intval(PLAYER_INFO["energy"]) - num;
			this.M("player").Save();
		}

		
		/**
		 * 检查玩家某一项资产是否足够某一个值
		 **/
		public bool CheckPlayerItem(string fieldname,int num){
			// Compares the real amount (stored minus randnum) with num; for example gold 1300 with
			// randnum 300 covers any num up to 1000.
			int rand = this.intval(PLAYER_INFO[RAND_NUM_NAME]);
			if(this.intval(PLAYER_INFO[fieldname]) - rand < this.intval(num) ){
				return false;
			}else{
				return true;
			}
		}
		
		/**
		 * 消费玩家某一项资产
		 **/		
		public void CostPlayerItem(string fieldname,int num){
			// Changes only the cached row; nothing is saved here.
			PLAYER_INFO[fieldname] = this.intval(PLAYER_INFO[fieldname]) - num;
		}
		
		/**
		 * 检查玩家某一个材料是否足够num个
		 **/
		public int CheckMaterial(int goods_id,int num){
			// Returns the goods row id when the real count covers num, and 0 when the goods is
			// missing or short, so callers test for a non-zero result.
			JsonData goods =  GetPlayerGoodsByGoodsId(goods_id);
			if(empty(goods)){
				return 0;
			}
			if(this.intval(num) > this.intval(goods["num"]) - this.intval(goods[RAND_NUM_NAME])  ){
					return 0;
				
			}else{
				return this.intval(goods["id"]);
			}			
		}
				
		/**
		 * 消费玩家某一种材料
		 **/
		
		public void CostPlayerMaterial(int goods_id,int num){
			// Subtracts num from the stored count and clamps results below 1 to 0; nothing is
			// saved here.
			var where = new JsonData();
			where["goods_id"] = goods_id;
			JsonData goods = this.M("goods").where(where).find();
			
			if(goods != null){
				int rand = this.intval(goods["num"]) - num;
				if(rand < 1){ 
					rand  = 0;
				}
				goods["num"] = rand;
			}
		}
		
		/**
		 * 判断是否是材料
		 **/
		public bool CheckIsMaterial(int type,int subtype ){
			// Materials are type 4 with a subtype from 8 to 17 inclusive.
			if((type ==4) && ( subtype >=8 && subtype<=17)){
				return true;
			}
			return false;
		}
		
		/**
		 * 检查玩家背包是否有足够空位
		 **/
		public bool CheckPlayerBackPack(int num){
			// Counts backpack rows of non-material type with a real count above 0, one cell each.
			// For example 20 cells with 18 used allow num 2 but reject num 3.
			int cell = this.intval(PLAYER_INFO["cell_num"]);
			var where = new JsonData();
			where["location"] = this.C("IN_BACKPACK");
			MData goods = this.M("goods").where(where).select();
			int totalNum = 0;
			
			for(var i=0;i<goods.Count;i++){
				JsonData good = goods[i];
				int rand = this.intval(good[RAND_NUM_NAME]);
				if( this.intval(good["type"]) !=4 && this.intval(good["num"]) - rand > 0){
					totalNum++;
				}
			}
			if(cell < totalNum + num){
				return false;
			}
			return true;	
		}

		
		/**
		 * 根据传入的概率数组，随机抽取符合要求的下标
		 **/
		public int get_rand(List<int> proArr){
			var newArr = new string[proArr.Count];
			int i = 0;
			foreach(int a in proArr){
				newArr[i] = a.ToString();
				i++;	
			}
			return get_rand(newArr);
				
		}
		
		/**
		 * 根据概率，随机获取一个元素下标
		 **/		
		public int get_rand(string[] proArr)
		{	
			// Stays -1 when no weight is non-empty or every draw misses.
			int result = -1;
			int proSum = 0;
	
			foreach(string a in proArr){
				if(a != string.Empty){
					proSum += this.intval(a);
				}
			}
			 
			// Draws one index in proportion to its weight. For weights "30","","70": the first
			// draw is 1..100, and 1..30 picks index 0; otherwise the sum drops to 70, the empty
			// entry is skipped, and the next draw of 1..70 always picks index 2.
			int randNum = 0;
			for (int k = 0; k < proArr.Length; k++ ) 
			{
				if(proArr[k] != string.Empty){
					randNum = UnityEngine.Random.Range(1, proSum + 1);
					if (randNum <= this.intval(proArr[k])) 
					{
						result = k;
						break;       
					}
					else 
					{		
						proSum -= this.intval(proArr[k]);
					}
				}																													
			}
			return result;
		}
		

		/// <summary>
		/// Builds a new goods row from its template and takes a fresh id from the autoId counter on
		/// every call, even when the row is later discarded.
		/// </summary>
		protected JsonData initgoodsInfo(GoodsBasic gInfo){
			var returnData = new JsonData();
			returnData["id"] = this.GetAutoId("goods");
			returnData["goods_id"] = gInfo.goods_id;
			returnData["goods_name"] = gInfo.goods_name;
			returnData["type"] = gInfo.type;
			returnData["subtype"] = gInfo.subtype;
			returnData["num"] = 1;
			returnData["parts"] =gInfo.initParts;
			returnData["def"] = this.intval(gInfo.baseDef);
			returnData["hp"] = this.intval(gInfo.baseHP);
			returnData["mp"] = 0;
			returnData["hit"] = this.intval(gInfo.baseDex);
			returnData["dodge"] = this.intval(gInfo.baseDodge);
			returnData["crit"] = this.intval(gInfo.crit);			
			returnData["crit_hurt"] = this.intval(gInfo.crit_hurt);
			returnData["ten"] = this.intval(gInfo.baseTenacity);
			returnData["speed"] = this.intval(gInfo.baseSpeed);			
			returnData["attack"] = this.intval(gInfo.baseAttack);
			returnData["weapon_speed"] = this.intval(gInfo.baseRate);			
			returnData["att_distan"] = Mathf.CeilToInt(gInfo.range);
			returnData["penetration"] = this.intval(gInfo.penetration);
			returnData["ant_penetration"] = 0;
			returnData["bullet_num"] = this.intval(gInfo.baseClip);
			returnData["reload_speed"] = this.intval(gInfo.reloadSpeed);
			returnData["crit_hurt"] = this.intval(gInfo.crit_hurt);
			returnData["exp_get"] = 0;
			returnData["euip_drop"] = 0;
			returnData["glod_get"] = 0;
			returnData["skill_cd"] = 0;
			returnData["skill_effct_delay"] = 0;
			returnData["skill_tigger"] = 0;
			returnData["skill_effect_anti"] = 0;
			returnData["tjbq_anti"] = 0;
			returnData["wxcfq_anti"] = 0;
			returnData["sdq_anti"] = 0;
			returnData["jjbq_anti"] = 0;
			returnData["cfq_anti"] = 0;
			returnData["qjq_anti"] = 0;
			returnData["level"] = 1;
			returnData["star"] = 1;
			returnData["isUpStar"] = 1;
			returnData["quality"] = 1;
			returnData["tired"] = this.intval(gInfo.tired);
			returnData["max_stren"] = this.intval(gInfo.maxStren);
			returnData["energy"] = this.intval(gInfo.energy);
			returnData["level"] = 1;
			returnData["sell_price"] = this.intval(gInfo.sell_price);
			returnData["stren_num"] = 0;
			returnData["polish_num"] = 0;
			returnData["exp"] = 0;
			returnData["max_exp"] = 0;
			returnData["motility"] = 0;
			returnData["holes"] = string.Empty;
			returnData["polish_pro"] = string.Empty;
			returnData["new_polish_pro"] = string.Empty;
			returnData["randpro"] = string.Empty;		
			returnData["tired"] = 0;
			returnData["skillId"] = 0;
			// For each rollable stat, a base at or below the max is replaced by Random.Range(base,
			// max), whose upper end is exclusive: base 10 and max 15 give 10 to 14, and base equal
			// to max stays unchanged.
			foreach(string field in RAND_VALE_FIELD){
				int addnum = 0;
				switch(field){
					case "hp":
						addnum = gInfo.maxHp;
						break;
					case "def":
						addnum = gInfo.maxDef;
						break;
					case "hit":
						addnum = gInfo.maxHit;
						break;
					case "dodge":
						addnum = gInfo.maxDodge;
						break;
					case "crit":
						addnum = gInfo.maxCrit;
						break;
					case "ten":
						addnum = gInfo.maxTen;
						break;
					case "attack":
						addnum = gInfo.maxAttack;
						break;
				}
				if(this.intval(returnData[field]) <= addnum){//resset the num to a random number	
					returnData[field] = UnityEngine.Random.Range(this.intval(returnData[field]),addnum);	
				}
			}
			
			// One offset per row is added to every BASE_FIELD stat, stren_num and num, so a new
			// row's num is 1 plus the offset.
			int rand = this.getRandnum();
			returnData[RAND_NUM_NAME] = rand;
			
			foreach(string field in BASE_FIELD){
				returnData[field] = this.intval(returnData[field]) + rand;						
			}
			
			
			returnData["stren_num"] = this.intval(returnData["stren_num"]) + rand;
			returnData["num"] = this.intval(returnData["num"]) + rand;
			return returnData;
		}
		
		/**
		 * 通过goods_id获取玩家物品
		 **/
		private JsonData GetPlayerGoodsByGoodsId(int goods_id){
			var where = new JsonData();
			where["goods_id"] = goods_id;
			JsonData goods = this.M("goods").where(where).find();
			return goods;	
		}

		
		
		/**
		 * 赠送物品函数
		 **/
		public int give_goods(string goods,string location,int num){
			return give_goods(goods, location, num,0);
		}
		public int give_goods(string goods,string location,int num,int skill_id){			
			return give_goods(goods,this.intval(location),num,skill_id);
		}
		/// <summary>
		/// goods is "goods_id" or "goods_id|star" (star defaults to 1); the result is the id of the
		/// last created or updated row, or 0 when num is 0 for non-materials.
		/// </summary>
		public int give_goods(string goods,int location,int num,int skill_id){
			int goods_id,star;
			int lastID = 0;
			string[] goodsInfo;
			// A "|" at position 0 does not count, so such text goes to int.Parse of the whole
			// string.
			if(goods.IndexOf("|") > 0){//含有品阶
				goodsInfo = goods.Split('|');
				goods_id = int.Parse(goodsInfo[0]);
				star  = int.Parse(goodsInfo[1]);
			}else{
				goods_id = int.Parse(goods);
				star = 1;
			}
			GoodsBasic gInfo = GoodsListManage.Instance.getBasicGood(goods_id);
			// Materials stack in a single row: an existing row gains num, and a negative real
			// count is first reset to zero.
			if(CheckIsMaterial(gInfo.type,gInfo.subtype)){
				var newGoods = initgoodsInfo(gInfo);
				var data = this.GetPlayerGoodsByGoodsId(goods_id);
				if(data != null){
					int rand = this.intval(data[RAND_NUM_NAME]);
					int jiafanum = this.intval(data["num"]) - rand;
					if(jiafanum < 0){
						data["num"] = rand;	
					}
					data["num"] = this.intval(data["num"]) +  num;
					lastID = this.intval(data["id"]);
				}else{					
					newGoods["location"] = location;
					// The template already holds 1 plus the offset, so adding num - 1 leaves a
					// real count of num.
					newGoods["num"] = this.intval(newGoods["num"]) + num - 1; 

					lastID =this.intval(newGoods["id"]);
					this.M("goods").Add(newGoods);
					
				}		
				this.M("goods").Save();
				return lastID;
			}

			// Non-materials are created one row per unit, each with its own offset and drop
			// attributes.
			if(star < 1){
				star = 1;
			}
			
			
			
			//如果是装备强化附件
						
			EquipPolishStarVO polish = EquipManager.Instance.GetEquipPolishStar(gInfo.type+"_"+star);
						
			List<int> lastIDs = new List<int>();
			lastID = 0;
			string randpro = string.Empty;
			for(int i=0;i<num;i++){				
				var newGoods = initgoodsInfo(gInfo);
				
				if(star>1){
					// Removes the offset so the star multiplier scales real values, then re-adds
					// it: attack 350 with offset 300 becomes 50, then ceil(50*1.2) gives 60, and
					// 360 is stored.
					AddRandNum(newGoods,false);			
					if(polish!=null){
						
						
						var psArrs = polish.property.Split(',');

						var psValue = polish.provalue;
						foreach(string field in psArrs){
							newGoods[field] = this.intval(Mathf.Ceil(this.intval(newGoods[field])*psValue));
						}
					}
					
					AddRandNum(newGoods,true);
				}
				string parts = newGoods["parts"].ToString();
				string[] partsArr = this.explode(',',parts);
				string newparts = string.Empty;
				// Each non-zero part id becomes its own goods row with location PART_ON_EQUIP; the
				// equipment keeps the parts' goods_ids joined with "|".
				foreach(string _part in partsArr){
					if(this.intval(_part) != 0){
						GoodsBasic partInfo = GoodsListManage.Instance.getBasicGood(this.intval(_part));//让部件进入背包
						JsonData partData = initgoodsInfo(partInfo);
						partData["player_id"] = this.PLAYER_ID;
						partData["location"] = this.C("PART_ON_EQUIP");					
						this.M("goods").AddData(partData);
						newparts = newparts + partData["goods_id"] +"|";
					}
				}
				if(!empty(newparts)){
					newparts = newparts.Substring(0,newparts.Length-1);
				}
				//抽取掉落属性
				switch(gInfo.type){
					// Only types 2, 6, 7 and 8 draw random drop attributes.
					case 2:
					case 6:
					case 7:
					case 8:
						randpro = GetDropRandPro(gInfo.type,star);
						newGoods["randpro"] = randpro;
						break;
				}
						
				
				newGoods["skillId"] = this.intval(skill_id);
				
				
				newGoods["player_id"] = this.intval(PLAYER_ID);
				newGoods["location"] = this.intval(location); 
				newGoods["parts"] = newparts;
				newGoods["star"] = this.intval(star);
				
				this.M("goods").AddData(newGoods);
				lastID = this.intval(newGoods["id"]);
				lastIDs.Add(lastID);

	
				
			   //如果存在掉落属性，则写入goods_attribute
				if(!empty(randpro)){
					// Each "field|value" pair becomes a goods_attribute row of type GOODS_ATT_DROP
					// with its own offset added to the value.
					string[] randArr = this.explode(',',randpro);
					
					foreach(string x in randArr){
	
						var rand = this.getRandnum();
						string[] pos = this.explode('|',x);
						var this_attr = new JsonData();
						this_attr["player_id"] = this.PLAYER_ID;
						this_attr["gid"] = lastID;
						this_attr["type"] =this.C("GOODS_ATT_DROP");
						this_attr["fieldname"] = pos[0];
						this_attr["fieldvalue"] = this.intval(pos[1])+rand;
						this_attr[RAND_NUM_NAME] = rand;
						this.M("goods_attribute").AddData(this_attr);			
					}
				}
				
				//储存图鉴
				if(this.intval(newGoods["type"]) == 1){	
					this.AddTuJian(goods_id,star);
				}
				
			}

			
			// The goods table is saved once after all rows are added, and goods_attribute only
			// when drop attributes were drawn.
			this.M("goods").Save();
			if(!empty(randpro)){
				this.M("goods_attribute").Save();
			}

			if(num > 1){
				return lastID;
			}else{
				return lastID; 
			}
		}
		
		/**
		 * 图鉴
		 * 存储与关联
		 * */
		
		public void AddTuJian(int goods_id,int star){
			var where = new JsonData();
			where["goods_id"] = goods_id;
			where["star"] = star;
			JsonData tujian = this.M("player_tujian").where(where).find();
			// Only one tujian row per goods_id and star combination is added; the table is saved
			// either way.
			if(tujian == null){//添加
				var insertData = new JsonData();
				insertData["player_id"] = PLAYER_ID;
				insertData["goods_id"] = goods_id;
				insertData["star"] = star;
				insertData["status"] = 1;
				this.M("player_tujian").AddData(insertData);
			}
			this.M("player_tujian").Save();
		}
									
		/// <summary>
		/// Returns "fieldId|value" pairs joined by commas, for example "def|40,hp|25", or an empty
		/// string when propety_num is 0 or a value table is missing.
		/// </summary>
		private string GetDropRandPro(int type,int star){			
			string result = string.Empty;
			EquipUpStarProVO pro = EquipManager.Instance.GetEquipUpStarProVO(type+"_"+star);
			string[] proIds = this.explode(',',pro.property);
			List<string> propArr = new List<string>();
			foreach(string x in proIds){						
				propArr.Add(x);	
			}
			
			var dropConfig  = EquipManager.Instance.GetDropEquipConfigVO(type+"_"+star);
			int num = dropConfig.propety_num;
			if(num >0){
				string[] proIdArr = this.explode(',',dropConfig.propeties);
				string[] proIdRateArr = this.explode(',',dropConfig.propeties_pro);
				var proIdNewArr = new List<string>();
				int k,l;
				for(k=0;k<num;k++){//在所有的属性中，随机抽取属性
					l =this.intval(get_rand(proIdRateArr));
					// Clearing the drawn weight stops the same attribute from being drawn twice.
					proIdRateArr[l] = string.Empty;//不弄掉，会影响下次抽取结果
					
					if(!empty(proIdArr[l])){
						proIdNewArr.Add(proIdArr[l]);
					}
				}
				var resultArr = new List<string>();
				foreach(string x in proIdNewArr){
					var proValue = EquipManager.Instance.GetDropEquipProValueVO(type+"_"+star+"_"+x);
					if(proValue==null){
						return result;
					}
					string[] randPros = this.explode(',',proValue.propeties_value);
					string[] randProsRate = this.explode(',',proValue.propeties_value_pro);
					// The value for each chosen attribute is drawn from its own weighted list.
					int rn = this.get_rand(randProsRate);
					if(propArr.Contains(x)){	
						resultArr.Add(randPros[rn]);
					}else{
						resultArr.Add(randPros[rn]);
					}
					
				}
				string newParam = string.Empty;
				int n;
				for(n = 0;n<num;n++){
					if(!empty(proIdNewArr[n])){
						 
						newParam = newParam + proIdNewArr[n] + '|' + this.intval(resultArr[n]) + ",";
					}
				}
				result = newParam.Substring(0,newParam.Length-1);
			}	
			
			return result;
			
		}

		/**
		 * 发送带有材料的邮件
		 * **/
		public int PushGoodsInMail(int type,string title,string content,string goods,int num,string skill,string skillpro){
			// Mail award is "goods|num" when goods is given, else empty; the mail starts in state
			// MAIL_NEW and the table is saved at once.
			var returnData = new JsonData();
			int id = GetAutoId("mail");
			returnData["id"] = id;
			returnData["player_id"] = PLAYER_ID;
			returnData["type"] = type;
			returnData["title"] = title;
			returnData["content"] = content;
			if(!empty(goods)){
				returnData["award"] = goods+"|"+num;
			}else{
				returnData["award"] = string.Empty;
			}
			returnData["skill"] = skill;
			returnData["skillpro"] = skillpro;
			returnData["state"] = C("MAIL_NEW");
			returnData["sendtime"] = time();
			returnData["gottime"] = 0;
			this.M("mail").AddData(returnData);
			this.M("mail").Save();
			return id;
		}
		
		
		/**
		 * 获取玩家物品信息 by gid
		 **/
		public JsonData getPlayerGoodsInfo(int gid){
			var where =  new JsonData();
			where["id"] = gid;
			return this.M("goods").where(where).find();
		}
		
		/**
		 * 获取玩家物品信息 by goodsIds
		 **/
		protected MData getPlayerGoodsList(List<int> arr){
			// Rows come back in table order, not in the order of the ids given.
			return getListByIds("goods","id",arr);
		}
		
		/**
		 * 获取玩家技能列表 by goodsIds
		 **/
		protected MData getPlayerSkillList(List<int> arr){
			return getListByIds("skill","id",arr);
		}
		
		
		/**
		 * 获取玩家数据列表 by Ids
		 **/
		protected MData getListByIds(string table,string fieldname,List<int> idsArr){
			MData ret = new MData();
			MData db = this.M(table);
			for(var i=0;i < db.Count;i++){
				JsonData obj = db[i];
				// Every row must hold a parseable integer in fieldname, or int.Parse throws.
				int id = int.Parse(obj[fieldname].ToString());
				if(idsArr.Contains(id)){
					ret.Add(obj);
				}
			}
			return ret;			
		}
		
		/**
		 * 更新玩家数据 by gid
		 **/
		protected void UpdatePlayerGoodsInfo(int gid,JsonData data){
			// Copies every key of data onto the row and saves; the row must exist.
			var goodsInfo = getPlayerGoodsInfo(gid);
			foreach(DictionaryEntry de in (IDictionary)data){
				goodsInfo[(string)de.Key] = (JsonData)de.Value;
			}
			this.M("goods").Save();
		}
		
		/**
		 * 删除玩家物品 by gid
		 **/
		protected void delete_goods(int gid)
		{
			// Marks the row with location DELETE instead of removing it; nothing is saved here.
			var goodsInfo = getPlayerGoodsInfo(gid);
			if(goodsInfo != null){
				goodsInfo["location"] = this.C("DELETE");	
			}
				
		}
		/**
		 * 添加玩家技能
		 **/
		protected int addPlayerSkill(int player_id,int skillId,int level ,int status )
		{
			// Adds the skill row but does not save the skill table.
			var returnData = new JsonData();
			int id = GetAutoId("skill");
			returnData["id"] = id;
			returnData["player_id"] = player_id;
			returnData["skill_id"] = skillId;
			returnData["level"] = level;
			returnData["status"] = status;
			this.M("skill").AddData(returnData);
			return id;
		}

		/**
		 * 充值玩家属性信息
		 **/		
		public void CalculatePlayer(){
			var ret = new JsonData();
			// The level table values are plain, so stats are computed without offsets until they
			// are re-added at the end.
			int rand = this.intval(PLAYER_INFO[RAND_NUM_NAME]);
			int level = (this.intval(PLAYER_INFO["level"]) - rand);
			
			//...记录玩家属性
			MPlayerLevelAndExp endLE = EquipManager.Instance.GetMPlayerLevelAndExp(level);
			ret["max_energy"] = endLE.energy;
			ret["hp"] = endLE.hp;
			ret["hp_lim"] = endLE.hp;
			ret["def"] = endLE.def;
			ret["hit"] = endLE.hit;
			ret["dodge"] = endLE.dodge;
			ret["crit"] = endLE.crit;
			ret["ten"] = endLE.ten;
			ret["speed"] = endLE.speed;
			ret["attack"] = endLE.attack;
			ret["weapon_speed"] = endLE.weapon_speed;
			ret["att_distan"] = endLE.att_distan;
			ret["penetration"] = endLE.penetration;
			ret["ant_penetration"] = 0;
			ret["bullet_num"] = endLE.bullet_num;
			ret["reload_speed"] = endLE.reload_speed;
			ret["crit_hurt"] = endLE.crit_hurt;
			ret["exp_get"] = endLE.exp_get;
			ret["euip_drop"] = endLE.euip_drop;
			ret["glod_get"] = endLE.glod_get;
			ret["skill_cd"] = endLE.skill_cd;
			ret["skill_effct_delay"] = endLE.skill_effct_delay;
			ret["skill_tigger"] = endLE.skill_tigger;
			ret["skill_effect_anti"] = endLE.skill_effect_anti;
			ret["tjbq_anti"] = endLE.tjbq_anti;
			ret["wxcfq_anti"] = endLE.wxcfq_anti;
			ret["sdq_anti"] = endLE.sdq_anti;
			ret["jjbq_anti"] = endLE.jjbq_anti;
			ret["cfq_anti"] = endLE.cfq_anti;
			ret["qjq_anti"] = endLE.qjq_anti;
			
			
			var param = new JsonData();
			param["location"] = this.C("ON_EQUIP");
			MData equips = this.M("goods").where(param).select();
			// addparts holds the ids of equipped rows plus 0; only goods_attribute rows whose gid
			// is in it count below.
			var addparts = new List<int>(); //部件编号组
			var gunbodys = new List<int>();
			//...附加装备
			addparts.Add(0);
			for(var i =0 ;i<equips.Count;i++){
				JsonData equip = equips[i];
				int addrand = this.intval(equip[RAND_NUM_NAME]);
				foreach(string field in BASE_FIELD){
					// Adds each equipped item's real stat by removing that row's own offset.
					ret[field] = this.intval(ret[field]) + this.intval(equip[field]) - addrand;
				}
				
				//获取部件
				addparts.Add(this.intval(equip["id"]));
				// Pipe-separated goods ids in holes are collected as gunbody rows whose stats go
				// to player_attribute.
				string [] holes = this.explode('|',equip["holes"].ToString());
				
				foreach(string hole in holes){
					if(this.intval(hole) != 0){
						gunbodys.Add(this.intval(hole));
					}
				}
				
			}

		
			
			//记录玩家战斗公共属性
			
			foreach(DictionaryEntry de in (IDictionary)PERCENT_FIELD){
				// A missing t_ key counts as 0. Each base stat becomes ceil(p1 +
				// p1*t/PERCENT_BASE): attack 200 with t_attack 1500 gives 230. The t_ key is then
				// blanked so it is not applied again.
				if(!((IDictionary)ret).Contains(de.Key.ToString())){
					((IDictionary)ret).Add(de.Key.ToString(),0);
				}
				int p1 = this.intval(ret[de.Value.ToString()]);
				float p2 = (float)this.intval(ret[de.Key.ToString()]) / (float)this.intval(C("PERCENT_BASE"));
				ret[de.Value.ToString()] = Mathf.CeilToInt(p1+ p2*p1);
				ret[de.Key.ToString()] = string.Empty;
				
			}
			
			


			// Overwrites the player's stats with plain values; ChangeValueByPercent later reads
			// these before the offset is added back.
			foreach(DictionaryEntry de  in (IDictionary) ret){
				PLAYER_INFO[(string)de.Key]=(JsonData) de.Value;
			}
			
			
			
			
			
			// player_attribute holds only bonus amounts and is rebuilt from zero each time.
			MData playerAttr = this.M("player_attribute");
			foreach(string field in BASE_FIELD){
				playerAttr[field] = 0;
			}
			
			
			//玩家物品附加值--部件 gunbody hole_parts
			
			foreach(int gunbody in gunbodys){
				// Each gunbody row must exist, since its offset and stats are read without a null
				// check.
				param = new JsonData();
				param["id"] = gunbody;
				JsonData gunbodyinfo  = this.M("goods").where(param).find();
				int addrand = this.intval(gunbodyinfo[RAND_NUM_NAME]);
				foreach(string field in BASE_FIELD){
					playerAttr[field] = this.intval(playerAttr[field]) + this.intval(gunbodyinfo[field])-addrand;
				}
					
			}

			//获取玩家装备部件
			param = new JsonData();
			param["type"] = C("GOODS_ATT_POLISH");
			MData parts = this.M("goods_attribute");
			MData parts2 = new MData();//取出符合条件的属性
			for(int i=0;i<parts.Count;i++){
				JsonData obj= parts[i];
				int addpart = this.intval(obj["gid"]);
				//直接保存进去，不执行附加属性
				if((obj["type"].ToString() == C("GOODS_ATT_POLISH") || obj["type"].ToString() == C("GOODS_ATT_DROP")) && addparts.Contains(addpart)){		
					parts2.Add(obj);		
				}
			}
			for(int i=0 ; i<parts2.Count;i++){
				JsonData part = parts2[i];
				string fieldname = part["fieldname"].ToString();				
				int addrand = this.intval(part[RAND_NUM_NAME]);
				
				// Percentage attributes scale the player's base stat: t_hp value 500 with hp 2000
				// adds ceil(500/10000*2000) = 100.
				if(((IDictionary)PERCENT_FIELD).Contains(fieldname)){
					
					string basefield = PERCENT_FIELD[fieldname].ToString();
					
					playerAttr[basefield] =this.intval(playerAttr[basefield]) + Mathf.CeilToInt( (float)(this.intval(part["fieldvalue"])-addrand)/this.intval(C("PERCENT_BASE")) * this.intval(ret[basefield]));					
				}else{
					playerAttr[fieldname] =this.intval(playerAttr[fieldname]) + this.intval(part["fieldvalue"])-addrand;
				}

			}
			
			//玩家等级--->VIP等级加成
			int viplv = this.intval(PLAYER_INFO["vip"]);
			// VIP and career bonuses are percentages of the player stat plus the bonus so far.
			var vip_changeattr = EquipManager.Instance.GetVIPVO(viplv);
			if(vip_changeattr != null){
				ChangeValueByPercent("bullet_num",vip_changeattr.bullet_num,playerAttr);
				ChangeValueByPercent("attack",vip_changeattr.attack,playerAttr);
				ChangeValueByPercent("hp",vip_changeattr.hp,playerAttr);
				ChangeValueByPercent("def",vip_changeattr.def,playerAttr);
				ChangeValueByPercent("crit_hurt",vip_changeattr.crit_hurt,playerAttr);
				ChangeValueByPercent("weapon_speed",vip_changeattr.weapon_speed,playerAttr);
				ChangeValueByPercent("att_distan",vip_changeattr.att_distan,playerAttr);
			}
		
				//人物职业的加成
				var careerinfo = MapManager.Instance.GetCareerInfo(this.intval(PLAYER_INFO["career"]));
				ChangeValueByPercent("hp",careerinfo.hp,playerAttr);
				ChangeValueByPercent("attack",careerinfo.attack,playerAttr);
				ChangeValueByPercent("def",careerinfo.def,playerAttr);
				ChangeValueByPercent("crit",careerinfo.crit,playerAttr);
				// The offset is re-added only after the bonuses, because ChangeValueByPercent
				// reads PLAYER_INFO as plain values.
				foreach(string field in BASE_FIELD){
					PLAYER_INFO[field] = this.intval(PLAYER_INFO[field]) + rand;
				}
				this.M("player").Save();
			
				foreach(string field in BASE_FIELD){
					playerAttr[field] = this.intval(playerAttr[field]) + rand;
				}
				
				
				this.M("player").Save();
				this.M("player_attribute").Save();
			
					
			
			

		}


		/**
		 * 属性的计算
		 * 按给的百分比--负数
		 * **/
		private void ChangeValueByPercent(string key ,int value,MData data){
			int plus = this.intval(data[key]) + this.intval(PLAYER_INFO[key]);		
			data[key] = this.intval(data[key]) + Mathf.Floor(plus*value/100f);
		}
		
	
		/**
		 * 判定是否是基础属性
		 * **/
		private bool CheckIsBASE_FIELD(string fieldname){
			foreach(string field in BASE_FIELD){
				if(fieldname == field){
					return true;
				}
			}
			return false;
		}
		
		/**
		 *获取背包的物品
		 **/
		protected JsonData getGoodsByLocation(int location){
			var where = new JsonData();
			where["location"] = location;
			return this.M("goods").where(where).select();
		}
		/**
		 * 核查任务-参数：任务类型|增减|数值
		 * */
		public JsonData CheckTask(string[] op_arr){
			MData ret = new MData();
			foreach(string op_info in op_arr){
				//info:任务类型|增减|数值
				string op = string.Empty; //操作类型	
				string gain = string.Empty;	//增减
				if(op_info.IndexOf("|") > 0){
					string[] op_arr_info = op_info.Split('|');
					op = op_arr_info[0];
					for(int i=1;i<op_arr_info.Length;i++){
						if(i == 1){//数值
							gain = op_arr_info[i];
						}else{
							gain = gain + "|" + op_arr_info[i];
						}
					}
					
				}else{
					op = op_info;				
				}
				
				
				var where = new JsonData();
				where["op"] = op;

				MData tasks = this.M("player_task").where(where).select();

				for(int i=0;i<tasks.Count;i++){
					
					JsonData task = tasks[i];
					
					
					// Tasks whose reward was already taken are skipped.
					if(this.intval(task["state"]) == this.intval(C("TASK_AWARD"))){//已完成的任务直接跳过
						continue;
					}
					
					int num = 0 ;	

					string[] condition = this.explode('|',task["condition"]);
					
					// Counter tasks add 1 per event, stop at total_num and then become
					// TASK_FINISH.
					switch(op){
						//攻占关卡总数
						case "guanka":
						case "jineng":
						case "youqingzhi":
						case "jingjichang":
						case "wuxiantiaozhan":
						case "damo":
						case "nenglitisheng":
						case "haoyouzhandou":
						case "jingjichangliansheng":
						case "hecheng":
						case "shangchenggoumai":
						case "rongyuduihuan":
						case "shilianchou":
						case "qianghua":
						case "zhuangbeifenjie":
							num = this.intval(task["num"]) + 1;
							
							if(num >= this.intval(task["total_num"])){
								num = this.intval(task["total_num"]);
								task["state"] = C("TASK_FINISH");
							}

							task["num"] = num;
							ret.Add(task);
							break;
						//技能抽取		
						case "chouka":
							// The draw counter grows by the number in gain instead of by 1.
							num = this.intval(task["num"])+this.intval(gain);
							
							if(num >= this.intval(task["total_num"])){
								num = this.intval(task["total_num"]);
								task["state"] = C("TASK_FINISH");
							}

							task["num"] = num;
							ret.Add(task);
							break;
						//强化到一定等级
						case "qianghuadengji":
							// gain is "a|b|level"; it must match condition[2] and condition[3],
							// and the level becomes the progress.
							string[]gain_info =this.explode('|',gain);			
							if(gain_info[0] == condition[2] && gain_info[1]== condition[3]){
								num = this.intval(gain_info[2]);
								
								if(num >= this.intval(task["total_num"])){
									num = this.intval(task["total_num"]);
									task["state"] = C("TASK_FINISH");
								}

								task["num"] = num;
								ret.Add(task);
							}
							break;
						//技能升级
						case "jinengdengji":
							// gain is "id|level"; the task finishes when id matches condition[1]
							// and level is at least condition[2].
							gain_info =this.explode('|',gain);
							if(condition[1] == gain_info[0] && this.intval(condition[2]) <= this.intval(gain_info[1])){
								task["num"]= 1;
								task["state"] = C("TASK_FINISH");
								ret.Add(task);
							}
							break;
						//通过关卡
						case "wanchengquyu":
							gain_info = this.explode('|',gain);
							if(condition[1] == gain_info[0] && this.intval(condition[2]) <= this.intval(gain_info[1])){
								task["num"] = 1;	
								task["state"] = C("TASK_FINISH");
								ret.Add(task);
							}
							break;
						//完成某一满星等级
						case "damopinzhi":

							// Finishes when gain reaches condition[1].
							if(this.intval(gain) >= this.intval(condition[1])){
								task["num"] = 1;	
								task["state"] = C("TASK_FINISH");
								ret.Add(task);
							}
							break;
						//完美通关	
						case "wanmeitongguan":
						{
							
							// whereTmp only counts maps of the city with any star below 3; the
							// task finishes when none remain.
							var whereTmp = new JsonData();							
							var mapList = this.M("player_map");
							for(var j=0;j<mapList.Count;j++){
								
								JsonData mapInfo = mapList[j];
								
								if(this.intval(mapInfo["city_id"]) == this.intval(condition[1])){
									if(this.intval(mapInfo["star_1"]) < 3 || this.intval(mapInfo["star_2"]) < 3 || this.intval(mapInfo["star_3"])<3){
										whereTmp.Add(mapInfo);
									}
								}
							}
							if(whereTmp.Count <1){
								task["num"] = 1;	
								task["state"] = C("TASK_FINISH");
								ret.Add(task);
							}
						}
							break;
						//获得道具
						case "goods":
							where.Clear();
						
							// condition holds type, subtype, goods_id, star and count at indices 1
							// to 5; type and subtype filter when both are set, type alone when
							// subtype is 0, otherwise goods_id.
							if(this.intval(condition[1]) > 0 && this.intval(condition[2]) > 0){
								//获取部件
								where["type"] = condition[1];
								where["subtype"] = condition[2];
								where["star"] = condition[4];
							}else if (this.intval(condition[1]) > 0 && this.intval(condition[2]) == 0){//只有type
								where["type"] = condition[1];
								where["star"] = condition[4];
							}else{
								where["goods_id"] = condition[3];
								where["star"] = condition[4];
							}
							// A star of 0 sets star to null in the filter.
							if(this.intval(condition[4]) == 0){
								where["star"] = null;	
							}
							MData totalGoods = this.M("goods").where(where).select();
							if(totalGoods.Count >= this.intval(condition[5])){
								// Progress is set only when the count is met, but the task is
								// added to the result either way.
								task["num"] = totalGoods.Count;
								task["state"] = C("TASK_FINISH");
							}

							ret.Add(task);
							break;	
						//无限挑战
						case "wxtzwave":
						// Finishes when the reached wave or score in gain is at least
						// condition[1].
						case "wxtzscore":
							if(this.intval(condition[1]) <= this.intval(gain)){
								task["num"] = 1;
								task["state"] = C("TASK_FINISH");
								ret.Add(task);
							}


							break;
					}
				}
				
			}
			
		
			if(ret.Count >0){
				this.M("player_task").Save();
			}

			return ret;
		}
		
		/**
		 * 添加新手引导日志
		 **/
		public void AddNewStepLog(int step,int type,string content){
			var param = new JsonData();
			param["step"] = step;
			param["type"] = type;
			param["content"] = content;
			this.M("player_newstep_log").AddData(param);
		}
		/**
		 * 核查玩家新手引导
		 **/
		
		public void CheckNewStep(string step){
			CheckNewStep(this.intval(step));
		}
		/**
		 * 核查玩家新手引导
		 **/
		public void CheckNewStep(int step){
			// Once the stored step is NEW_STEP_END, nothing changes. The step only moves forward;
			// the log-clearing branch runs only when step equals NEW_STEP_END and the stored step
			// is not below it. The player table is saved on every other path.
			if(this.intval(PLAYER_INFO["newstep"]) ==  this.intval(C("NEW_STEP_END"))){
				return;
			}
			if(this.intval(PLAYER_INFO["newstep"]) < step){
				PLAYER_INFO["newstep"] = step;
			}else if(step == this.intval(C("NEW_STEP_END"))){
				PLAYER_INFO["newstep"] = step;
				MData log = this.M("player_newstep_log");
				log.Clear();
				this.M("player_newstep_log").Save();	
							
			}
			this.M("player").Save();
		}
		
		
		/**
		 * 将时间戳换成时间差（天.小时.分钟.秒）
		 */
		public JsonData timediff(int begin_time, int end_time){
			// Every unit is rounded up from the full difference on its own: 90000 seconds give day
			// 2, hour 25, min 1500 and sec 90000.
			int timediff = this.intval(end_time) - this.intval(begin_time);
			int day = Mathf.CeilToInt(timediff / 86400f);
			int hour = Mathf.CeilToInt(timediff / 3600f);
			int min = Mathf.CeilToInt(timediff / 60f);
			int sec = timediff;
			var timediffarr = new JsonData();
			timediffarr["day"] = day;
			timediffarr["hour"] = hour;
			timediffarr["min"] = min; 
			timediffarr["sec"] = sec; 
			return timediffarr;
		}
		public void SendPlayerInfo(){
			RETURN_DATA["playerinfo"] = getPlayerInfo();
		}
		
		public JsonData getPlayerInfo(){
			// Works on the cached player table itself, so the weapon, cloth, equip and attribute
			// keys written here remain in it.
			var data = this.M("player");
			if(!((IDictionary)data).Contains("vip")){
				data["vip"] = 0;
			}
			
			var param = new JsonData();
			param["location"] = this.C("ON_EQUIP");
			var goodsList = this.M("goods").where(param).select();
			
			var equip = new MData();
			var weapon = new MData();
			weapon["gunbody"] = "0";
			weapon["buttstock"] = "0";
			weapon["finderadapter"] = "0";
			weapon["sagging"] = "0";
			weapon["cartridge"] = "0";
			weapon["muffler"] = "0";
			weapon["guardtimber"] = "0";
			weapon["parts"] = string.Empty;
			string cloth = "0"; 
			
			for(int i=0;i<goodsList.Count;i++){
				var goods = goodsList[i];
			
				// A gun is type 1 with a subtype from 100 to 114; when several equipped rows match
				// one slot, the last one wins.
				if(this.intval(goods["type"]) == 1 && this.intval(goods["subtype"]) >99 && this.intval(goods["subtype"]) <115) {

					weapon["gunbody"] = goods["goods_id"];
					weapon["parts"] = goods["parts"];
					
				}else if(goods["type"].ToString() == "5" && goods["subtype"].ToString() == "6"){

					cloth = goods["goods_id"].ToString();
					
				}else if(goods["type"].ToString() == "2" && goods["subtype"].ToString() == "0"){
					

					equip["hat"] = goods["goods_id"];
					
					
				}else if(goods["type"].ToString() == "6"){

					equip["cloth"] = goods["goods_id"];
					
					
				}else if(goods["type"].ToString()  == "7"){
					
					equip["pants"] = goods["goods_id"];
					
				}else if(goods["type"].ToString() == "8"){

					equip["shoes"] = goods["goods_id"];
					
				}
				
			}
			
			data["weapon"] =weapon;
			data["cloth"] = cloth;
			data["equip"] = equip;
			data["addtion_attribute"] = this.M("player_attribute");
			return data;
		}


		/**
		 * 记录自增的唯一编号
		 **/		
		public int GetAutoId(string name){	
			// Counter per name, starting at 1: the first "goods" call returns 1. The autoId table
			// is saved on every call.
			var data  = this.M("autoId");
			if(!((IDictionary)data).Contains(name)){
				((IDictionary)data).Add(name,0);
			}
			int id = this.intval(data[name])+1;			
			data[name] = id;
			data.Save();
			return id;			
		}
		
		/**
		 *检查一个字符在数组里是否存在
		 **/
		protected bool in_array(int item,string[] arr){
			return in_array(item.ToString(),arr);
		}
		protected bool in_array(string item,string[] arr){
			foreach(string inArr in arr){
				// The comparison ignores case.
				if(item.ToLower() == inArr.ToLower()){
					return true;	
				}
			}
			return false;
		}
		/**
		 * 检查玩家是否升级（级联更新）
		 **/
		protected void CheckPlayerLevelUp(JsonData playerData){
			//最高等级			
			var rand = this.intval(playerData[RAND_NUM_NAME]);
			// Stops at real level 100. It levels up while the real exp reaches exp_lim, carrying
			// the surplus, and recurses for multi-level gains: exp 250 against exp_lim 100 goes up
			// one level with 150 left.
			if(this.intval(playerData["level"]) - rand >= 100){
				return;
			}
			int explim = this.intval(playerData["exp_lim"]);
			int exp = this.intval(playerData["exp"]);
			if(exp - rand >= explim){
				//升级
				playerData["level"] = this.intval(playerData["level"])+1;
				MPlayerLevelAndExp endNext = EquipManager.Instance.GetMPlayerLevelAndExp(this.intval(playerData["level"]) - rand);
									
				playerData["max_energy"] = endNext.energy;
				playerData["level"] = endNext.level + rand; 
				playerData["exp"] = exp - explim; 
				// Exp never drops below the offset, which is a real value of 0.
				if(this.intval(playerData["exp"]) < rand){
					playerData["exp"] = rand;
				}
				playerData["exp_lim"] = endNext.exp;
				// Energy below the new real max is refilled to the max plus the offset.
				if(this.intval(playerData["energy"]) - rand < this.intval(playerData["max_energy"])){
					playerData["energy"] = this.intval(playerData["max_energy"]) + rand;
				}
				
				//再判断一次
				CheckPlayerLevelUp(playerData);

			}
		}
		
		public void SaveLog(string action){
			SaveLog(action,string.Empty);
		}
		public void SaveLog(string action, string param, List<int> goodsIds){
			string goodsStr = "获得物品： ";
			var getGoodsList =getPlayerGoodsList(goodsIds);
			for(var i=0;i<getGoodsList.Count;i++){
				JsonData getGoods = getGoodsList[i];
				// Text is built from the stored num field of each row.
				goodsStr = goodsStr + getGoods["goods_name"].ToString() + getGoods["num"] +";";
			}
			SaveLog(action,param + goodsStr);
		}
		public void SaveLog(string action, MData goodsData){
			SaveLog(action,string.Empty,goodsData);
		}
		
		public void SaveLog(string action, string param, MData goodsData){
			string paramstr = string.Empty;
			for(var i=0;i<goodsData.Count;i++){
				JsonData good = goodsData[i];
				int goods_id = this.intval(good["goods_id"]);
				// Ids above 10 are named from the goods templates; ids 1 to 5 are the currency
				// types named by language keys; other ids add nothing.
				if(goods_id > 10){
					var goodsInfo = GoodsListManage.Instance.getBasicGood(this.intval(goods_id));
					paramstr = paramstr  + goodsInfo.goods_name+"("+good["num"]+");";
				}else if(goods_id == this.intval(C("GOODS_GOLD"))){
					paramstr = paramstr +LanguageManager.Instance.GetValueByKey("LOG_ITEM_GLOD")+good["num"]+";";
				}else if(goods_id == this.intval(C("GOODS_CASH"))){
					paramstr = paramstr + LanguageManager.Instance.GetValueByKey("LOG_ITEM_CASH")+good["num"]+";";
				}else if(goods_id == this.intval(C("GOODS_POWER"))){
					paramstr = paramstr + LanguageManager.Instance.GetValueByKey("LOG_ITEM_ENERGY")+good["num"]+";";
				}else if(goods_id == this.intval(C("GOODS_LOVE"))){
					paramstr = paramstr + LanguageManager.Instance.GetValueByKey("LOG_ITEM_LOVE")+good["num"]+";";
				}else if(goods_id == this.intval(C("GOODS_EXP"))){
					paramstr = paramstr + LanguageManager.Instance.GetValueByKey("LOG_ITEM_EXP")+good["num"]+";";
				}
			}
			if(paramstr != string.Empty){
				paramstr = LanguageManager.Instance.GetValueByKey("LOG_GOT_GOODS")+paramstr;
			}
			SaveLog(action,param+";"+paramstr);
		}
		
		public JsonData GetPlayerSkill(int id){
			var where = new JsonData();
			where["id"] = id;			
			return this.M("skill").where(where).find();			
		}
		
		public bool CheckTotalPay(float price){
			if(price>0){
				MData totalData = this.M("pay_total");
				if(totalData.Count < 1){
					totalData["total"] = 0;
				}
				float total = float.Parse(totalData["total"].ToString());
				total += price;
			}
			return false;
		}
		
		public void CheckOpenVip(float price){
			if(price>0){
				// Adds price to the stored running total and saves it, then raises vip by one
				// level at most, up to 5, once the total reaches the next level's totalPrice.
				MData totalData = this.M("pay_total");
				if(totalData.Count < 1){
					totalData["total"] = 0;
				}
				float total = float.Parse(totalData["total"].ToString());
				total += price;
				totalData["total"] = total;
				totalData.Save();
				//判断是否升级vip
				int curVip = this.intval(PLAYER_INFO["vip"]);
				VIPVO vipInfo = EquipManager.Instance.GetVIPVO(curVip+1);
				if(vipInfo!=null && total>=vipInfo.totalPrice && curVip<5){
					curVip=curVip+1;
					PLAYER_INFO["vip"] = curVip;
					CalculatePlayer();
					string str = L("VIP_SUCCESS");
					str = str.Replace("#",curVip.ToString());
					RETURN_DATA["info"] = str;
				}
			}
		}
		
		/**
		 *记录玩家操作日志
		 **/
		public void SaveLog(string action,string param){
                     
			// Sends the log as command 30008 through NetManager.
			var log = new CCMD30008();
			log.action = action;
			log.param = param;
			NetManager.Instance.SendData(30008, log);
		}

		/**
		 *随机数/校验
		 **/
		public int getRandnum()
		{
			// Offsets range from 100 to 1999, since the upper end of Random.Range is exclusive for
			// ints.
			return UnityEngine.Random.Range(100,2000);
		}
		
		/**
		 * 对某一类型的道具进行校验重新赋值（加校验值）
		 **/
		public void AddRandNum(JsonData goodsInfo,bool isAdd){
			// isAdd false removes the row's offset from BASE_FIELD, stren_num and num, leaving
			// plain values; true adds it back.
			int num = this.intval(goodsInfo[RAND_NUM_NAME]);
			if(!isAdd){
				num = -1*num;	//减
			}
			foreach(string field in BASE_FIELD){
				goodsInfo[field] = this.intval(goodsInfo[field]) + num;
			}
			
			goodsInfo["stren_num"] = this.intval(goodsInfo["stren_num"]) + num;
			goodsInfo["num"] = this.intval(goodsInfo["num"]) + num;
		}

		/**
		 * 核查所有角色道具的加密值
		 */
		public void CheckAnti(){
										

			// Runs once: a player already holding randnum returns at once, and otherwise offsets
			// are added to goods, player, player_attribute and goods_attribute data.
			PLAYER_INFO = this.M("player");
			
			if(!PLAYER_INFO.IsNull && ((IDictionary)PLAYER_INFO).Contains(RAND_NUM_NAME)){
				return;
			}
			int rand = 0;	
			// A player already past step 0 gets pnewstep entries with keys "1" and "8".
			if(!PLAYER_INFO.IsNull && this.intval(PLAYER_INFO["newstep"]) > 0){	
				var pnewstep = M("pnewstep");
				var pnewstepinfo = new JsonData();
				pnewstepinfo["key"] = "1";
				pnewstep.AddData(pnewstepinfo);
				pnewstepinfo = new JsonData();
				pnewstepinfo["key"] = "8";
				pnewstep.AddData(pnewstepinfo);
				
				this.M("pnewstep").Save();
			}
						
			MData data = this.M("goods");
			for(var i=0;i<data.Count;i++){
				UnityEngine.Debug.Log("CheckAnti");
				JsonData Goods = data[i];
				// Each goods row gets its own offset, added to its stats, num and stren_num.
				rand = getRandnum();
				Goods[RAND_NUM_NAME] = rand;
				
				foreach(string field in BASE_FIELD){
					Goods[field] = this.intval(Goods[field])+rand;
				}
				Goods["num"] = this.intval(Goods["num"])+rand;
				Goods["stren_num"] = this.intval(Goods["stren_num"])+rand;
			}
			this.M("goods").Save();

			//玩家
			PLAYER_INFO = this.M("player");
			if(!PLAYER_INFO.IsNull){
				
				// One offset covers the player's stats, level, currencies, energy and exp, and the
				// same offset goes onto player_attribute.
				rand = getRandnum();
				
				foreach(string field in BASE_FIELD){
					PLAYER_INFO[field] =  this.intval(PLAYER_INFO[field])+rand;
				}
				
				PLAYER_INFO["level"] = this.intval(PLAYER_INFO["level"])+rand;
				PLAYER_INFO["cash"] = this.intval(PLAYER_INFO["cash"])+rand;
				PLAYER_INFO["gold"] = this.intval(PLAYER_INFO["gold"])+rand;
				PLAYER_INFO["love"] = this.intval(PLAYER_INFO["love"])+rand;
				PLAYER_INFO["honour"] = this.intval(PLAYER_INFO["honour"])+rand;
				PLAYER_INFO["energy"]= this.intval(PLAYER_INFO["energy"])+rand;
				PLAYER_INFO["exp"] = this.intval(PLAYER_INFO["exp"])+rand;
				PLAYER_INFO[RAND_NUM_NAME] = rand;
				
				MData playerAtt = this.M("player_attribute");

				foreach(string field in BASE_FIELD){
					playerAtt[field] = this.intval(playerAtt[field]) + rand;
				}
				this.M("player").Save();
			}
			
			//物品附加值	
			MData goodsAtt = this.M("goods_attribute");
			if(!goodsAtt.IsNull){
				for(var i=0;i<goodsAtt.Count;i++){
					JsonData goods = goodsAtt[i];
					rand = getRandnum();
					string fieldname = goods["fieldname"].ToString();
					// Only attribute rows for BASE_FIELD stats get an offset; others, such as t_
					// percentage rows, are left unchanged.
					if(CheckIsBASE_FIELD(fieldname)){
						goods["fieldvalue"] = this.intval(goods["fieldvalue"]) + rand;
						goods[RAND_NUM_NAME] = rand;
					}
				}
				this.M("goods_attribute").Save();
			}
			
		}

		//***************数据加密****************************//

        public static string Encrypt(string pToEncrypt)
        {
           
            // DES with default settings: UTF-8 text is encrypted, and each output byte becomes two
            // uppercase hex digits. Key and IV are both encryptKey's ASCII bytes, which DES needs
            // to be 8 bytes long.
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = Encoding.GetEncoding("UTF-8").GetBytes(pToEncrypt);
            des.Key = ASCIIEncoding.ASCII.GetBytes(encryptKey);
            des.IV = ASCIIEncoding.ASCII.GetBytes(encryptKey);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
           
            return ret.ToString();
        }

        /// <summary>
        /// Reverses Encrypt: hex pairs become bytes, which are DES-decrypted and read back as
        /// UTF-8; invalid hex or data that fails to decrypt throws.
        /// </summary>
        public static string Decrypt(string pToDecrypt)
        {
                       
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();

            // An odd trailing hex digit is ignored by the integer division.
            byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
            int x, i; 
            for (x = 0; x < pToDecrypt.Length / 2; x++)
            {
                i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;

            }
            des.Key = ASCIIEncoding.ASCII.GetBytes(encryptKey);
            des.IV = ASCIIEncoding.ASCII.GetBytes(encryptKey);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();

            return Encoding.UTF8.GetString(ms.ToArray());
        }
	}
}
