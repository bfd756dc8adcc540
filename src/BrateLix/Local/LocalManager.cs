/*
 * Routes each numeric command to a freshly created model object and returns that model's string
 * result. It then saves the modified tables on a background thread. Alongside the router sit
 * helpers that read and write local tables through BaseModle: the player record, goods, mail, gift
 * records under "lbdata" and a free key-value table under "ld". Most helpers build a new
 * BaseModle, fetch a table with M, change it and call Save on it at once. HandleCMD instead leaves
 * its writes to SaveData, which flushes and clears BaseModle.saveDataList after the command
 * returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrateLix.Net;
using LitJson;
using BrateLix.Net.Command;
using BrateLix.Scene.Mail;
using BrateLix.Local.DB;
using BrateLix.Local.db.game;
using BralaVio.FightCorpse.Common;
using System.Threading;


namespace BrateLix.Local
{
    /// <summary>
    /// 本地管理类，负责所有本地逻辑处理
    /// </summary>
    public class LocalManager
    {
        public LocalManager()
        {
            
        }
        /// <summary>
        /// The single instance is created eagerly when the class first loads, and Instance always
        /// returns it.
        /// </summary>
        private static readonly LocalManager instance = new LocalManager();
        public static LocalManager Instance
        {
            get
            {
                return instance;
            }
        }


        /// <summary>
        /// 处理命令，分配到各个主模块中做逻辑处理
        /// </summary>
        public string HandleCMD(int cmd, BaseCommand data)
        {
            BaseModle model = null;
            // Several commands share a model type, and each case builds a new model, so no model
            // state carries over between calls. Any cmd not listed here leaves model null, and the
            // call after the switch then throws NullReferenceException.
            switch (cmd)
            {
                case CMDEnum.CMD9000:
                    model = new AccountModel();
                    break;
                case CMDEnum.CMD10000:
                    // Only CMD10000 runs CheckAnti, and it does so before its AccountModel handles
                    // the command.
                    CheckAnti();
                    model = new AccountModel();
                    break;
                case CMDEnum.CMD10003:
                    model = new AccountModel();
                    break;
                case CMDEnum.CMD10060:
                    model = new BaseModle();
                    break;
                case CMDEnum.CMD12005:
                    model = new FlightModel();
                    break;
                case CMDEnum.CMD15010:
                    model = new GoodsModel();
                    break;
                case CMDEnum.CMD15030:
                    model = new GoodsModel();
                    break;
                case CMDEnum.CMD15062:
                    model = new GoodsModel();
                    break;
                case CMDEnum.CMD15018:
                case CMDEnum.CMD15019:
                    model = new ShopModel();
                    break;
                case CMDEnum.CMD15020:
                    model = new GoodsModel();
                    break;
                case CMDEnum.CMD15069:
                case CMDEnum.CMD15130:
                    model = new GoodsModel();
                    break;

                case CMDEnum.CMD15300:
                    model = new BetModel();
                    break;
                case CMDEnum.CMD15301:
                    model = new GoodsModel();
                    break;
                case CMDEnum.CMD15302:
                    model = new BaseModle();
                    break;
                case CMDEnum.CMD15303:
                    model = new SkillModel();
                    break;
                case CMDEnum.CMD15304:
                    model = new BaseModle();
                    break;
                case CMDEnum.CMD15305:
                case CMDEnum.CMD20004:
                    model = new FlightModel();
                    break;
                case CMDEnum.CMD15306:
                case CMDEnum.CMD15307:
                    model = new GoodsModel();
                    break;
                case CMDEnum.CMD15500:
                    model = new BaseModle();
                    break;
                case CMDEnum.CMD15501:
                    model = new BaseModle();
                    break;
                case CMDEnum.CMD15600:
                case CMDEnum.CMD15601:
                case CMDEnum.CMD15602:
                case CMDEnum.CMD15603:
                case CMDEnum.CMD15604:
                case CMDEnum.CMD15605:
                case CMDEnum.CMD15606:
                    model = new BaseModle();
                    break;
                case CMDEnum.CMD15607:
                case CMDEnum.CMD15608:
                case CMDEnum.CMD15609:
                    model = new TaskModel();
                    break;
                case 20001:
                    model = new BaseModle();
                    break;
                case CMDEnum.CMD30001:
                case CMDEnum.CMD30018:
                    model = new AccountModel();
                    break;
                case CMDEnum.CMD30002:
                    model = new GoodsModel();
                    break;
                case CMDEnum.CMD30003:
                case CMDEnum.CMD30004:
                case CMDEnum.CMD30005:
                case CMDEnum.CMD30009:
                case CMDEnum.CMD30010:
                    model = new FlightModel();
                    break;
                case CMDEnum.CMD30016:
                    model = new SkillModel();
                    break;
                case CMDEnum.CMD30000:
                case CMDEnum.CMD30007:
                    model = new PayMentModel();
                    break;
                case 30011:
                case CMDEnum.CMD30012:
                case CMDEnum.CMD30014:
                    model = new GoodsModel();
                    break;
                case 61001:
                    model = new MailModel();
                    break;
                case 61000:
                    model = new DialyCheckModel();
                    break;
                case CMDEnum.CMD49002:
                case CMDEnum.CMD49003:
                case CMDEnum.CMD49004:
                case CMDEnum.CMD49006:
                case CMDEnum.CMD49007:
                case 59001:
                case CMDEnum.CMD59004:
                case CMDEnum.CMD59003:
                    model = new BaseModle();
                    break;
                case 60002:
                    model = new BaseModle();
                    break;
                case CMDEnum.CMD59002:
                    model = new MailModel();
                    break;
            }
            // The result is computed on the calling thread before any saving starts. The caller
            // gets this string back even while the save thread is still running.
            string ret = model.HandleCMD(cmd, data);
            #region 启动后台任务保存数据
            // A new thread is started for every command, and nothing waits for it to finish.
            Thread task = new Thread(new ThreadStart(SaveData));
            task.Start();
            #endregion
            return ret;
        }
        
        /// <summary>
        /// Writes every pending table queued in BaseModle.saveDataList, keyed by table name.
        /// </summary>
        private void SaveData()
        {
            try
            {
                // If one save throws, the loop stops, and the exception message is logged. Entries
                // after the failing one are not written on this pass.
                foreach (string key in BaseModle.saveDataList.Keys)
                {

                    BaseModle.SaveData(BaseModle.saveDataList[key], key);
                }
            }
            catch (Exception exp)
            {
                UnityEngine.Debug.Log(exp.Message);
            }
            finally
            {
                // This runs whether or not saving succeeded. It empties the queue and sets
                // NetManager.Instance.stopSendData back to false, so anything that failed to save
                // is dropped rather than retried.
                BaseModle.saveDataList.Clear();
                NetManager.Instance.stopSendData = false;
            }
        }

        /// <summary>
        /// 获得用户信息
        /// </summary>
        public string GetPlayerInfo()
        {
            BaseModle bm = new BaseModle();
            // The whole player table is turned into a string and then passed through
            // BaseModle.Encrypt. GetPlayerEquipInfo and GetPlayerAtt return the same encrypted
            // form.
            string data = BaseModle.HashtableToString(bm.M("player"));
            data = BaseModle.Encrypt(data);
            return data;
        }
        /// <summary>
        /// 获得玩家物品列表
        /// </summary>
        public string GetPlayerEquipInfo()
        {
            BaseModle bm = new BaseModle();
            JsonData where = new JsonData();
            where["location"] = bm.C("ON_EQUIP");
            // Only goods rows whose location equals the ON_EQUIP constant are selected.
            string data = BaseModle.HashtableToString(bm.M("goods").where(where).select());
            data = BaseModle.Encrypt(data);
            return data;
        }
        /// <summary>
        /// 获得玩家属性
        /// </summary>
        public string GetPlayerAtt()
        {
            BaseModle bm = new BaseModle();
            string data = BaseModle.HashtableToString(bm.M("player_attribute"));
            data = BaseModle.Encrypt(data);
            return data;
        }

        /// <summary>
        /// 制造本地邮件
        /// </summary>
        /// <param name="mailVo"></param>
        public void MakeLocalMail(MailVO mailVo)
        {
            BaseModle bm = new BaseModle();
            // The new id is also written back into mailVo, so the caller sees the id that was
            // stored.
            mailVo.id = bm.GetAutoId("mail");
            JsonData data = new JsonData();
            data["id"] = mailVo.id;
            // Mail made here has player_id 0 and gottime 0. Type, title, content, award, state and
            // sendtime are copied from mailVo as given.
            data["player_id"] = 0;
            data["type"] = mailVo.type;
            data["title"] = mailVo.title;
            data["content"] = mailVo.content;
            data["award"] = mailVo.award;
            data["state"] = mailVo.state;
            data["sendtime"] = mailVo.sendtime;
            data["gottime"] = 0;
            bm.M("mail").AddData(data);
            bm.M("mail").Save();
        }
        /// <summary>
        /// 修改玩家某属性的值
        /// </summary>
        /// <param name="field"></param>
        /// <param name="value"></param>
        public void UpdatePlayer(string field,string value)
        {
            BaseModle bm = new BaseModle();
            // A field name that is not already in the player record is ignored, and nothing is
            // saved.
            if (((IDictionary)bm.PLAYER_INFO).Contains(field))
            {
                // honour is treated as a delta, while every other field is overwritten. For
                // example, a stored honour of 100 with value "-20" becomes 80. A value that is not
                // an int makes int.Parse throw.
                if (field == "honour")
                {
                    int honour = int.Parse(bm.PLAYER_INFO[field].ToString());
                    bm.PLAYER_INFO[field] = honour + int.Parse(value);
                }
                else
                {
                    // The new value is stored as a string, whatever type the field held before.
                    bm.PLAYER_INFO[field] = value;
                }                
                // The change is saved at once instead of being queued for SaveData.
                bm.M("player").Save();
            }
        }

        /// <summary>
        /// 读取某数字对象转成的整形的数字
        /// </summary>
        /// <param name="data"></param>
        public int ReadInt(JsonData data)
        {
            // A null node reads as 0. A non-null node must print as an int, so a value such as
            // "3.5" makes int.Parse throw.
            if (data != null)
            {
                return int.Parse(data.ToString());
            }
            else
            {
                return 0;
            }
        }
        public float ReadFloat(JsonData data)
        {
            if (data != null)
            {
                // float.Parse uses the current culture, so the decimal separator it expects
                // follows the device settings.
                return float.Parse(data.ToString());
            }
            else
            {
                return 0;
            }
        }
        public string ReadString(JsonData data)
        {
            if (data != null)
            {
                // A null node yields an empty string, and a non-null node has its surrounding
                // whitespace trimmed.
                return data.ToString().Trim();
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// 制造本地掉落
        /// </summary>
        /// <param name="dropId"></param>
        public int MakeLocalDrop(int dropId,List<int> itemList)
        {
            FlightModel fm = new FlightModel();
            return fm.MakeLocalDrop(dropId, itemList);
        }
        /// <summary>
        /// 制造体验用武器
        /// </summary>
        /// <param name="goods_id"></param>
        public SCMD30012 MakeTryWeapon(int goods_id)
        {
            GoodsModel gm = new GoodsModel();
            return gm.MakeTryWeapon(goods_id);
        }
        public bool MakeLocalCost(int cost)
        {
            BaseModle bm = new BaseModle();
            // If the player cannot afford the cost, nothing is changed and false is returned.
            // Otherwise the cash is deducted, the player table is saved and player info is sent
            // before true is returned.
            bool retFlag = bm.CheckPlayerCash(cost);
            if (retFlag)
            {
                bm.CostPlayerCash(cost);
                bm.M("player").Save();
                bm.SendPlayerInfo();

                return true;
            }
            return false;
        }
        public void SaveGetLiBao(int key)
        {
            // Records the key as a new "lbdata" row and saves it immediately. There is no check
            // for an existing row with the same id.
            MData md = BaseModle.StaticM("lbdata");
            JsonData addValue = new JsonData();
            addValue["id"] = key;
            md.AddData(addValue);
            BaseModle.SaveData(md, "lbdata");
        }
        public bool GetLiBao(int key)
        {
            JsonData where = new JsonData();
            where["id"] = key;
            // A key counts as claimed when any "lbdata" row has that id.
            object ret = BaseModle.StaticM("lbdata").where(where).find();
            if (ret == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Caps the attack bonus on goods attributes so that the player's attack does not exceed
        /// the level maximum. It runs only while the "revisedgoods" marker table is empty.
        /// </summary>
        public void RevisedGoodsAttribute()
        {
            BaseModle bm = new BaseModle();
            MData rgm = bm.M("revisedgoods");
            try
            {
                // The marker is set only when the work finishes. An early return or an exception
                // leaves it empty, so the revision runs again on the next call.
                if (rgm.IsNull)
                {
                    MData prString = bm.M("goods_attribute");
                    if (prString.IsNull)
                    {
                        return;
                    }
                    MData p = bm.M("player");
                    // The player's RAND_NUM_NAME value, if present, is subtracted from both level
                    // and attack before comparing. It defaults to 0 when absent.
                    int nonRandNum = 0;
                    if (((IDictionary)p).Contains(BaseModle.RAND_NUM_NAME))
                    {
                        nonRandNum = int.Parse(p[BaseModle.RAND_NUM_NAME].ToString());
                    }
                    int level = int.Parse(p["level"].ToString()) - nonRandNum;
                    BralaVio.FightCorpse.VO.MaxAttributeVO mv = EquipManager.Instance.GetMaxAttributeVO(level);
                    if (mv == null)
                    {
                        // If no maximum exists for this level, nothing is changed and the marker
                        // is left unset.
                        return;
                    }
                    for (int i = 0; i < prString.Count; i++)
                    {
                        JsonData jd = prString[i];
                        if (jd["fieldname"].ToString() == "attack")
                        {
                            // pAttack is computed again from the unchanged player record on every
                            // row. Each attack row is therefore checked on its own against the
                            // same base, not against a running total.
                            int pAttack = int.Parse(p["attack"].ToString()) - nonRandNum;
                            int gpAttack = 0;
                            if (((IDictionary)jd).Contains(BaseModle.RAND_NUM_NAME))
                            {
                                gpAttack = int.Parse(jd[BaseModle.RAND_NUM_NAME].ToString());
                            }
                            // Each row has its own RAND_NUM_NAME value, defaulting to 0, which is
                            // taken off its fieldvalue.
                            int totalAddAttack = (pAttack + int.Parse(jd["fieldvalue"].ToString()) - gpAttack);
                            if (mv.attack < totalAddAttack)
                            {
                                // The new fieldvalue makes pAttack + fieldvalue − gpAttack equal
                                // mv.attack. For example, with mv.attack 500, pAttack 450,
                                // fieldvalue 80 and gpAttack 0, the total of 530 is over 500, so
                                // fieldvalue becomes 50.
                                jd["fieldvalue"] = mv.attack - pAttack + gpAttack;
                                int goodsId = bm.intval(jd["gid"]);
                                JsonData goodsVo = bm.getPlayerGoodsInfo(goodsId);
                                // randpro is a comma-separated list of name|value pairs. Only the
                                // value of the attack pair is replaced with the new fieldvalue.
                                string pro = goodsVo["randpro"].ToString();
                                if (pro.Trim() != string.Empty)
                                {
                                    string[] proBase = bm.explode(",", pro);
                                    pro = string.Empty;
                                    foreach (string proStr in proBase)
                                    {
                                        string[] proInfo = bm.explode("|", proStr);
                                        // A pair without "|" is left out of the rebuilt string.
                                        // For example, "attack|80,bad,def|5" becomes
                                        // "attack|50,def|5".
                                        if (proInfo.Length > 1)
                                        { 
                                            if (proInfo[0] == "attack")                        {
                                                proInfo[1] = jd["fieldvalue"].ToString();
                                            }
                                            if (pro == string.Empty)
                                            {
                                                pro = proInfo[0] + "|" + proInfo[1];
                                            }
                                            else
                                            {
                                                pro = pro + "," + proInfo[0] + "|" + proInfo[1];
                                            }
                                        }
                                    }

                                }
                                // The rebuilt randpro is written back to the goods row, and an
                                // empty input stays empty.
                                goodsVo["randpro"] = pro;
                            }
                        }
                    }
                    // Both tables are saved before CalculatePlayer recomputes the player from the
                    // revised goods.
                    bm.M("goods_attribute").Save();
                    bm.M("goods").Save();
                    bm.CalculatePlayer();

                    // Setting this marker and saving it stops the revision from running again.
                    rgm["v"] = "1";
                    rgm.Save();
                }
            }
            catch
            {
                // Every exception ends up here and only "Error" is logged. The marker stays unset,
                // so the revision is retried on the next call.
                UnityEngine.Debug.Log("Error");
            }
        }
        public void CheckAnti()
        {  
            BaseModle bm = new BaseModle();
            bm.CheckAnti();
        }
        /// <summary>
        /// 保存本地自定义数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void SaveLocalValue(string key, string value)
        {
            BaseModle bm = new BaseModle();
            // "ld" is a free key-value table. Each SaveLocalValue call saves it immediately.
            MData md = bm.M("ld");
            md[key] = value;
            md.Save();

        }
        /// <summary>
        /// 获取本地自定义数据
        /// </summary>
        /// <param name="key"></param>
        public string GetLocalValue(string key)
        {
            BaseModle bm = new BaseModle();
            MData md = bm.M("ld");
            // A missing key returns an empty string instead of throwing.
            if (((IDictionary)md).Contains(key))
            {
                return md[key].ToString();
            }
            return string.Empty;
        }
        /// <summary>
        /// 获取本地自定义整形数据
        /// </summary>
        /// <param name="key"></param>
        public int GetLocalInt(string key)
        {
            string ret = GetLocalValue(key);
            // Both a missing key and a stored empty string read as 0.
            if (ret == string.Empty)
            {
                return 0;
            }
            // A stored value that is not an int makes int.Parse throw.
            return int.Parse(ret);
        }
    }
}
