/*
 * Protobuf contract for the starting-look table: the hair, face and hair-colour choices as EquipVO
 * lists, plus one RoleVO per job. Each list starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Role;

namespace BralaVio.FightCorpse.VO.BasicRole {

    /// <summary>
    /// 初始形象配置（roleBorn.txt）
    /// </summary>
    [ProtoContract]
    public class BasicRoleConveretVO {
        [ProtoMember(1)]
        public List<EquipVO> hairs = new List<EquipVO>();
        [ProtoMember(2)]
        public List<EquipVO> faces = new List<EquipVO>();
        [ProtoMember(3)]
        public List<EquipVO> colors = new List<EquipVO>();
        [ProtoMember(4)]
        public List<RoleVO> roles = new List<RoleVO>();
    }
}
