/*
 * Plays a configured hit sequence (a HitVO looked up by hit id) step by step on the same
 * timer-driven chain as the action player. JustHit locks all input and movement and loads the
 * sequence. DoHit sets the range 1..len, Hitting advances the step, DoStep skips missing steps,
 * play and realPlay run a step after an optional wait, and OneStepOver cleans up and continues.
 * Each step sets an animator parameter and may show and move an effect, shake the camera and move
 * the character forward. At the end, only the unLockEvent callback, if set, is called. Passive
 * shows just the first step's effect.
 */
using BrateLix.Scene.CameraControll;
using BrateLix.Scene.Skill;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.Fight;
using BralaVio.FightCorpse.Common;
using UnityEngine;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene.Effect;
using BrateLix.Scene.VO;

namespace BralaVio.FightCorpse.Scene.Skill
{
    public class BaseHit:BaseSkill
    {
        /// <summary>
        /// 当前移动vo
        /// </summary>
        private HitVO hitVO;
        /// <summary>
        /// 当前移动步骤vo
        /// </summary>        
        private HitStepVO stepVO;    
        /// <summary>
        /// 临时坐标变量
        /// </summary>
        private Vector3 p1;
        /// <summary>
        /// 临时坐标变量
        /// </summary>
        private Vector3 p2;
        private RaycastHit hitInfo;
        private Vector3 arrivePos;
        /// <summary>
        /// 被动vo
        /// </summary>
        private HitVO _bHitVo;
        /// <summary>
        /// 被动步骤vo
        /// </summary>
        private HitStepVO _bStepVo;
        /// <summary>
        /// 被动特效object
        /// </summary>
        private GameObject _bEffObj;
        /// <summary>
        /// 被动特效控制类
        /// </summary>
        private BasicEffect _bEffect;
         
        

        public BaseHit()
        {
        }
        #region 重写方法
        /// <summary>
        /// 通过技能对象
        /// </summary>
        /// <param name="skillVO">技能对象</param>
        public override void UseSkill(SkillVo skillVO)
        {
            //技能释放  相关移动 攻击停止技能
            base.UseSkill(skillVO);

            // A null _skillVO after the base call means there is nothing to play.
            if (_skillVO == null)
            {
                playing = false;
                return;
            }            
            // Only the skill's hitid is used; JustHit can also be called directly with an id.
            JustHit(_skillVO.hitid);
        }
        public override void JustHit(int hitid)
        {
            LockCharacter();
            _isstop = false;
            hitVO = ActHitManager.Instance.GetHitVOById(hitid);
            DoHit();
        }
        /// <summary>
        /// 停止动作
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            // Resets the hurt animator parameter to 0.
            SetAnimator("hurt", "0");
            CancelInvoke();
            //停掉特效
            if (_effect!=null)
            {
                _effect.Stop();
            }
            //停掉本地特效
            if (stepVO != null)
            {
                // Local effects go back to the pool, and the reference is cleared so OneStepOver
                // cannot return the same one again.
                if (stepVO.isworld == 0 && _effObj != null)
                {
                    EffectManager.Instance.PushEffect(_effObj);
                    _effObj = null;
                }
            }
        }
        #endregion
        
        /// <summary>
        /// 攻击施法时强制转向
        /// </summary>
        protected override void LockCharacter()
        {
            if (character != null)
            {
                character.LockPlayerInput(InputType.ALL);
                character.LockMove(true);            
            }
        }
        /// <summary>
        /// 中断调用
        /// </summary>
        private void CancelInvoke()
        {
            // This class has no delayed hit, so only three names are cancelled.
            base.CancelInvoke("Shake");
            base.CancelInvoke("realPlay");
            base.CancelInvoke("OneStepOver");
        }
        private void DoHit()
        {
            if (_isstop)
            {
                return;
            }
            step = 0;
            start = 1;
            // When hitVO is null, end keeps its earlier value and DoStep skips every step up to
            // it.
            if (hitVO!=null)
            {
                end = hitVO.len;
            }
            playing = true;
            Hitting();
        }
        private void Hitting()
        {
            if (_isstop)
            {
                return;
            }            
            step++;
            // Past the last step, playing and pending calls are cleared and unLockEvent is called
            // if set.
            if (step >end)
            {
                playing = false;
                CancelInvoke();
                if (unLockEvent != null)
                {
                    unLockEvent();
                }
                
                return;
            }
            if (step < start)
            {
                step = start;
            }
            DoStep();
        }
        /// <summary>
        /// 执行移动动作中的步骤
        /// </summary>
        private void DoStep()
        {
            if (_isstop)
            {
                return;
            }
            // Missing steps, or a null hitVO, are skipped by recursing into Hitting at once.
            if (hitVO!=null && hitVO.hitSteps.ContainsKey(step))
            {
                stepVO = hitVO.hitSteps[step];
                play();
            }
            else
            {
                Hitting();
            }
        }
        /// <summary>
        /// 播放动作
        /// </summary>
        private void play()
        {
            if (_isstop)
            {
                return;
            }
            // A positive wait delays the step through Invoke.
            if (stepVO.wait > 0)
            {
                Invoke("realPlay", stepVO.wait);
            }
            else
            {
                realPlay();
            }            
        }
        /// <summary>
        /// 真正动作执行
        /// </summary>
        private void realPlay()
        {
            if (_isstop)
            {
                return;
            }
            SetAnimator(stepVO.hitKey, stepVO.hitValue);
            if (stepVO.effect != "0")
            {
                _effObj = EffectManager.Instance.ShowEffect(transform.position + stepVO.effectPos,
                                               stepVO.effect, transform.forward, stepVO.isworld == 1);
                // _effect is reset each step so a failed ShowEffect leaves no stale controller.
                _effect = null;
                if (_effObj!=null)
                {
                    _effect = _effObj.GetComponent<BasicEffect>();
                }                
            }
            if (stepVO.shakemod != 0)
            {
                if (stepVO.shakedelay != 0)
                {
                    Invoke("Shake", stepVO.shakedelay);
                }
                else
                {
                    Shake();
                }
            }
            //特效单独移动
            if (stepVO.effectSpeed != 0 && _effObj != null)
            {
                p1 = _effObj.transform.position;
                arrivePos = p1 + transform.forward * stepVO.effectSpeed * stepVO.time;
                p1.y = arrivePos.y = 0.1f;
                if (Physics.Linecast(p1, arrivePos, out hitInfo,layerMap))
                {
                    arrivePos = hitInfo.point;
                }
                TweenPosition.Begin(_effObj, stepVO.time, arrivePos);
            }
            float stepTime = stepVO.time;
            // On an obstacle, the character's end point is one unit past the hit point and the
            // time scales to that distance. Example: speed 10 and time 0.5 plan 5 units; a hit at
            // 2 units gives 3 units and 0.3 seconds.
            if (stepVO.speed!=0f)
            {
                p1 = transform.position;
                arrivePos = p1 + transform.forward * stepVO.speed * stepVO.time;
                p1.y = arrivePos.y = 0.1f;
                if (Physics.Linecast(p1, arrivePos, out hitInfo, layerMap))
                {
                    p2 = hitInfo.point+transform.forward;
                    stepTime = Vector3.Distance(p1, p2) / Vector3.Distance(p1, arrivePos) * stepVO.time;
                    arrivePos = p2;
                }
                TweenPosition.Begin(gameObject, stepTime, arrivePos);
            }
            
            if (stepTime>0)
            {
                Invoke("OneStepOver", stepTime);
            }
            else 
            {
                OneStepOver();
            }
        }
        /// <summary>
        /// 震动屏幕
        /// </summary>
        private void Shake()
        {
            CameraShakeManager.Instance.Play(stepVO.shakecount, stepVO.shakemod, stepVO.amplitude, stepVO.shaketime,
                                            _skillVO == null?0:_skillVO.skill_id);
        }
        /// <summary>
        /// 一个步骤完成时执行
        /// </summary>
        private void OneStepOver()
        {
            if (_isstop)
            {
                return;
            }
            // The effect is stopped only when effectStop is 1 and the step had an effect.
            if (stepVO.effectStop == 1 && stepVO.effect != "0" && _effect != null)
            {
                _effect.Stop();
            }
            if(stepVO.isworld == 0 && _effObj != null)
            {
                EffectManager.Instance.PushEffect(_effObj);
                _effObj = null;
            }
            // Places the character at the move's end point through SetPosition before the next
            // step starts.
            if (stepVO.speed!=0f)
            {
                character.SetPosition(arrivePos);
            }
            Hitting();
        }
        public override void Passive(SkillVo skillVO)
        {
            if (skillVO == null)
            {
                return;
            }
            // Like the action player's Passive, but it also copes with a null effect object.
            _bHitVo = ActHitManager.Instance.GetHitVOById(skillVO.hitid);
            if (_bHitVo != null && _bHitVo.hitSteps != null)
            {
                // Indexes step 1 directly, so the sequence must define a step numbered 1.
                _bStepVo = _bHitVo.hitSteps[1];
                if (_bStepVo.effect != "0")
                {
                    fireTrans.localPosition = _bStepVo.effectPos;
                    _bEffObj = EffectManager.Instance.ShowEffect(fireTrans.position,
                                                               _bStepVo.effect, transform.forward, _bStepVo.isworld == 1);
                    _bEffect = _bEffObj != null ? _bEffObj.GetComponent<BasicEffect>() : null;
                    if (_bStepVo.effectlife != 0 && _bEffect != null)
                    {
                        _bEffect.Stop(_bStepVo.effectlife);
                    }
                }
            }
        }
    }
}
