/*
 * Serves as the shared base for skill projectiles and area effects. A spawner sets the public
 * fields and assigns skillVO, which copies the flight speed, count and cooldown into protected
 * fields. Unity's Start then calls the OnStart hook that subclasses override. Subclasses use
 * GetTargetCharacter to find what they hit, Shake for camera shake, and Dispose to destroy the
 * object.
 */
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Scene.Skill;
using UnityEngine;
using BrateLix.Scene.VO.Skill;
using System;
using BrateLix.Scene;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.CameraControll;
using BrateLix.Scene.LODLevel;
using BrateLix.Scene.Controler;
using BralaVio.FightCorpse.HUD.DelegateClass;

namespace BralaVio.FightCorpse.Scene.Action
{

    public class BaseActItem : MonoBehaviour
    {
		[HideInInspector]
		public float range;
		[HideInInspector]
		public float time;
		[HideInInspector]
		public string enmenyTag = "Monster";
		[HideInInspector]
		public string ownerTag = "Player";
		[HideInInspector]
		public string effectName = "0";
		[HideInInspector]
		public LayerMask layerMask;
		[HideInInspector]
		public int soundId;
		[HideInInspector]
		public int islook;
		[HideInInspector]
		public int shakemod;
		[HideInInspector]
		public int shakecount;
		[HideInInspector]
		public float shaketime;
		[HideInInspector]
		public float amplitude;//震幅大小

        //外部传入
        public LiveThingVo attacker;

        /// <summary>
        /// Default speed until skillVO is assigned, which replaces it with flyspeed.
        /// </summary>
        protected float speed = 45;
        protected Vector3 targetPos;

        protected SkillVo _skillVO;

        protected int number = 0;
        protected int setCd = 0;

        /// <summary>
        /// Set by subclasses during an area hit, so each blast strikes at most one PLAYER
        /// character.
        /// </summary>
        protected bool isPlayer;
        protected bool isEnter = false;


        public SkillVo skillVO
        {
            // Write-only, and the value must not be null, because its fields are read at once.
            set 
            {
                _skillVO = value;
                speed = value.flyspeed;
                setCd = value.setCd;
                number = value.number;
            }
        }

        protected virtual void OnStart() { }
		
		protected virtual void Dispose() {
			// GameObject.Destroy takes effect at the end of the frame, so code after a Dispose
			// call in the same frame still sees this object.
			GameObject.Destroy(gameObject);
            isEnter = false;
        }

        protected Character GetTargetCharacter(GameObject go) 
            {
            return go.GetComponent<Character>();
        }
        /// <summary>
        /// 震屏功能
        /// </summary>
        protected void Shake() {
            // Shake mode 0 means no camera shake; when no skill is set, skill id 0 is passed.
            if (shakemod != 0)
            {
                CameraShakeManager.Instance.Play(shakecount, shakemod, amplitude, shaketime,_skillVO == null?0:_skillVO.skill_id);
            }
           
        }
		
		private void Start() { OnStart(); }


        public void  Stop()
        {
            Dispose();
        }
    }
}
