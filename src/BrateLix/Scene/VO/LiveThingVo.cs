/*
 * Combat data for a scene entity: hp, resistances, hit flags, passive skills and current buffs,
 * linked to its character. Passive skills are added without duplicates and filtered by type, and
 * killing a monster adds buffs from type 103 passives through the character. Buff totals sum the
 * level results of one buff type, as fractions or as integers, and Clean empties both lists.
 */
using System.Collections.Generic;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Skill;

namespace BrateLix.Scene.VO {

    /// <summary>
    /// 场景中活物（玩家、好友、怪物、陷阱）的战斗数据
    /// </summary>
    public class LiveThingVo {
        /// <summary>
        /// Shared by all instances; each new instance takes one draw from it when it is
        /// constructed.
        /// </summary>
        private static readonly System.Random _ran = new System.Random();
        /// <summary>
        /// Next(1, 1000) gives a value from 1 to 999 that stays fixed for the instance's lifetime.
        /// </summary>
        private readonly int _randNum = _ran.Next(1, 1000);

        public int id;
        public string name = string.Empty;
        public int level;
        public int exp;
        public int maxExp;
        public int hp;
        public int maxHp;
        public float x;
        public float y;
        public LiveThingType LType;
        /// <summary>六种减幅抗性（0~1）</summary>
        public float anti_1;
        public float anti_2;
        public float anti_3;
        public float anti_4;
        public float anti_5;
        public float anti_6;
        /// <summary>能否被攻击</summary>
        public bool CanHit = true;
        /// <summary>无敌：受击无伤害</summary>
        public bool invincible;
        /// <summary>数据所属角色</summary>
        public BrateLix.Scene.Characters.Character character;
        /// <summary>被动技能</summary>
        public List<SkillVo> psvSkills = new List<SkillVo>();
        /// <summary>身上的 BUFF（由角色添加、到时移除）</summary>
        public List<BufferVO> buffers = new List<BufferVO>();

        /// <summary>属性的随机偏移（内存中的数值加此偏移保存）</summary>
        public virtual int randNum {
            get {
                // Returns the value drawn at construction unless a subclass overrides the
                // property.
                return _randNum;
            }
        }

        /// <summary>加减血，限制在 0~maxHp</summary>
        /// <param name="value">变化值，负数扣血</param>
        /// <param name="isAdd">是否回血</param>
        public void ChangeHp(int value, bool isAdd) {
            // The sign of value sets the direction. With hp 80 and maxHp 100, value 30 gives 110,
            // clamped to 100; value -90 gives -10, clamped to 0.
            hp += value;
            if (hp > maxHp) {
                hp = maxHp;
            }
            if (hp < 0) {
                hp = 0;
            }
        }

        public void AddPassiveSkill(SkillVo skillVo) {
            // Null is ignored, and a skill already in the list is not added again.
            if (skillVo != null && !psvSkills.Contains(skillVo)) {
                psvSkills.Add(skillVo);
            }
        }

        public void AddPassiveSkill(IEnumerable<SkillVo> skills) {
            if (skills != null) {
                foreach (SkillVo skillVo in skills) {
                    // Every item goes through the single-skill overload, so nulls and duplicates
                    // in the sequence are skipped as well.
                    AddPassiveSkill(skillVo);
                }
            }
        }

        /// <summary>某类型（SkillVo.type）的被动技能</summary>
        public List<SkillVo> GetPsvSkillsByType(int type) {
            List<SkillVo> list = new List<SkillVo>();
            foreach (SkillVo skillVo in psvSkills) {
                if (skillVo.type == type) {
                    list.Add(skillVo);
                }
            }
            return list;
        }

        /// <summary>击杀怪物：触发击杀类（103）被动技能的 BUFF</summary>
        public void AddKillMstBuff() {
            if (character == null) {
                return;
            }
            foreach (SkillVo skillVo in GetPsvSkillsByType(103)) {
                // Each matching passive skill is passed to the character's AddBuffer with true;
                // without a character, nothing is added.
                character.AddBuffer(skillVo, true);
            }
        }

        /// <summary>某类型 BUFF 的百分比加成总和（result 为百分数）</summary>
        public float TotalBuff(int type) {
            float total = 0;
            foreach (BufferVO buff in buffers) {
                if (buff.type == type && buff.levelVo != null) {
                    // result is a percentage: two buffs of 10 and 15 give 0.25. Buffs without a
                    // levelVo add nothing.
                    total += buff.levelVo.result * 0.01f;
                }
            }
            return total;
        }

        /// <summary>某类型 BUFF 的数值加成总和</summary>
        public int TotalBuffi(int type) {
            int total = 0;
            foreach (BufferVO buff in buffers) {
                if (buff.type == type && buff.levelVo != null) {
                    // Each result is cast to int before it is added, so any fraction is dropped
                    // per buff rather than once on the total.
                    total += (int)buff.levelVo.result;
                }
            }
            return total;
        }

        /// <summary>死亡时清除 BUFF 与被动技能</summary>
        public void Clean() {
            // Only the two lists are emptied; hp, flags and the character reference are kept.
            buffers.Clear();
            psvSkills.Clear();
        }
    }

    /// <summary>
    /// 活物类型
    /// </summary>
    public enum LiveThingType {
        Player,
        Friend,
        Monster,
        Trap
    }
}
