/*
 * Defines a combat area serialized with protobuf-net: bounds and player position as text, the wave
 * count, and separate monster and NPC spawn lists. The two query methods filter those lists by
 * wave number; tag 4 is not used.
 */
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Utils;
using ProtoBuf;

namespace BrateLix.Scene.VO.map {

    [ProtoContract]
    public class AreaVO {

        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public string minVet = string.Empty;
        [ProtoMember(3)]
        public string maxVet = string.Empty;
        [ProtoMember(5)]
        public int exp;
        [ProtoMember(6)]
        public int totalTimes;//总波数
        [ProtoMember(7)]
        public List<AreaMonsterVO> monsterList;//怪物列表
        [ProtoMember(8)]
        public string playerPos; 
        [ProtoMember(9)]
        public string doorname;
        [ProtoMember(10)]
        public string lockname;//锁门资源名
        [ProtoMember(11)]
        public string cameraoffset;
        [ProtoMember(12)]
        public List<AreaMonsterVO> npcList;//NPC列表

        /// <summary>
        /// Returns a new list of entries whose times equals the wave, in list order; it is empty,
        /// never null, when monsterList is null or nothing matches. Wave 2 over entries with times
        /// 1, 2, 2 gives the last two.
        /// </summary>
        public List<AreaMonsterVO> GetAreaMonsterByTime(int times) {
            List<AreaMonsterVO> list = new List<AreaMonsterVO>();
            if (monsterList != null) {
                foreach (AreaMonsterVO item in monsterList) {
                    if (item.times == times) {
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Same filter as GetAreaMonsterByTime, over npcList.
        /// </summary>
        public List<AreaMonsterVO> GetAreaNPCByTime(int times) {
            List<AreaMonsterVO> list = new List<AreaMonsterVO>();
            if (npcList != null) {
                foreach (AreaMonsterVO item in npcList) {
                    if (item.times == times) {
                        list.Add(item);
                    }
                }
            }
            return list;
        }
    }
}
