/*
 * Works out combat hits and end-of-dungeon scores, keeping all state in static fields shared by
 * every caller. Start must run first: it loads tuning coefficients and creates the random source,
 * the shared result object and the two stat holders. GetFlightResult clears those holders and
 * fills one for the attacker and one for the target according to their kinds. It then runs
 * HitDamage, which computes skill or normal damage into the static damage field and lets passive
 * skills adjust it. Reset, KillMonster, FightOver and FinalScore track elapsed time and kill
 * streaks to give a score and a star rating.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Monster;
using BralaVio.FightCorpse.Global;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.Scene.Flight
{
	/// <summary>
	/// 战斗计算器.
	/// </summary>
	public class FightCalculate
	{
		/// <summary>标识是否是PVP模式.</summary>
		public static bool isPvP = false;
		/// <summary>战斗开始时间.</summary>
		public static float startTime;
		/// <summary>战斗结束时间.</summary>
		public static float endTime;
		/// <summary>上次击杀怪物的时间.</summary>
		public static float killTime;
		/// <summary>连续击杀数.</summary>
		private static int _countKill;
		/// <summary>总击杀数.</summary>
		public static int maxKill;
		public static int dropid;
		public static int mapId;
		/// <summary>
		/// Created on the first FightOver call and read by FinalScore, so FinalScore needs
		/// FightOver to have run at least once.
		/// </summary>
		private static CalculateVO _calculate;
		/// <summary>
		/// Attacker and target stats rebuilt on every hit; only one calculation can be in progress
		/// at a time.
		/// </summary>
		private static FightDataVO _actterVo;
		private static FightDataVO _hitterVo;
		private static System.Random _ran;
		/// <summary>伤害结果.</summary>
		private static HitedVo _hitedVo;
		/// <summary>是否蓄力攻击.</summary>
		public static bool isCharged = false;
		/// <summary>系数.</summary>
		private static float fileNum = 0;
		/// <summary>
		/// Together with fileNum, sets the random spread added on top of normal hit damage.
		/// </summary>
		private static float fileNum1 = 0;
		/// <summary>
		/// Longest gap, in seconds, between kills that still extends the current streak.
		/// </summary>
		private static float kill4time = 0;
		/// <summary>
		/// Crit damage multiplier given to monsters in place of a per-monster value.
		/// </summary>
		private static float mstCritAct = 0;
		/// <summary>
		/// Exponent applied to the target's defence in skill damage.
		/// </summary>
		private static float skillCfct = 0;
		/// <summary>蓄力开始时间.</summary>
		public static float cTime = 0;
		private static int _bigrecruit = 0;
		/// <summary>
		/// Charge timing read in Start: charging adds damage from cStartTime seconds on, and
		/// doubles base attack once cEndTime is reached.
		/// </summary>
		private static float cStartTime = 0;
		private static float cEndTime = 0;
		private static PlayerBaseVo _playerBaseVo = null;

		/// <summary>
		/// Start this instance.
		/// </summary>
		public static void Start ()
		{
			// The null check on _ran makes the setup run once; later calls keep the coefficients
			// loaded the first time.
			if (null == _ran) {
				fileNum = Coefficient.Instance.GetCfct ("combat");
				fileNum1 = Coefficient.Instance.GetCfct ("combat2");
				kill4time = Coefficient.Instance.GetCfct ("killTime");
				mstCritAct = Coefficient.Instance.GetCfct ("mstbjAct");
				skillCfct = Coefficient.Instance.GetCfct ("skillCfct");
				_bigrecruit = (int)Coefficient.Instance.GetCfct ("bigrecruit1");
				cStartTime = (int)Coefficient.Instance.GetCfct ("chargedstart");
				cEndTime = (int)Coefficient.Instance.GetCfct ("chargedend");
				_ran = new System.Random ();
				_hitedVo = new HitedVo ();
				_actterVo = new FightDataVO ();
				_hitterVo = new FightDataVO ();
			}
		}
		
		/// <summary>
		/// Scratch values shared by the HitDamage overloads; damage carries the running result from
		/// the skill or normal roll through the passive-skill stage.
		/// </summary>
		private static int damage;
		private static MonsterVo mstVO;
		private static int hit;
		private static int hitTotle;
		private static int hitBase = 1;
		private static bool isBaoji;
		private static LevelVo levelVo;
		private static List<SkillVo> psvList;
		private static SkillVo _skillvo;
		private static int baseAct = 0;

		/// <summary>
		/// CPower 蓄力百分比.
		/// </summary>
		public static float CPower ()
		{
			// Fraction of the full charge time elapsed since cTime; e.g. cEndTime 2 and a charge
			// started 1 second ago gives 0.5. It is not capped at 1.
			return (Time.time - cTime) / cEndTime;
		}

		/// <summary>
		/// 获得战斗结果.
		/// </summary>
		public static HitedVo GetFlightResult (LiveThingVo attacker, LiveThingVo hiter, SkillVo skillvo)
		{
			// A target that cannot be hit gives null, while every later early return hands back
			// the shared _hitedVo with zero damage.
			if (!hiter.CanHit) {
				return null;
			}
			_hitedVo.isBaoji = isBaoji = false;
			_hitedVo.damage = damage = 0;
			_hitedVo.isBaoji = false;
			if (null == attacker || null == hiter) {
				return _hitedVo;
			}
			// Set before the invincibility check so an invincible target still reports its current
			// hp.
			_hitedVo.hitedhp = hiter.hp;
			if (hiter.invincible) {
				return _hitedVo;
			}
			// Both holders are cleared so stats left by the previous hit cannot leak into this
			// one.
			_actterVo.Reset ();
			_hitterVo.Reset ();
			if (attacker.LType == LiveThingType.Player) {
				CombatPlayer (attacker, hiter, skillvo);
			} else if (attacker.LType == LiveThingType.Friend) {
				CombatOtherPlayer (attacker, hiter, skillvo);
			} else {
				CombatMonster (attacker, hiter, skillvo);
			}
			// 吸血技能.
			if (null != skillvo && skillvo.type == 102) {
				// Active skill lifesteal heals the attacker by result percent of the final damage
				// once it reaches the condition; e.g. damage 200 and result 10 heals 20.
				levelVo = skillvo.levelVo ();
				if (null != levelVo && levelVo.condition <= damage) {
					attacker.ChangeHp ((int)(damage * levelVo.result * 0.01f), true);
				}
			}
			_hitedVo.isBaoji = isBaoji;
			_hitedVo.damage = damage;
			if (_hitedVo.damage < 0)
				_hitedVo.damage = 0;
			// Remaining hp is worked out but not applied to the target; the caller receives the
			// same _hitedVo instance, which the next call overwrites.
			_hitedVo.hitedhp = hiter.hp - _hitedVo.damage;
			if (_hitedVo.hitedhp < 0)
				_hitedVo.hitedhp = 0;
			return _hitedVo;
		}

		/// <summary>
		/// CombatPlayer
		/// </summary>
		private static void CombatPlayer (LiveThingVo attacker, LiveThingVo hiter, SkillVo skillvo)
		{
			PlayerFight (true, attacker);
			if (hiter.LType == LiveThingType.Friend) {
				OthPlayerFight (false, hiter);
			} else {
				MonsterFight (false, hiter);
			}
			HitDamage (attacker, hiter, skillvo);
		}

		/// <summary>
		/// CombatOtherPlayer
		/// </summary>
		private static void CombatOtherPlayer (LiveThingVo attacker, LiveThingVo hiter, SkillVo skillvo)
		{
			OthPlayerFight (true, attacker);
			if (hiter.LType == LiveThingType.Player) {
				PlayerFight (false, hiter);
			} else {
				MonsterFight (false, hiter);
			}
			HitDamage (attacker, hiter, skillvo);
		}
		/// <summary>
		/// CombatMonster
		/// </summary>
		private static void CombatMonster (LiveThingVo attacker, LiveThingVo hiter, SkillVo skillvo)
		{
			// Any attacker that is neither player nor friend is a monster or, failing that,
			// treated as a trap NPC.
			if (attacker.LType == LiveThingType.Monster) {
				MonsterFight (true, attacker);
			} else {
				TrapFight (true, attacker);
			}
			// A non-player target here is always read as another player.
			if (hiter.LType == LiveThingType.Player) {
				PlayerFight (false, hiter);
			} else {
				OthPlayerFight (false, hiter);
			}
			HitDamage (attacker, hiter, skillvo);
		}
		/// <summary>
		/// HitDamage
		/// </summary>
		private static void HitDamage (LiveThingVo attacker, LiveThingVo hiter, SkillVo skillvo)
		{
			_hitterVo.resistance = 0;
			// Negative attack or defence is raised to 1 before any formula uses it.
			if (_actterVo.attack < 0) {
				_actterVo.attack = 1;
			}
			if (_hitterVo.def < 0) {
				_hitterVo.def = 1;
			}
			// Skill resistance 1 to 6 selects the target's matching anti value as a damage
			// reduction; any other value leaves it at 0.
			if (null != skillvo && skillvo.resistance != 0) {
				switch (skillvo.resistance) {
				case 1: 
                _hitterVo.resistance = hiter.anti_1; 
                break;
				case 2: 
                _hitterVo.resistance = hiter.anti_2; 
                break;
				case 3: 
                _hitterVo.resistance = hiter.anti_3; 
                break;
				case 4: _hitterVo.resistance = hiter.anti_4; break;
				case 5: 
                _hitterVo.resistance = hiter.anti_5; 
                break;
				case 6: 
                _hitterVo.resistance = hiter.anti_6; 
                break;
				}
			}
			
			// 技能.
			HitDamage (skillvo);
			
			// 被动技能.
			HitDamage (attacker, hiter);
		}
		/// <summary>
		/// HitDamage
		/// </summary>
		private static void HitDamage (LiveThingVo attacker, LiveThingVo hiter)
		{
			// 攻击者攻击技能的吸血百分比
			psvList = attacker.GetPsvSkillsByType (102);
			// Attacker lifesteal passives work on damage before the target's reductions below are
			// applied.
			if (null != psvList && psvList.Count > 0) {
				for (int i = 0; i < psvList.Count; i ++) {
					_skillvo = (SkillVo)psvList [i];
					levelVo = _skillvo.levelVo ();
					if (null != levelVo && levelVo.condition <= damage) {
						attacker.ChangeHp ((int)(damage * levelVo.result * 0.01f), true);
						if (null != hiter.character) {
							hiter.character.PassiveHit (_skillvo);
						}
						if (null != attacker.character) {
							attacker.character.PassiveAct (_skillvo);
						}
					}
				}
			}
			// 受击者自身的减伤技能
			psvList = hiter.GetPsvSkillsByType (100);
			// Each reduction passive removes result percent of the current damage, so several
			// stack; e.g. 200 less 25 percent gives 150, and a later reflect sees 150.
			if (null != psvList && psvList.Count > 0) {
				for (int i = 0; i < psvList.Count; i ++) {
					_skillvo = (SkillVo)psvList [i];
					levelVo = _skillvo.levelVo ();
					if (null != levelVo && levelVo.condition <= damage) {
						damage -= (int)(damage * levelVo.result * 0.01f);
						if (null != hiter.character) {
							hiter.character.PassiveHit (_skillvo);
						}
						if (null != attacker.character) {
							attacker.character.PassiveAct (_skillvo);
						}
					}
				}
			}
			// 受到的反伤害技能
			psvList = hiter.GetPsvSkillsByType (101);
			if (null != psvList && psvList.Count > 0) {
				for (int i = 0; i < psvList.Count; i ++) {
					_skillvo = (SkillVo)psvList [i];
					levelVo = _skillvo.levelVo ();
					if (null != levelVo && levelVo.condition <= damage) {
						// Reflect hits the attacker for result percent of the already reduced
						// damage.
						attacker.ChangeHp (-(int)(damage * levelVo.result * 0.01f), false);
						if (null != hiter.character) {
							hiter.character.PassiveHit (_skillvo);
						}
						if (null != attacker.character) {
							attacker.character.PassiveAct (_skillvo);
						}
					}
				}
			}
			// 血量低于一定给BUFFER
			psvList = hiter.GetPsvSkillsByType (104);
			if (null != psvList && psvList.Count > 0) {
				for (int i = 0; i < psvList.Count; i ++) {
					_skillvo = (SkillVo)psvList [i];
					levelVo = _skillvo.levelVo ();
					if (null != levelVo) {
						// Threshold is a percent of max hp; e.g. maxHp 1000 and condition 30 adds
						// the buff when hp is 300 or less, checked against hp before this hit.
						if (hiter.hp <= (int)(hiter.maxHp * levelVo.condition * 0.01f)) {
							if (null != hiter.character) {
								hiter.character.AddBuffer (_skillvo, true);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// HitDamage.
		/// </summary>
		/// <param name="skillvo">攻击技能Vo</param>
		private static void HitDamage (SkillVo skillvo)
		{
			// Skills with a nonzero skillType skip the hit roll, crit and resistance entirely.
			if (null != skillvo && skillvo.skillType != 0) {
				levelVo = skillvo.levelVo ();
				if (null != levelVo) {
					double attDef = Math.Pow (_hitterVo.def, skillCfct);
					// E.g. attack 200, att 150, def 100 and skillCfct 0.5: 200 × 1.5 × (1 − 10 ×
					// 0.01) = 270.
					damage = (int)(_actterVo.attack * levelVo.att * 0.01f * (1.0 - (attDef * 0.01f)));
				}
			} else {
				hit = _actterVo.hit;
				hitTotle = hit + _hitterVo.dodge;
				// At least a fifth of hit is kept as the roll range, so a negative dodge cannot
				// shrink it below that floor.
				hitBase = (int)(hit * 0.2f);
				baseAct = _actterVo.baseAct;
				if (isCharged) {
					float time = Time.time - cTime;
					// Charging scales base attack only; e.g. base 100, start 1, end 2, held 1.5 s
					// gives 100 + 75 = 175, held 2 s or more gives 200, under 1 s stays 100.
					if (time >= cEndTime) {
						baseAct *= 2;
					} else if (time >= cStartTime) {
						baseAct += (int)(baseAct * time / cEndTime);
					}
				}
				if (hitBase < 1) {
					hitBase = 1;
				}
				if (hitTotle < hitBase) {
					hitTotle = hitBase;
				}
				// Hit chance is hit over hit plus dodge; e.g. hit 80 and dodge 20 roll 0 to 99 and
				// land on 80 of them. A miss leaves damage at 0.
				if (_ran.Next (0, hitTotle) < hit) {
					// Penetration removes that fraction of defence; e.g. attack 150, def 100,
					// penetration 0.2 gives 70.
					damage = (int)(_actterVo.attack - _hitterVo.def * (1f - _actterVo.penetration));
					if (damage < 0) {
						damage = 0;
					}
					// Random.Next excludes its upper bound and throws if the lower one is larger,
					// so combat2 must give at least the spread of combat; e.g. 70 plus base 100
					// with 0.25 and 1 draws from 90 to 119.
					damage = _ran.Next (
						(int)(damage + baseAct * fileNum / (1f + fileNum)), 
						(int)(damage + baseAct * fileNum1 / (1f + fileNum1)));
					int a = _actterVo.crit + _hitterVo.antiCrit;
					if (a == 0) {
						a = 1;
					}
					// Integer crit chance in percent; e.g. crit 30 and antiCrit 10 give 100 × 20 /
					// 40 = 50, and the inclusive check passes on 51 of the 100 rolls.
					hit = 100 * (_actterVo.crit - _hitterVo.antiCrit) / a;
					if (hit > 0 && _ran.Next (0, 100) <= hit)
						// 暴击.
					{
						damage = (int)(damage * _actterVo.critHurt);
						isBaoji = true;
					}
					// 伤害减免.
					if (0 != _hitterVo.resistance) {
						// Resistance is a fraction; e.g. 0.3 turns 100 into 70. The floor of 1
						// applies only when resistance is nonzero.
						damage = (int)(damage * (1f - _hitterVo.resistance));
						if (damage < 1) {
							damage = 1;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// MonsterFight
		/// </summary>
		/// <param name="isAct">是否是攻击者</param>
		private static void MonsterFight (bool isAct, LiveThingVo ltVO)
		{
			// Stats come from the monster table by id and level rather than from the live object;
			// if no entry is found both holders keep their cleared zeros.
			mstVO = MonsterManager.Instance.GetMonsterVo (((MonsterVo)ltVO).mid, 
				((MonsterVo)ltVO).lv);
			if (null == mstVO) {
				return;
			}
			if (isAct) {
				_actterVo.antiCrit = mstVO.anti_crit;
				// Buffs follow one pattern throughout: base plus the TotalBuffi value plus base
				// times the TotalBuff value.
				_actterVo.attack = (int)(mstVO.attack + ltVO.TotalBuffi (2) + mstVO.attack * ltVO.TotalBuff (12));
				_actterVo.baseAct = mstVO.attack;
				_actterVo.crit = (int)(mstVO.crit + ltVO.TotalBuffi (9) + mstVO.crit * ltVO.TotalBuff (17));
				_actterVo.critHurt = mstCritAct + ltVO.TotalBuff (4);
				_actterVo.def = mstVO.def;
				_actterVo.dodge = mstVO.dodge;
				_actterVo.hit = (int)(mstVO.hit + ltVO.TotalBuffi (5) + mstVO.hit * ltVO.TotalBuff (14));
				_actterVo.penetration = ltVO.TotalBuff (10);
			} else {
				_hitterVo.antiCrit = (int)(mstVO.anti_crit + ltVO.TotalBuffi (7) + mstVO.anti_crit * ltVO.TotalBuff (16));
				_hitterVo.attack = mstVO.attack;
				_hitterVo.baseAct = mstVO.attack;
				_hitterVo.crit = mstVO.crit;
				_hitterVo.critHurt = mstCritAct;
				_hitterVo.def = (int)(mstVO.def + ltVO.TotalBuffi (3) + mstVO.def * ltVO.TotalBuff (13));
				_hitterVo.dodge = (int)(mstVO.dodge + ltVO.TotalBuffi (6) + mstVO.dodge * ltVO.TotalBuff (15));
				_hitterVo.hit = mstVO.hit;
				_hitterVo.penetration = 0f;
			}
		}
		/// <summary>
		/// PlayerFight
		/// </summary>
		/// <param name="isAct">是否是攻击者</param>
		private static void PlayerFight (bool isAct, LiveThingVo ltVO)
		{
			// Player stats are read from the global role data and drop bonuses; ltVO supplies only
			// its buffs.
			if (isAct) {
				_actterVo.antiCrit = RoleManager.Instance.roleBaseInfo.ten 
					+ RoleManager.Instance.AttributeVo.ten;
				_actterVo.attack = (int)(RoleManager.Instance.attack + DropManager.Instance.moreAct + ltVO.TotalBuffi (2) 
					+ RoleManager.Instance.attack * ltVO.TotalBuff (12));
				_actterVo.baseAct = RoleManager.Instance.roleBaseInfo.attack;
				_actterVo.crit = (int)(RoleManager.Instance.roleBaseInfo.crit + RoleManager.Instance.AttributeVo.crit + ltVO.TotalBuffi (9) 
					+ RoleManager.Instance.roleBaseInfo.crit * ltVO.TotalBuff (17));
				_actterVo.critHurt = RoleManager.Instance.roleBaseInfo.crit_hurt 
					+ RoleManager.Instance.AttributeVo.crit_hurt + ltVO.TotalBuff (4);
				_actterVo.def = RoleManager.Instance.roleBaseInfo.def + RoleManager.Instance.AttributeVo.def + DropManager.Instance.moreDef;
				_actterVo.dodge = RoleManager.Instance.roleBaseInfo.dodge + RoleManager.Instance.AttributeVo.dodge;
				_actterVo.hit = (int)(RoleManager.Instance.roleBaseInfo.hit + RoleManager.Instance.AttributeVo.hit + ltVO.TotalBuffi (5) 
					+ RoleManager.Instance.roleBaseInfo.hit * ltVO.TotalBuff (14));
				_actterVo.penetration = RoleManager.Instance.roleBaseInfo.penetration 
					+ RoleManager.Instance.AttributeVo.penetration + ltVO.TotalBuff (10);
				// Each hit the local player makes also passes the bigrecruit coefficient to the
				// dungeon delegate.
				DelegateFuben.Instance.RunRecruit (_bigrecruit);// 增加仇恨.
			} else {
				_hitterVo.antiCrit = (int)(RoleManager.Instance.roleBaseInfo.ten + RoleManager.Instance.AttributeVo.ten + ltVO.TotalBuffi (7) 
					+ RoleManager.Instance.roleBaseInfo.ten * ltVO.TotalBuff (16));
				_hitterVo.attack = RoleManager.Instance.attack + DropManager.Instance.moreAct;
				_hitterVo.baseAct = RoleManager.Instance.roleBaseInfo.attack;
				_hitterVo.crit = RoleManager.Instance.roleBaseInfo.crit + RoleManager.Instance.AttributeVo.crit;
				_hitterVo.critHurt = RoleManager.Instance.roleBaseInfo.crit_hurt + RoleManager.Instance.AttributeVo.crit_hurt;
				_hitterVo.def = (int)(RoleManager.Instance.roleBaseInfo.def + RoleManager.Instance.AttributeVo.def + DropManager.Instance.moreDef + ltVO.TotalBuffi (3) 
					+ RoleManager.Instance.roleBaseInfo.def * ltVO.TotalBuff (13));
				_hitterVo.dodge = (int)(RoleManager.Instance.roleBaseInfo.dodge + RoleManager.Instance.AttributeVo.dodge + ltVO.TotalBuffi (6) 
					+ RoleManager.Instance.roleBaseInfo.dodge * ltVO.TotalBuff (15));
				_hitterVo.hit = RoleManager.Instance.roleBaseInfo.hit + RoleManager.Instance.AttributeVo.hit;
				_hitterVo.penetration = RoleManager.Instance.roleBaseInfo.penetration + RoleManager.Instance.AttributeVo.penetration;
			}
		}
		/// <summary>
		/// OthPlayerFight
		/// </summary>
		/// <param name="isAct">是否是攻击者</param>
		private static void OthPlayerFight (bool isAct, LiveThingVo ltVO)
		{
			// Target-side other players and traps get baseAct 0, which is only read from the
			// attacker side.
			_playerBaseVo = (PlayerBaseVo)ltVO;
			if (null == _playerBaseVo) {
				return;
			}
			if (isAct) {
				_actterVo.antiCrit = _playerBaseVo.anti_crit;
				_actterVo.attack = (int)(_playerBaseVo.attack + ltVO.TotalBuffi (2) + _playerBaseVo.attack * ltVO.TotalBuff (12));
				_actterVo.baseAct = _playerBaseVo.attack;
				_actterVo.crit = (int)(_playerBaseVo.crit + ltVO.TotalBuffi (9) + _playerBaseVo.crit * ltVO.TotalBuff (17));
				_actterVo.critHurt = _playerBaseVo.crit_hurt + ltVO.TotalBuff (4);
				_actterVo.def = _playerBaseVo.def;
				_actterVo.dodge = _playerBaseVo.dodge;
				_actterVo.hit = (int)(_playerBaseVo.hit + ltVO.TotalBuffi (5) + _playerBaseVo.hit * ltVO.TotalBuff (14));
				_actterVo.penetration = _playerBaseVo.penetration + ltVO.TotalBuff (10);
			} else {
				_hitterVo.antiCrit = (int)(_playerBaseVo.anti_crit + ltVO.TotalBuffi (7) + _playerBaseVo.anti_crit * ltVO.TotalBuff (16));
				_hitterVo.attack = _playerBaseVo.attack;
				_hitterVo.baseAct = 0;
				_hitterVo.crit = _playerBaseVo.crit;
				_hitterVo.critHurt = _playerBaseVo.crit_hurt;
				_hitterVo.def = (int)(_playerBaseVo.def + ltVO.TotalBuffi (3) + _playerBaseVo.def * ltVO.TotalBuff (13));
				_hitterVo.dodge = (int)(_playerBaseVo.dodge + ltVO.TotalBuffi (6) + _playerBaseVo.dodge * ltVO.TotalBuff (15));
				_hitterVo.hit = _playerBaseVo.hit;
				_hitterVo.penetration = _playerBaseVo.penetration;
			}
		}

		/// <summary>
		/// TrapFight
		/// </summary>
		/// <param name="isAct">是否是攻击者</param>
		private static void TrapFight (bool isAct, LiveThingVo ltVO)
		{
			NPCVo npcVo = (NPCVo)ltVO;
			if (null == npcVo) {
				return;
			}
			if (isAct) {
				_actterVo.antiCrit = npcVo.anti_crit;
				_actterVo.attack = (int)(npcVo.attack + ltVO.TotalBuffi (2) + npcVo.attack * ltVO.TotalBuff (12));
				_actterVo.baseAct = npcVo.attack;
				_actterVo.crit = (int)(npcVo.crit + ltVO.TotalBuffi (9) + npcVo.crit * ltVO.TotalBuff (17));
				_actterVo.critHurt = npcVo.crit_hurt + ltVO.TotalBuff (4);
				_actterVo.def = npcVo.def;
				_actterVo.dodge = npcVo.dodge;
				_actterVo.hit = (int)(npcVo.hit + ltVO.TotalBuffi (5) + npcVo.hit * ltVO.TotalBuff (14));
				_actterVo.penetration = npcVo.penetration + ltVO.TotalBuff (10);
			} else {
				_hitterVo.antiCrit = (int)(npcVo.anti_crit + ltVO.TotalBuffi (7) + npcVo.anti_crit * ltVO.TotalBuff (16));
				_hitterVo.attack = npcVo.attack;
				_hitterVo.baseAct = 0;
				_hitterVo.crit = npcVo.crit;
				_hitterVo.critHurt = npcVo.crit_hurt;
				_hitterVo.def = (int)(npcVo.def + ltVO.TotalBuffi (3) + npcVo.def * ltVO.TotalBuff (13));
				_hitterVo.dodge = (int)(npcVo.dodge + ltVO.TotalBuffi (6) + npcVo.dodge * ltVO.TotalBuff (15));
				_hitterVo.hit = npcVo.hit;
				_hitterVo.penetration = npcVo.penetration;
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public static void Reset ()
		{
			// Starts the fight clock and clears the streak counters; endTime is filled later by
			// FightOver.
			startTime = Time.time;
			endTime = 0;
			killTime = 0;
			maxKill = 0;
			_countKill = 0;
		}
		/// <summary>
		/// 副本计算
		/// </summary>
		/// <param name="hpPre">Hp pre.</param>
		/// <param name="star2">Star2.</param>
		/// <param name="star3">Star3.</param>
		public static void FightOver (float hpPre, int star2, int star3)
		{
			if (null == _calculate) {
				_calculate = new CalculateVO ();
			}
			endTime = Time.time;
			_calculate.hpPre = hpPre;
			_calculate.star2 = star2;
			_calculate.star3 = star3;
			// Whole seconds since Reset.
			_calculate.finishTime = (int)(endTime - startTime);
			float score1 = Coefficient.Instance.GetCfct ("score1");
			float score2 = Coefficient.Instance.GetCfct ("score2");
			float score3 = Coefficient.Instance.GetCfct ("score3");
			// E.g. hpPre 0.8, score1 1000, a best streak of 5 with score2 50, and 60 s with score3
			// 2 gives 800 + 250 − 120 = 930; zero or less becomes 1.
			_calculate.score = (int)(hpPre * score1 + maxKill * score2 - _calculate.finishTime * score3);
			if (_calculate.score <= 0) {
				_calculate.score = 1;
			}
			// 战斗结果
			_calculate.star = 1;
			// Star 3 needs the star3 score, star 2 the star2 score, otherwise 1.
			if (_calculate.score >= star3) {
				_calculate.star = 3;
			} else if (_calculate.score >= star2) {
				_calculate.star = 2;
			}
		}

		/// <summary>
		/// 计算击杀.
		/// </summary>
		public static bool KillMonster ()
		{
			// A kill within kill4time seconds of the last one extends the streak, otherwise it
			// restarts at 1; maxKill keeps the longest streak seen.
			if (Time.time - killTime <= kill4time) {
				_countKill++;
			} else {
				_countKill = 1;
			}
			maxKill = Math.Max (maxKill, _countKill);
			killTime = Time.time;
			// Reports whether the most recent hit calculation was a crit.
			return isBaoji;
		}

		/// <summary>
		/// 最终评价.
		/// </summary>
		public static CalculateVO FinalScore ()
		{
			// Copies the best streak into the shared result before returning it.
			_calculate.maxKill = maxKill;
			return _calculate;
		}
	}

	/// <summary>
	/// Plain stat holder filled per hit for one side of a fight.
	/// </summary>
	public class FightDataVO
	{
		/// <summary>命中率.</summary>
		public int hit;
		/// <summary>躲闪.</summary>
		public int dodge;
		/// <summary>攻击.</summary>
		public int attack;
		/// <summary>基础攻击.</summary>
		public int baseAct;
		/// <summary>防御.</summary>
		public int def;
		/// <summary>穿透.</summary>
		public float penetration;
		/// <summary>暴击.</summary>
		public int crit;
		/// <summary>反暴击.</summary>
		public int antiCrit;
		/// <summary>暴击伤害.</summary>
		public float critHurt;
		/// <summary>伤害减免.</summary>
		public float resistance;
		public FightDataVO ()
		{
		}
		/// <summary>
		/// resistance is left out here; HitDamage sets it to 0 at the start of each hit instead.
		/// </summary>
		public void Reset() {
			hit = 0;
			dodge = 0;
			attack = 0;
			baseAct = 0;
			def = 0;
			penetration = 0;
			crit = 0;
			antiCrit = 0;
			critHurt = 0;
		}
	}

	/// <summary>
	/// Dungeon result written by FightOver; star defaults to 1 and maxKill is only filled by
	/// FinalScore.
	/// </summary>
	public class CalculateVO
	{
		public int star = 1;
		public int maxKill;
		public int finishTime;
		public float hpPre;
		public int score;
		public int star2;
		public int star3;
		public CalculateVO ()
		{
		}
	}
}
