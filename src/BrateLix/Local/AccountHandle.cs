/*
 * Handles account commands against local storage and reports results through the shared
 * RETURN_DATA table. HandleCMD maps a command id to a handler and returns RETURN_DATA passed
 * through HashtableToString. The handlers read and write records through M(...) and config values
 * through C(...). Login, when a player record exists, builds a full player snapshot from several
 * other models. Role creation writes a new player record, offsets its numeric fields by a random
 * number, gives starting goods, and sets up the map and tasks. CONFIG holds static location
 * constants.
 */
using System.Collections.Generic;
using System.Collections;
using BrateLix.Local.DB;
using BralaVio.FightCorpse.VO.Equip;
using LitJson;
using BrateLix.Net.Command;
using System;
using UnityEngine;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.Map;
using BralaVio.FightCorpse.VO.Role;
using BralaVio.FightCorpse.VO.Map;
using BralaVio.FightCorpse.VO.Player;

namespace BrateLix.Local
{
    public class AccountModel : BaseModle
	{
		public AccountModel ()
		{
		}

        /// <summary>
        /// Every branch, including the empty ones and unknown ids, ends at the same return. A
        /// command that no handler touches returns RETURN_DATA exactly as it was. Each payload is
        /// cast with "as", so a payload of the wrong type reaches its handler as null.
        /// </summary>
        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case (int)CMD.LOGIN:
                    OnLogin(data as CCMD10000);
                    break;
                // QUIT and RECONN share one empty case: nothing changes, but the caller still gets
                // the serialized RETURN_DATA.
                case (int)CMD.QUIT:
                case (int)CMD.RECONN:
                    break;
                // CreateRole returns JsonData, but that value is discarded here; its result
                // reaches the caller only because it also fills RETURN_DATA.
                case (int)CMD.CREATE_ROLE:
                    CreateRole(data as CCMD10003);
                    break;
                case (int)CMD.GET_USER_ACCOUNT:
                    GetUserAccount(data as CCMD90000);
                    break;
                case (int)CMD.UPDATE_NEWSTEP:
                    UpdateNewStep(data as CCMD30001);
                    break;
                case (int)CMD.CHANGE_CARRER:
                    OnChangeCareer(data as CCMD30018);
                    break;
                default:
                    break;
            }
            return HashtableToString(RETURN_DATA);
        }

       /// <summary>
       /// Loads the zb_user record and, only if none exists, creates one with accid and sn set to 0
       /// and the request's idfa as both accname and accountkey. An existing record is returned
       /// unchanged, so a different idfa on a later call does not alter it.
       /// </summary>
       private void GetUserAccount(CCMD90000 data)
       {
          MData user_data = M("zb_user");
          if(user_data.IsNull)
          {
              user_data["accid"] = 0;
              user_data["sn"] = 0;
              user_data["accname"] = data.idfa;
              user_data["accountkey"] = data.idfa;
              user_data.Save();
          }
          RETURN_DATA = user_data;
       }

        /// <summary>
        /// Appends one entry of the form {"key": step} to the pnewstep records and saves them.
        /// Nothing checks for an existing entry, so sending the same step twice stores it twice.
        /// </summary>
        private void UpdateNewStep(CCMD30001 data)
        {
            MData step_data = M("pnewstep");
            JsonData update_step = new JsonData();
            update_step["key"] = data.step;
            step_data.AddData(update_step);
            M("pnewstep").Save();
        }

        /// <summary>
        /// session_id stays 0 in every path, and the mail model below also uses it as its player
        /// id. When no player record exists, RETURN_DATA only gets session_id, and playerinfo is
        /// not set.
        /// </summary>
        private void OnLogin(CCMD10000 data)
        {
            PLAYER_INFO = M("player");
            int session_id = 0;
           //玩家已经被创建了
            if (!PLAYER_INFO.IsNull)
            {
                LocalManager.Instance.RevisedGoodsAttribute();
                // The IDictionary cast allows a key-presence check, so records saved without vip
                // or last_energy_time get defaults: vip becomes 0 and last_energy_time becomes the
                // current time().
                if (!((IDictionary)PLAYER_INFO).Contains("vip"))
                {
                    PLAYER_INFO["vip"] = 0;
                }
                if (!((IDictionary)PLAYER_INFO).Contains("last_energy_time"))
                {
                    PLAYER_INFO["last_energy_time"] = time();
                }

                RETURN_DATA["session_id"] = session_id;
                ClearNewStep(intval(PLAYER_INFO["newstep"]));
                RETURN_DATA["hbt"] = C("HEART_BEAT_INTERVAL");
                RETURN_DATA["lot"] = C("OFFLINE_INTERVAL");
                RETURN_DATA["nil"] = C("NOTICE_INTERVAL");
                RETURN_DATA["newstep"] = M("pnewstep");
                // CalculatePlayer runs before GetPlayerGoods is read, so the goods list is taken
                // after the player's values are recalculated.
                GoodsModel goodsModel = new GoodsModel();
                goodsModel.CalculatePlayer();
                RETURN_DATA["goods"] = goodsModel.GetPlayerGoods();
                SkillModel skillModel = new SkillModel();
                RETURN_DATA["skills"] = skillModel.GetPlayerAllSkill();
                ShopModel shopModel = new ShopModel();
                RETURN_DATA["shop"] = shopModel.ShopGoods();
                RETURN_DATA["cashshop"] = shopModel.CashShopGoods();
                FlightModel flightModel = new FlightModel();
                RETURN_DATA["player_map"] = flightModel.GetPlayerMap();
                RETURN_DATA["fubenaward"] = flightModel.GetAllFuBenAward();
                RETURN_DATA["tujian"] = flightModel.GetAllTuJianAward();
                // The restored energy and energy_time overwrite the fields on PLAYER_INFO, so the
                // playerinfo returned at the end carries the restored values rather than the
                // stored ones.
                JsonData energyInfo = flightModel.RestorePlayerEnergy();
                PLAYER_INFO["energy"] = energyInfo["energy"];
                PLAYER_INFO["energy_time"] = energyInfo["energy_time"];
                TaskModel taskModel = new TaskModel();
                RETURN_DATA["task"] = taskModel.GetAllTaskInfo();
                MailModel mailModel = new MailModel();
                mailModel.PLAYER_ID = session_id;
                RETURN_DATA["mail"] = mailModel.GetAllMail();
                DialyCheckModel diCheckModel = new DialyCheckModel();
                RETURN_DATA["dialycheck"] = diCheckModel.GetDialyCheckInfo();

                // Selects all goods whose location equals the ON_EQUIP config value, which are the
                // items currently worn or held.
                JsonData equipQuery = new JsonData();
                equipQuery["location"] = C("ON_EQUIP");
                MData equipData = M("goods").where(equipQuery).select();
                // Each weapon slot defaults to the string "0" and parts to empty, so a player with
                // no matching gun still returns a complete weapon shape. The equip table starts
                // empty and gets only the slots actually found.
                MData equip = new MData();
                MData weapon = new MData();
                weapon["gunbody"] = "0";
                weapon["buttstock"]= "0";
                weapon["finderadapter"] = "0";
                weapon["sagging"] = "0";
                weapon["cartridge"] = "0";
                weapon["muffler"] = "0";
                weapon["guardtimber"] = "0";
                weapon["parts"] = string.Empty;
                string suit_cloth_id = "0";
                for(int i=0;i<equipData.Count;i++)
                {
                    JsonData data_value = equipData[i];
                    // Items are sorted into slots by type and subtype: type 1 with subtype 100 to
                    // 105 inclusive is the gun body (with its parts), type 5 subtype 6 is the suit
                    // cloth, type 2 subtype 0 is the hat, and types 6, 7 and 8 are cloth, pants
                    // and shoes. For example, type 1 subtype 103 fills gunbody, while type 1
                    // subtype 106 matches no branch and is ignored. If two items match the same
                    // slot, the later one in the list wins.
                    if (intval(data_value["type"]) == 1&&intval(data_value["subtype"])>99&&intval(data_value["subtype"])<106)
                    {
                        weapon["gunbody"] = data_value["goods_id"];   
                        weapon["parts"] = data_value["parts"];
                    }
                    else if (data_value["type"].ToString() == "5" && data_value["subtype"].ToString() == "6")
                    {
                        suit_cloth_id = data_value["goods_id"].ToString();
                    }
                    else if (data_value["type"].ToString() == "2" && data_value["subtype"].ToString() == "0")
                    {
                        equip["hat"] = data_value["goods_id"];
                    }
                    else if (data_value["type"].ToString() == "6")
                    {
                        equip["cloth"] = data_value["goods_id"];
                    }
                    else if (data_value["type"].ToString() == "7")
                    {
                        equip["pants"] = data_value["goods_id"];
                    }
                    else if (data_value["type"].ToString() == "8")
                    {
                        equip["shoes"] = data_value["goods_id"];
                    }
                }
                // The weapon, suit cloth id and equip table are written onto PLAYER_INFO before it
                // is copied into RETURN_DATA, so the client sees the current loadout.
                PLAYER_INFO["weapon"] = weapon;
                PLAYER_INFO["cloth"] = suit_cloth_id;
                PLAYER_INFO["equip"] = equip;
                //附加属性
                PLAYER_INFO["addtion_attribute"] = M("player_attribute");

                RETURN_DATA["playerinfo"] = PLAYER_INFO;
                // The login log entry is written only for an existing player, after the snapshot
                // is complete.
                SaveLog("ATCION_LOGIN");
            }
            else
            {
                RETURN_DATA["session_id"] = 0;
            }
        }

        /// <summary>
        /// Builds a new player record and returns RETURN_DATA filled with the role summary. The
        /// career and level-1 lookups run before the nickname check.
        /// </summary>
        private JsonData CreateRole(CCMD10003 data)
        {
            CareerVO careerVO = MapManager.Instance.GetCareerInfo(data.career);
            MPlayerLevelAndExp playerExpLevel = EquipManager.Instance.GetMPlayerLevelAndExp(1);

            int realm = 0;
            // Only an exactly empty nickname is rejected, and the method returns before any record
            // is written. A nickname of spaces passes.
            if (data.nickName == string.Empty)
            {
                RETURN_DATA["info"] = L("CREATE_RLOE_FAILED");
                return RETURN_DATA;
            }
            else
            {
                // These placeholder summary values are overwritten by the final block at the end
                // of the method.
                RETURN_DATA["id"] = 0;
                RETURN_DATA["status"] = 0;
                RETURN_DATA["realm"] = 0;
                RETURN_DATA["level"] = 1;
                RETURN_DATA["nickname"] = data.nickName;
            }

            // The starting level is 1. Money, cash, love and bag size come from the career config,
            // while exp_lim and the combat stats come from the level-1 row of the level table.
            int level = 1;
            int exp_lim = playerExpLevel.exp;  //升级需要的经验,升级自动增加
            int gold = careerVO.gold;         //银两
            int cash = careerVO.cash;         //元宝，充值获得
            int love = careerVO.love;            //贡献
            int cell_num = careerVO.cell_num;          //背包格子数
            int tried = 100;          //体力值

                int exp = 0;              //战斗力,计算转换得到

           int 
                energy = playerExpLevel.energy;       //精力值

           int 
                hp = playerExpLevel.hp;           //生命
            int 
                mp_lim = 0;       //魔法,先空着    
            int 
                hp_lim = playerExpLevel.hp;         //生命上限
            int 
                def = playerExpLevel.def;      //防御
            int 
                hit = playerExpLevel.hit;       //命中
            int 
                dodge = playerExpLevel.dodge;      //闪避
            int 
                crit = playerExpLevel.crit;       //暴击率
            int 
                ten = playerExpLevel.ten;        //减少被暴几率
            int 
                speed = playerExpLevel.speed;      //移动速度影响,0为原速，影响使用道具需要
            int 
                attack = playerExpLevel.attack;     //攻击力，影响爆头伤害，理论上应该根据枪械设置
            int 
                weapon_speed = playerExpLevel.weapon_speed;//攻击速度影响，0为原速
            int 
                att_distan = playerExpLevel.att_distan;//攻击距离，设置方案现在是在创建人物时多一个属性用来记录当前攻击距离,这个只是基础值加的
            int 
                penetration = playerExpLevel.penetration;   //破甲，主要针对敌方动物
            int 
                bullet_num = playerExpLevel.bullet_num;     //单次攻击子弹数量，并非弹药量

            int 
                reload_speed = playerExpLevel.reload_speed;     //换弹速度，需要服和客共同处理
            int 
                crit_hurt = playerExpLevel.crit_hurt;      //暴击伤害  
            int 
                exp_get = playerExpLevel.exp_get;        //经验获得
            int 
                euip_drop = playerExpLevel.euip_drop;       //装备掉落
            int 
                glod_get = playerExpLevel.glod_get;        //金币获得
            int 
                skill_cd = playerExpLevel.skill_cd;        //技能cd
            int 
                skill_effct_delay = playerExpLevel.skill_effct_delay; //技能效果延迟 
            int 
                skill_tigger = playerExpLevel.skill_tigger;   //技能触发
            int 
                skill_effect_anti = playerExpLevel.skill_effect_anti; //技能效果反制
            int 
                tjbq_anti = playerExpLevel.tjbq_anti;    //贴近爆气抗性
            int 
                wxcfq_anti = playerExpLevel.wxcfq_anti;   //危险埋伏区抗性
            int 
                sdq_anti = playerExpLevel.sdq_anti;    //掩体抗性石堆区
            int 
                jjbq_anti = playerExpLevel.jjbq_anti;   //紧急剥气抗性
            int 
                cfq_anti = playerExpLevel.cfq_anti;    //残废区抗性
            int 
                qjq_anti = playerExpLevel.qjq_anti;     //狙击区抗性
            int 
                ch_open = 0;      //成就是否开启 1=>开启  0=>未开启主要用于新手却没有，在玩家完成新手引导后用事件设置
            int 
                arena_open = 0;     //排行是否开启 1=>开启  0=>未开启
            // The player record is filled field by field. tried and tried_time are each assigned
            // twice, and the later assignments leave tried at 100 and tried_time at 0.
            MData player = M("player");
            player["id"] = 0;
            player["accid"] = data.accid;
            player["accname"] = data.accname;
            player["sn"] = 100;
            player["level"] = level;
            player["career"] = data.career;
            player["sex"] = data.sex;
            player["nickname"] = data.nickName;
            player["reg_time"] = 0;
            player["last_login_time"] = 0;
            player["tried"] = 0;
            player["tried_time"] = 0;
            player["energy"] = energy;
            player["max_energy"] = energy;
            player["energy_time"] = 0;
            player["status"] = 0;
            player["gold"] = gold;
            player["cash"] = cash;
            player["tried"] = tried;
            player["tried_time"] = 0;
            player["exp"] = exp;
            player["exp_lim"] = exp_lim;
            player["hp"] = hp;
            player["mp"] = 0;
            player["hp_lim"] = hp_lim;
            player["mp_lim"] = mp_lim;
            player["def"] = def;
            player["hit"] = hit;
            player["dodge"] = dodge;
            player["crit"] = crit;
            player["ten"] = ten;
            player["speed"] = speed;
            player["attack"] = attack;
            player["weapon_speed"] = weapon_speed;
            player["att_distan"] = att_distan;
            player["penetration"] = penetration;
            player["ant_penetration"] = 0;
            player["bullet_num"] = bullet_num;
            player["reload_speed"] = reload_speed;
            player["crit_hurt"] = crit_hurt;
            player["exp_get"] = exp_get;
            player["euip_drop"] = euip_drop;
            player["glod_get"] = glod_get;
            player["skill_cd"] = skill_cd;
            player["skill_effct_delay"] = skill_effct_delay;
            player["skill_tigger"] = skill_tigger;
            player["skill_effect_anti"] = skill_effect_anti;
            player["tjbq_anti"] = tjbq_anti;
            player["wxcfq_anti"] = wxcfq_anti;
            player["sdq_anti"] = sdq_anti;
            player["jjbq_anti"] = jjbq_anti;
            player["cfq_anti"] = cfq_anti;
            player["qjq_anti"] = qjq_anti;
            player["love"] = love;
            player["cell_num"] = cell_num;
            player["arena_score"] = 0;
            player["arena_rank"] = 0;
            player["challeng_open"] = ch_open;
            player["arena_open"] = arena_open;
            player["arena_max_num"] = 10;
            player["prev_login_time"] = 0;
            player["last_action_time"] = 0;
            player["last_login_ip"] = 0;
            player["honour"] = 0;
            player["cloth"] = 0;
            player["vip"] = 0;

            // One random offset is added to every field in BASE_FIELD and to level, cash, gold,
            // love, honour, energy and exp, and the offset is stored under RAND_NUM_NAME. For
            // example, with a rand_num of 37, level 1 is saved as 38 and honour 0 as 37;
            // subtracting the stored offset gives back the plain values.
            int rand_num = getRandnum();
            foreach (string field_name in BASE_FIELD)
            {
                player[field_name] = intval(player[field_name]) + rand_num;
            }

            player["level"] = intval(player["level"]) + rand_num;
            player["cash"] = intval(player["cash"]) + rand_num;
            player["gold"] = intval(player["gold"]) + rand_num;
            player["love"] = intval(player["love"]) + rand_num;
            player["honour"] = intval(player["honour"]) + rand_num;
            player["energy"] = intval(player["energy"]) + rand_num;
            player["exp"] = intval(player["exp"]) + rand_num;

            player[RAND_NUM_NAME] = rand_num;
            // A new role starts at the NEW_STEP_END config step.
            player["newstep"] = intval(C("NEW_STEP_END"));

            // The player record is saved before any goods are given or the map and tasks are set
            // up.
            player.Save();

            // The role config for the chosen career supplies the default weapon, which is given as
            // one equipped item.
            RoleVO roleVO = RoleBasicConfig.Instance.GetBasicRoleById(data.career);


                EquipVO defaultEquipVO = roleVO.weapon;
                give_goods(defaultEquipVO.basicId.ToString(), C("ON_EQUIP"), 1, 0);

                // careerVO.goods is a comma-separated list whose entries are either "id" or
                // "id|count", and each entry goes into the backpack. For example, "101|3,102"
                // gives three of 101 and one of 102. A count that intval turns into 0 becomes 1.
                if(careerVO.goods.Trim()!= string.Empty)
                {
                    string[] initGoods = explode(",", careerVO.goods);
                    foreach (string goodsDb in initGoods)
                    {
                        string[] info = explode("|", goodsDb);
                        if (info.Length > 1)
                        {
                            give_goods(info[0], C("IN_BACKPACK"), intval(info[1]) != 0 ? intval(info[1]) : 1);
                        }
                        else
                        {
                            give_goods(info[0], C("IN_BACKPACK"), 1);
                        }
                    }
                }
                // The flight and task models are given this model's PLAYER_ID before their init
                // calls, and CalculatePlayer runs afterwards so the stats reflect the goods just
                // given.
                FlightModel flight = new FlightModel();
                flight.PLAYER_ID = PLAYER_ID;
                flight.InitPlayerMap();

                TaskModel task = new TaskModel();
                task.PLAYER_ID = PLAYER_ID;
                task.InitTask();
                CalculatePlayer();

                // The final summary replaces the placeholders set earlier, and error is set to an
                // empty string on this path.
                RETURN_DATA["id"] = PLAYER_ID;
                RETURN_DATA["status"] = 0;
                RETURN_DATA["realm"] = realm;
                RETURN_DATA["career"] = data.career;
                RETURN_DATA["sex"] = data.sex;
                RETURN_DATA["level"] = level;
                RETURN_DATA["nickname"] = data.nickName;
                RETURN_DATA["error"] = string.Empty;

                return RETURN_DATA;
        }

        public void ClearNewStep(int step)
        {
            if (step < intval(C("NEW_STEP_FIRST_EQUIP")))
            { 
            }
        }

        /// <summary>
        /// Sets the new career on PLAYER_INFO and recalculates before sending, so the client
        /// receives stats for the new career. The player record is then saved.
        /// </summary>
        private void OnChangeCareer(CCMD30018 data)
        {
            PLAYER_INFO["career"] = data.career;
            CalculatePlayer();
            SendPlayerInfo();
            M("player").Save();
        }

    }

    /// <summary>
    /// Static, non-readonly location constants: IN_BACKPACK, ON_EQUIP and PART_ON_EQUIP all hold 4,
    /// and BACKPACK_DELETE holds -1. The handlers above read their location values through C(...)
    /// rather than from these fields.
    /// </summary>
    public class CONFIG
    {
        public static int IN_BACKPACK = 4;
        public static int ON_EQUIP = 4;
        public static int PART_ON_EQUIP = 4;
        public static int BACKPACK_DELETE = -1;
    }
}
