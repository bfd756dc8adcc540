/*
 * Protobuf definitions for skill actions and hit reactions, each stored as numbered steps in a
 * dictionary together with a length field. A step holds an Animator parameter name and value, wait
 * and duration times, movement speed, an optional effect with position and stop rule, and screen
 * shake settings. Action steps also carry damage timing, a sound, a spawned item and its mount
 * point. "x,y,z" position strings become Vector3 on access, and an empty string gives zero.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using BralaVio.FightCorpse.Utils;

namespace BrateLix.Scene.VO.Skill {

    /// <summary>
    /// 技能动作（act.txt）：按步骤播放
    /// </summary>
    [ProtoContract]
    public class ActVO {
        [ProtoMember(1)]
        public int len;//步骤数
        [ProtoMember(2)]
        public int loopStart;//持续施放时循环的步骤区间，0 不循环
        [ProtoMember(3)]
        public int loopEnd;
        /// <summary>
        /// Steps are looked up by number, not by list position, so the first step is actSteps[1].
        /// </summary>
        [ProtoMember(4)]
        public Dictionary<int, ActStepVO> actSteps = new Dictionary<int, ActStepVO>();//键为步骤序号（从 1 起）
    }

    /// <summary>
    /// 技能动作的一步
    /// </summary>
    [ProtoContract]
    public class ActStepVO {
        [ProtoMember(1)]
        public int type;//步骤类型
        [ProtoMember(2)]
        public string actKey = string.Empty;//Animator 参数
        [ProtoMember(3)]
        public string actValue = string.Empty;
        [ProtoMember(4)]
        public float wait;//开始前等待（秒）
        [ProtoMember(5)]
        public float time;//持续时间（秒）
        [ProtoMember(6)]
        public float speed;//角色位移速度
        [ProtoMember(7)]
        public int ishit;//是否造成伤害
        [ProtoMember(8)]
        public float hitwait;
        [ProtoMember(9)]
        public int soundId;
        /// <summary>
        /// If the field is absent from the data, the initializer "0" remains, which marks no
        /// effect.
        /// </summary>
        [ProtoMember(10)]
        public string effect = "0";//特效名，"0" 无
        [ProtoMember(11)]
        public string effectpos = string.Empty;//x,y,z
        [ProtoMember(12)]
        public int isworld;//特效是否放在世界坐标
        [ProtoMember(13)]
        public float effectSpeed;
        [ProtoMember(14)]
        public int effectStop;//1 步骤结束停止特效 2 技能结束停止
        [ProtoMember(15)]
        public float effectlife;
        [ProtoMember(16)]
        public int shakemod;//震屏方式，0 不震
        [ProtoMember(17)]
        public float shakedelay;
        [ProtoMember(18)]
        public int shakecount;
        [ProtoMember(19)]
        public float amplitude;
        [ProtoMember(20)]
        public float shaketime;
        [ProtoMember(21)]
        public string itemName = string.Empty;//召唤/替换的物体
        /// <summary>
        /// The initializer "0" remains when the field is absent, so the item attaches to the
        /// character itself.
        /// </summary>
        [ProtoMember(22)]
        public string root = "0";//挂点，"0" 为角色自身
        [ProtoMember(23)]
        public string itempos = string.Empty;//x,y,z
        [ProtoMember(24)]
        public int islook;//是否朝向目标

        /// <summary>
        /// Parsed again on every access and never cached; itemPos below works the same way.
        /// </summary>
        public Vector3 effectPos { get { return string.IsNullOrEmpty(effectpos) ? Vector3.zero : VectorUtils.String2Vet3(effectpos); } }
        public Vector3 itemPos { get { return string.IsNullOrEmpty(itempos) ? Vector3.zero : VectorUtils.String2Vet3(itempos); } }
    }

    /// <summary>
    /// 受击表现（hit.txt）：按步骤播放
    /// </summary>
    [ProtoContract]
    public class HitVO {
        [ProtoMember(1)]
        public int len;
        /// <summary>
        /// Keys start at 1, as in actSteps, so the first hit step is hitSteps[1].
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<int, HitStepVO> hitSteps = new Dictionary<int, HitStepVO>();//键为步骤序号（从 1 起）
    }

    /// <summary>
    /// 受击表现的一步
    /// </summary>
    [ProtoContract]
    public class HitStepVO {
        [ProtoMember(1)]
        public string hitKey = string.Empty;//Animator 参数
        [ProtoMember(2)]
        public string hitValue = string.Empty;
        [ProtoMember(3)]
        public float wait;
        [ProtoMember(4)]
        public float time;
        [ProtoMember(5)]
        public float speed;
        /// <summary>
        /// Defaults to "0", the same no-effect marker used by action steps.
        /// </summary>
        [ProtoMember(6)]
        public string effect = "0";
        [ProtoMember(7)]
        public string effectpos = string.Empty;//x,y,z
        [ProtoMember(8)]
        public int isworld;
        [ProtoMember(9)]
        public float effectSpeed;
        [ProtoMember(10)]
        public int effectStop;
        [ProtoMember(11)]
        public float effectlife;
        [ProtoMember(12)]
        public int shakemod;
        [ProtoMember(13)]
        public float shakedelay;
        [ProtoMember(14)]
        public int shakecount;
        [ProtoMember(15)]
        public float amplitude;
        [ProtoMember(16)]
        public float shaketime;

        public Vector3 effectPos { get { return string.IsNullOrEmpty(effectpos) ? Vector3.zero : VectorUtils.String2Vet3(effectpos); } }
    }
}
