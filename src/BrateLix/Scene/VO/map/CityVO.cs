/*
 * Describes a chapter and its maps, serialized with protobuf-net; isOpened, passLevel, IsSpecCity
 * and the star counts are untagged runtime state.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.Skill;
using ProtoBuf;

namespace BrateLix.Scene.VO.map {

    [ProtoContract]
    public class CityVO {

        [ProtoMember(1)]
        public int id;					// '章节ID
        [ProtoMember(2)]
        public int openLevel;				// '开启条件（名将ID），本关通关后开启的关卡
        [ProtoMember(3)]
        public List<MapVO> maps;				// '关卡数
        [ProtoMember(4)]
        public string name = string.Empty;		// '章节名称
        //是否有已开启的关卡
        public bool isOpened;
        public int passLevel = 1;

        public bool IsSpecCity;
        public int passStar;//通关章节得到的获得星星数
        public int totalStar;//总星星数
        public int curStar;//当前所拥有的星星数

        /// <summary>
        /// Linear scan returning the first map with a matching id, or null; a null maps list makes
        /// the foreach throw.
        /// </summary>
        public MapVO GetMapVo(int id) {
            foreach (MapVO vo in maps) {
                if (vo.id == id) {
                    return vo;
                }
            }
            return null;
        }
    }
}
