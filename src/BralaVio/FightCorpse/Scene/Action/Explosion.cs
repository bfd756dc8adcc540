/*
 * A shell flies in an arc to a ground point range units ahead, then damages everything within a
 * sphere. OnStart fixes the target and starts the Shoot coroutine, which steers the shell each
 * frame until it is within 0.5 units and then calls CheckHiter. CheckHiter shows the effect and
 * sound, shakes the camera, hits each character in the blast and destroys the shell.
 */
using BralaVio.FightCorpse.Audio;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Flight;
using System.Collections;
using UnityEngine;
namespace BralaVio.FightCorpse.Scene.Action
{
    /// <summary>
    /// 炮弹类
    /// </summary>
    public class Explosion : BaseActItem
    {
        private bool move;
		
		protected override void OnStart() {
			base.OnStart();
			move = true;
			// The target lies range units ahead of the spawn point along its facing, flattened to
			// ground height y = 0.
			targetPos = transform.position + (transform.forward)*range; 
			targetPos.y = 0;
			StartCoroutine(Shoot());
		}
		
		private IEnumerator Shoot() {
			while (move) {
                    transform.LookAt(targetPos);// 角度计算
                    // Pitches the nose up in proportion to the distance left. With range 10 and 10
                    // units left, the angle of 45 is clamped to 42 degrees up; with 5 left it is
                    // 22.5. Near the target it flattens out, which makes the arc.
                    float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / range) * 45;
                    transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -42, 42), 0, 0);
                    float currentDist = Vector3.Distance(transform.position, targetPos);
                if (currentDist < 0.5f) {
						move = false;
						CheckHiter();
					}
                    // The step is capped at the remaining distance so the shell cannot pass the
                    // target in one frame.
                    transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));

					yield return null;
			}
		}

        /// <summary>
        /// 检查攻击目标
        /// </summary>
        private void CheckHiter()
        {
            GameObject go;
			// An effect name of 0 means no effect; the sound plays only together with the effect
			// and is attached to it.
			if (effectName != "0")
            {
                go = EffectManager.Instance.ShowEffect(this.transform.position, effectName);
                if (soundId != 0)
                {
                    AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(soundId), go);
                }
            }
            Shake();
			// The blast radius comes from the skill, so skillVO must have been assigned.
			float areaHarm = _skillVO.attarea;

            Collider[] arr = Physics.OverlapSphere(transform.position, areaHarm, layerMask.value);
                Character chara = null;
				isPlayer = false;
                foreach (Collider col in arr)
                {
                    chara = GetTargetCharacter(col.gameObject);
                    if (chara == null)
                    {
                        continue;
                    }
					// Only the first PLAYER character found in the sphere is hit; every other
					// character found is hit.
					if(chara.CharacterType == CharacterType.PLAYER)
					{
						if(isPlayer)
						{
							continue;
						}
						isPlayer = true ;
					}
                    if (islook == 1)
                    {
                        chara.LookTo(transform.position);
                    }
					HitedVo hit = FightCalculate.GetFlightResult(attacker, chara.DataVo,_skillVO);
                    chara.OnBeHiter(_skillVO, hit);
                }
                Dispose();
        }
    }
}
