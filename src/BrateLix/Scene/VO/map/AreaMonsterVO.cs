/*
 * Describes one spawn entry for an area, serialized with protobuf-net. It holds which monster or
 * NPC to spawn, its level, count, wave, spawn distances, delay, reward and facing. The position is
 * kept as text in vet and turned into a Vector3 by vets.
 */
using UnityEngine;
using ProtoBuf;
using BralaVio.FightCorpse.Utils;

namespace BrateLix.Scene.VO.map {

    [ProtoContract]
    public class AreaMonsterVO {

        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int level;
        [ProtoMember(3)]
        public int num;
        [ProtoMember(4)]
        public string vet = string.Empty;
        [ProtoMember(5)]
        public float minDis;
        [ProtoMember(6)]
        public float maxDis;
        [ProtoMember(7)]
        public float inval;//间隔波数

        [ProtoMember(8)]
        public int times;//第几波生怪物
        [ProtoMember(9)]
        public int leastMonster;//最少怪物波数
        [ProtoMember(10)]
        public int delay = 0;//延时生怪时间
        [ProtoMember(11)]
        public int price = 0;//该怪物被处决，用户一次增加铜钱
        [ProtoMember(12)]
        public int dropId = 0;//被处决掉落道具ID
        [ProtoMember(13)]
        public int type;//类型0  为怪物，1为NPC
        [ProtoMember(14)]
        public float rotation;
        public AreaMonsterVO() {
            
        }
        /// <summary>
        /// Calls VectorUtils.String2Vet3 on each read; nothing is cached.
        /// </summary>
        public Vector3 vets {
            get {
                return VectorUtils.String2Vet3(vet);
            }
        }
    }
}
