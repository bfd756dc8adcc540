/*
 * A level definition read from protobuf, with drops, energy costs, recommended levels and star
 * thresholds for each mode, and an ordered list of areas. It also has player progress fields that
 * are filled outside deserialization. GetAreaVO maps a 1-based area number onto the list, and
 * GetMonsterNum adds up the monster counts of all areas. OpenMapVO is the server's record of one
 * opened level, with stars and status for each mode.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BrateLix.Scene.VO.map {

    /// <summary>
    /// 关卡配置（map.txt 中章节的 maps）与玩家的通关情况
    /// </summary>
    [ProtoContract]
    public class MapVO {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public string name = string.Empty;
        [ProtoMember(3)]
        public int type;//关卡类型
        [ProtoMember(4)]
        public int resid;//场景资源 id
        [ProtoMember(5)]
        public string icon = string.Empty;
        [ProtoMember(6)]
        public string iconpos = string.Empty;//x,y,z
        [ProtoMember(7)]
        public string thumbnail = string.Empty;
        [ProtoMember(8)]
        public string msg = string.Empty;
        [ProtoMember(9)]
        public string showMonster = string.Empty;//展示的怪物 id,id
        [ProtoMember(10)]
        public int dropid;//简单/普通/地狱模式掉落
        [ProtoMember(11)]
        public int dropid1;
        [ProtoMember(12)]
        public int dropid2;
        [ProtoMember(13)]
        public int energy1;//三种模式消耗体力
        [ProtoMember(14)]
        public int energy2;
        [ProtoMember(15)]
        public int energy3;
        [ProtoMember(16)]
        public int bastLevel;//三种模式推荐等级
        [ProtoMember(17)]
        public int middle;
        [ProtoMember(18)]
        public int difficult;
        [ProtoMember(19)]
        public int gold;//通关奖励金币
        [ProtoMember(20)]
        public string exp = string.Empty;//通关经验，按模式 a,b,c
        [ProtoMember(21)]
        public int openday;
        [ProtoMember(22)]
        public List<AreaVO> areas = new List<AreaVO>();//区域，依次进入
        [ProtoMember(23)]
        public int completeType;//通关条件（MapCompleteTypeVO）
        [ProtoMember(24)]
        public int star2;//二星、三星所需评分
        [ProtoMember(25)]
        public int star3;
        [ProtoMember(26)]
        public int bgSound;//背景音乐
        [ProtoMember(27)]
        public int bossAppear;//BOSS 出场音效

        /// <summary>
        /// The fields from here on have no ProtoMember, so protobuf neither reads nor writes them;
        /// they hold runtime progress.
        /// </summary>
        public bool isOpened;
        public bool isPass;//已通关
        public int star_1;//三种模式的星级
        public int star_2;
        public int star_3;
        public int status_1;//三种模式状态 0未开 1已开 2已通关
        public int status_2;
        public int status_3;

        /// <summary>第 index 个区域（从 1 起），没有返回 null</summary>
        public AreaVO GetAreaVO(int index) {
            // Valid numbers are 1 to Count: with 3 areas, index 3 returns areas[2], while 0 or 4
            // return null.
            if (index < 1 || index > areas.Count) {
                return null;
            }
            return areas[index - 1];
        }

        /// <summary>关卡内怪物总数</summary>
        public int GetMonsterNum() {
            int num = 0;
            foreach (AreaVO area in areas) {
                // A null monster list counts as zero, and each entry adds its num, so entries of 5
                // and 3 give 8.
                if (area.monsterList != null) {
                    foreach (AreaMonsterVO monster in area.monsterList) {
                        num += monster.num;
                    }
                }
            }
            return num;
        }
    }

    /// <summary>
    /// 玩家已开启的关卡（服务器 player_map）
    /// </summary>
    public class OpenMapVO {
        public int city_id;
        public int map_id;
        public int score;
        public int star_1;
        public int star_2;
        public int star_3;
        public bool isShow;
        public int status_1;
        public int status_2;
        public int status_3;
        public int level;
    }
}
