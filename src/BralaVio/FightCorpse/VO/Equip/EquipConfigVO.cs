/*
 * Protobuf row types for the equipment upgrade tables: strengthening, star raising and its random
 * properties, polishing with its star levels and property values, socket unlocking, breaking down,
 * and property display names. Each class is one row, and the key format named on each class says
 * which values identify it. Fields holding several entries are either parallel lists or delimited
 * strings, and some of those strings pair by position with a weight field.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip {

    /// <summary>
    /// 强化（strength.txt，键 type_subtype_level）
    /// </summary>
    [ProtoContract]
    public class StrengthVO {
        /// <summary>
        /// properties[i] is raised by values[i], given in ten-thousandths, so 500 means 5%.
        /// </summary>
        [ProtoMember(1)]
        public List<string> properties = new List<string>();//强化的属性名
        [ProtoMember(2)]
        public List<int> values = new List<int>();//各属性增幅（万分比）
        /// <summary>
        /// Material ids pair by index with goodsNumList, which gives the count of each.
        /// </summary>
        [ProtoMember(3)]
        public List<int> goodsList = new List<int>();//材料
        [ProtoMember(4)]
        public List<int> goodsNumList = new List<int>();
        [ProtoMember(5)]
        public int gold;
        [ProtoMember(6)]
        public int cash;
        [ProtoMember(7)]
        public int prob;//成功率
    }

    /// <summary>
    /// 升星（equipstar.txt，键 goods_id_star）
    /// </summary>
    [ProtoContract]
    public class EquiStarVO {
        [ProtoMember(1)]
        public int material;
        [ProtoMember(2)]
        public int material_num;
        /// <summary>
        /// Multipliers rather than flat values, like hit and crit below.
        /// </summary>
        [ProtoMember(3)]
        public float attack;//属性倍数
        [ProtoMember(4)]
        public float hit;
        [ProtoMember(5)]
        public float crit;
        [ProtoMember(6)]
        public int hole;//孔数
        [ProtoMember(7)]
        public int pro_num;//属性条数
    }

    /// <summary>
    /// 升星后的随机属性（equipupstarpro.txt，键 type_star）
    /// </summary>
    [ProtoContract]
    public class EquipUpStarProVO {
        [ProtoMember(1)]
        public string property = string.Empty;//属性 id,id
    }

    /// <summary>
    /// 打磨（equippolish.txt，键 type_quality）
    /// </summary>
    [ProtoContract]
    public class EquipPolishVO {
        [ProtoMember(1)]
        public int polishCount;
        [ProtoMember(2)]
        public int equiplevel;
        [ProtoMember(3)]
        public int material;
        [ProtoMember(4)]
        public int material_num;
        [ProtoMember(5)]
        public int cash;
        [ProtoMember(6)]
        public string propeties = string.Empty;
        [ProtoMember(7)]
        public string propeties_pro = string.Empty;
    }

    /// <summary>
    /// 打磨星级（equippolishstar.txt，键 type_star）
    /// </summary>
    [ProtoContract]
    public class EquipPolishStarVO {
        [ProtoMember(1)]
        public int material_num;
        [ProtoMember(2)]
        public int cash;
        [ProtoMember(3)]
        public int propety_num;
        [ProtoMember(4)]
        public float provalue;
        [ProtoMember(5)]
        public string property = string.Empty;//属性名 attack,hit
    }

    /// <summary>
    /// 打磨属性取值（equippolishproperties.txt，键 type_quality_property）
    /// </summary>
    [ProtoContract]
    public class EquipPolishPropertiesVO {
        [ProtoMember(1)]
        public string propeties_value = string.Empty;
        [ProtoMember(2)]
        public string propeties_value_pro = string.Empty;
    }

    /// <summary>
    /// 镶孔（equiphole.txt，键 孔序号）
    /// </summary>
    [ProtoContract]
    public class EquipHoleVO {
        [ProtoMember(1)]
        public int star;//开孔所需武器星级
    }

    /// <summary>
    /// 分解（decomposeequip.txt，键 type_subtype_star）
    /// </summary>
    [ProtoContract]
    public class DeComposeEquipVO {
        [ProtoMember(1)]
        public string goods_id = string.Empty;//可得物品 id,id
        /// <summary>
        /// Weights pair by position with the goods_id entries.
        /// </summary>
        [ProtoMember(2)]
        public string pro = string.Empty;//各物品权重
        [ProtoMember(3)]
        public int duoble_pro;//双倍几率
    }

    /// <summary>
    /// 装备属性名称（equipproperty.txt，键 属性名）
    /// </summary>
    [ProtoContract]
    public class EquipPropertyVo {
        [ProtoMember(1)]
        public string CNName = string.Empty;
        [ProtoMember(2)]
        public int valueType;//0 数值 1 百分比
    }
}
