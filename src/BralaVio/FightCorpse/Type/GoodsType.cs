namespace BralaVio.FightCorpse.Type
{
    /// <summary>
    /// Item type and subtype codes; -1 stands for all types or all subtypes. Subtype numbering
    /// skips 7 and jumps from 17 to 100.
    /// </summary>
    public class GoodsType
    {

        public const int TYPE_ALL = -1;//物品类型  全部
        public const int TYPE_1 = 1;//物品   类型    1
        public const int TYPE_2 = 2;//物品   类型    2
        public const int TYPE_3 = 3;//物品   类型    3
        public const int TYPE_4 = 4;//物品   类型    4
        public const int TYPE_5 = 5;//物品   类型    5
        public const int TYPE_6 = 6;//物品   类型    6
        public const int TYPE_7 = 7;//物品   类型    7
        public const int TYPE_8 = 8;//物品   类型    8



        public const int SUB_TYPE_ALL = -1;     //子类型   全部
        public const int SUB_TYPE_0 = 0;     //子类型   0  瓶子类
        public const int SUB_TYPE_1 = 1;    //子类型   1  药品类
        public const int SUB_TYPE_2 = 2;    //子类型   2  工具类
        public const int SUB_TYPE_3 = 3;    //子类型   3  食物类
        public const int SUB_TYPE_4 = 4;    //子类型   4  装备类
        public const int SUB_TYPE_5 = 5;    //子类型   5  场景道具类
        public const int SUB_TYPE_6 = 6;    //子类型   6  材料类
        public const int SUB_TYPE_8 = 8;    //子类型   8  建筑类
        public const int SUB_TYPE_9 = 9;    //子类型   9  道具类
        public const int SUB_TYPE_10 = 10;    //子类型   10  武器枪体
        public const int SUB_TYPE_11 = 11;    //子类型   11  武器握把
        public const int SUB_TYPE_12 = 12;    //子类型   12  武器瞄镜
        public const int SUB_TYPE_13 = 13;    //子类型   13  武器弹夹
        public const int SUB_TYPE_14 = 14;    //子类型   14  武器消音器
        public const int SUB_TYPE_15 = 15;    //子类型   15  武器护木
        public const int SUB_TYPE_16 = 16;    //子类型   16  武器背带
        public const int SUB_TYPE_17 = 17;    //子类型   17  武器配件
        public const int SUB_TYPE_100 = 100;    //子类型   100  猎枪
        public const int SUB_TYPE_101 = 101;    //子类型   101  手枪
        public const int SUB_TYPE_102 = 102;    //子类型   102  弓
        public const int SUB_TYPE_103 = 103;    //子类型   103轻机枪
        public const int SUB_TYPE_104 = 104;    //子类型   104突击冲锋枪
        public const int SUB_TYPE_105 = 105;    //子类型   105自动猎枪
        public const int SUB_TYPE_112 = 112;    //子类型   112篝火
        public const int SUB_TYPE_113 = 113;    //子类型   113帐篷
        public const int SUB_TYPE_114 = 114;    //子类型   114箱子
        /// <summary>
        /// Shares the value 4 with TYPE_4 and SUB_TYPE_4, so a plain int comparison cannot tell
        /// these apart.
        /// </summary>
        public const int ZUANSHILIBAO = 4;    //钻石礼包
    }
}
