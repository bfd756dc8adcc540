/*
 * Plain data holders for packets the client builds itself: a spawn record in grid coordinates, a
 * player summon, one entry of the role list and a trial-weapon bundle. None of them has behaviour,
 * so whoever fills them sets every value.
 */
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    // 客户端自己生成、不经网络解析的数据包

    /// <summary>
    /// 刷怪 / 刷 NPC 数据（坐标为格子坐标）
    /// </summary>
    public class SCMD12007
    {
        public ushort a_x;
        public ushort b_y;
        public int c_typeId;
        public int d_hp;
        public int e_mp;
        public int f_hp_lim;
        public int g_mp_lim;
        public ushort h_lev;
        public float rotation;
    }

    /// <summary>
    /// 玩家召唤怪物
    /// </summary>
    public class SCMD20022
    {
        public int a_id;
        public int a_x;
        public int a_y;
        public int level;
    }

    /// <summary>
    /// 角色列表中的一个角色
    /// </summary>
    public class SCMDRoleList
    {
        public int a_roleId;
        public int b_status;
        public int c0_realm;
        public int c1_Career;
        public int d_sex;
        public int e_level;
        public string f_name;
    }

    /// <summary>
    /// 试用武器包：武器、配件表、技能表 (LocalManager.MakeTryWeapon)
    /// </summary>
    public class SCMD30012
    {
        public int goods_id;
        /// <summary>
        /// Both lists start empty rather than null, so code reading a freshly built packet can
        /// iterate it without a null check. Callers add part and skill ids to them.
        /// </summary>
        public List<int> partList = new List<int>();
        public List<int> skillIdList = new List<int>();
    }
}
