/*
 * Gives every protocol number one ushort constant in NETCMD, grouped by feature. Extra names on
 * the same line are assigned from the first, so they always compile to the same value. Empty
 * subclasses, including the nested MSG.CMD, inherit the constants, so a number can be reached
 * through any of those class names. Because aliases share a value, two of them can't label cases
 * in one switch, which C# rejects as duplicate case values. Any new number must fit in a ushort,
 * at most 65535.
 */
namespace BrateLix.Net.Command
{
    /// <summary>
    /// 协议号：每个号只在这里写一次，其余名字都是它的别名。
    /// CMDEnum / CMD / MSG.CMD / CCMDTYPE / SCMDTYPE / NetCmdType / CmdNames / CommandType / ActionType 继承本类，共用这些常量。
    /// </summary>
    public class NETCMD
    {
        // 账号
        public const ushort SCMD9000 = 9000, CMD9000 = SCMD9000, GET_USER_ACCOUNT = SCMD9000;      //取本机账号
        /// <summary>
        /// LOGIN, CMD10000 and SCMD10000 are all 10000, so a handler keyed on any one of them also
        /// matches the others.
        /// </summary>
        public const ushort SCMD10000 = 10000, CMD10000 = SCMD10000, LOGIN = SCMD10000;           //登录
        /// <summary>
        /// QUIT and RECONN each have a single name, with no SCMD or CMD form.
        /// </summary>
        public const ushort QUIT = 10001;                                                         //退出
        public const ushort RECONN = 10002;                                                       //重连
        public const ushort SCMD10003 = 10003, CMD10003 = SCMD10003, CREATE_ROLE = SCMD10003;     //创建角色
        /// <summary>
        /// The heartbeat has only its SCMD and CMD names and no descriptive alias.
        /// </summary>
        public const ushort SCMD10060 = 10060, CMD10060 = SCMD10060;                              //心跳
        // 场景 / 战斗
        public const ushort SCMD12005 = 12005, CMD12005 = SCMD12005, C_ENTER_SCENE = SCMD12005;   //进入场景
        public const ushort SCMD15305 = 15305, CMD15305 = SCMD15305, C_FLIGHT_SUBMIT_FIGHTRESULT = SCMD15305; //提交战斗结果
        public const ushort SCMD20004 = 20004, CMD20004 = SCMD20004;                              //原地复活
        public const ushort SCMD30003 = 30003, CMD30003 = SCMD30003, FLIGHT_REQ_GETFUBENAWARD = SCMD30003;   //领取副本星级奖励
        public const ushort SCMD30004 = 30004, CMD30004 = SCMD30004, FLIGHT_REQ_GOTTUJIANAWARD = SCMD30004;  //领取图鉴奖励
        public const ushort SCMD30005 = 30005, CMD30005 = SCMD30005, FLIGHT_REQ_GETDROP = SCMD30005;         //领取宝箱掉落
        public const ushort SCMD30009 = 30009, CMD30009 = SCMD30009;                              //挑战赛掉落池
        public const ushort SCMD30010 = 30010, CMD30010 = SCMD30010, FLIGHT_REQ_SUBMITDROP = SCMD30010;      //提交挑战赛掉落
        // 物品
        public const ushort SCMD15010 = 15010, CMD15010 = SCMD15010;                              //使用双倍经验卡
        public const ushort SCMD15018 = 15018, CMD15018 = SCMD15018;                              //商城列表
        /// <summary>
        /// Five names resolve to 15019, so searching the code for only one of them will miss uses
        /// of the others.
        /// </summary>
        public const ushort SCMD15019 = 15019, CMD15019 = SCMD15019, CCMD15019 = SCMD15019, SCMD_15019 = SCMD15019, CCMD_SHOP_BUY = SCMD15019; //商城购买
        public const ushort SCMD15020 = 15020, CMD15020 = SCMD15020, CCMD_15020 = SCMD15020, SCMD_15020 = SCMD15020; //装备升星
        public const ushort SCMD15030 = 15030, CMD15030 = SCMD15030;                              //装备或卸下
        public const ushort SCMD15062 = 15062, CMD15062 = SCMD15062, STRENGTH_REQ_15062 = SCMD15062; //装备强化
        /// <summary>
        /// 15069 carries no description, and its response class SCMD15069 parses no keys of its
        /// own.
        /// </summary>
        public const ushort SCMD15069 = 15069, CMD15069 = SCMD15069;
        public const ushort SCMD15130 = 15130, CMD15130 = SCMD15130;                              //物品打磨
        /// <summary>
        /// S15300 is a third name for the draw number.
        /// </summary>
        public const ushort SCMD15300 = 15300, CMD15300 = SCMD15300, S15300 = SCMD15300;          //抽奖
        public const ushort SCMD15301 = 15301, CMD15301 = SCMD15301;                              //镶嵌配件
        public const ushort SCMD15302 = 15302, CMD15302 = SCMD15302;
        public const ushort SCMD15303 = 15303, CMD15303 = SCMD15303, CCMD_SKILL = SCMD15303;      //技能升级或装备
        public const ushort SCMD15304 = 15304, CMD15304 = SCMD15304;
        public const ushort SCMD15306 = 15306, CMD15306 = SCMD15306;                              //出售或分解
        public const ushort SCMD15307 = 15307, CMD15307 = SCMD15307;                              //材料合成
        public const ushort SCMD30002 = 30002, CMD30002 = SCMD30002;                              //查看聊天中的物品
        /// <summary>
        /// 30011 has only its SCMD name, so CMD30011 is not defined.
        /// </summary>
        public const ushort SCMD30011 = 30011;                                                    //试用装备
        public const ushort SCMD30012 = 30012, CMD30012 = SCMD30012;                              //卸下试用装备
        /// <summary>
        /// 30014 has five names; the request class reused for it is CCMD15030, whose equip field
        /// then holds the use count.
        /// </summary>
        public const ushort SCMD30014 = 30014, CMD30014 = SCMD30014, CCMD_30014 = SCMD30014, SCMD_30014 = SCMD30014, GOODS_LIST_2_30014 = SCMD30014; //使用道具
        public const ushort SCMD30016 = 30016, CMD30016 = SCMD30016;                              //购买技能
        // 玩家
        public const ushort SCMD30001 = 30001, CMD30001 = SCMD30001, UPDATE_NEWSTEP = SCMD30001;  //新手步骤
        public const ushort SCMD30018 = 30018, CMD30018 = SCMD30018, CHANGE_CARRER = SCMD30018;   //转职
        public const ushort SCMD30008 = 30008;                                                    //操作日志
        /// <summary>
        /// FIGHT_RANK is the only alias for 30017; there is no CMD form.
        /// </summary>
        public const ushort SCMD30017 = 30017, FIGHT_RANK = SCMD30017;                            //战力排行
        public const ushort SCMD60002 = 60002;
        public const ushort SCMD60003 = 60003;                                                    //测试请求
        // 充值
        public const ushort SCMD30000 = 30000, CMD30000 = SCMD30000, CCMD_CASH_BUY = SCMD30000;   //充值
        public const ushort SCMD30007 = 30007, CMD30007 = SCMD30007, SCMD_30007 = SCMD30007, CCMD_LIBAO_BUY = SCMD30007; //购买礼包
        public const ushort SCMD30006 = 30006;                                                    //抽奖公告
        // 公告、聊天、版本
        public const ushort SCMD15500 = 15500, CMD15500 = SCMD15500;                              //公告
        public const ushort SCMD15501 = 15501, CMD15501 = SCMD15501;                              //聊天
        public const ushort SCMD20001 = 20001;                                                    //版本信息
        // 好友
        public const ushort SCMD15600 = 15600, CMD15600 = SCMD15600;                              //好友面板
        public const ushort SCMD15601 = 15601, CMD15601 = SCMD15601;                              //申请列表
        public const ushort SCMD15602 = 15602, CMD15602 = SCMD15602;                              //搜索好友
        public const ushort SCMD15603 = 15603, CMD15603 = SCMD15603;                              //申请添加
        public const ushort SCMD15604 = 15604, CMD15604 = SCMD15604;                              //确认添加
        public const ushort SCMD15605 = 15605, CMD15605 = SCMD15605;                              //删除好友或申请
        public const ushort SCMD15606 = 15606, CMD15606 = SCMD15606, CCMD_15606 = SCMD15606, SCMD_15606 = SCMD15606; //好友信息
        public const ushort SCMD30013 = 30013;                                                    //出战好友列表
        public const ushort SCMD30015 = 30015;                                                    //出战好友属性
        // 任务
        public const ushort SCMD15607 = 15607, CMD15607 = SCMD15607;                              //任务列表
        public const ushort SCMD15608 = 15608, CMD15608 = SCMD15608, GET_TASK_AWRAD_15608 = SCMD15608; //领取任务奖励
        public const ushort SCMD15609 = 15609, CMD15609 = SCMD15609, READ_TASK_15609 = SCMD15609; //已读任务
        // 竞技场
        public const ushort SCMD49002 = 49002, CMD49002 = SCMD49002, CCMD49002 = SCMD49002;       //挑战对手
        public const ushort SCMD49003 = 49003, CMD49003 = SCMD49003;                              //竞技场数据
        public const ushort SCMD49004 = 49004, CMD49004 = SCMD49004;                              //提交竞技结果
        public const ushort SCMD49006 = 49006, CMD49006 = SCMD49006;                              //刷新挑战列表
        public const ushort SCMD49007 = 49007, CMD49007 = SCMD49007, CCMD49007 = SCMD49007;       //刷新挑战次数
        // 挑战赛
        public const ushort SCMD59001 = 59001;                                                    //挑战赛数据
        public const ushort SCMD59003 = 59003, CMD59003 = SCMD59003;                              //提交挑战赛结果
        public const ushort SCMD59004 = 59004, CMD59004 = SCMD59004;
        // 邮件、签到
        public const ushort SCMD59002 = 59002, CMD59002 = SCMD59002;                              //邮件
        /// <summary>
        /// Sign-in and mail-claim numbers have no CMD alias; S61000 and CCMD_GET_MAIL_GOODSAWARD
        /// are their only extra names.
        /// </summary>
        public const ushort SCMD61000 = 61000, S61000 = SCMD61000;                                //签到
        public const ushort SCMD61001 = 61001, CCMD_GET_MAIL_GOODSAWARD = SCMD61001;              //领取邮件物品
    }

    /// <summary>
    /// Each empty subclass adds no members, so CMDEnum.LOGIN, CMD.LOGIN and NETCMD.LOGIN all
    /// evaluate to the same 10000.
    /// </summary>
    public class CMDEnum : NETCMD { }
    public class CMD : NETCMD { }
    public class CCMDTYPE : NETCMD { }
    public class SCMDTYPE : NETCMD { }
    public class NetCmdType : NETCMD { }
    public class CmdNames : NETCMD { }
    public class CommandType : NETCMD { }
    public class ActionType : NETCMD { }

    /// <summary>
    /// MSG only holds the nested CMD, so MSG.CMD.LOGIN reaches the same constants; that nested CMD
    /// is a different type from the namespace-level CMD.
    /// </summary>
    public class MSG
    {
        public class CMD : NETCMD { }
    }
}
