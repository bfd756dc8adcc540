/*
 * Plays a character's configured action as a chain of numbered steps and drives, per step, the
 * animator, sound, effects, camera shake, forward movement, spawned projectiles and melee hit
 * checks. UseSkill, ChangeClip and JustAct load the ActVO by id and call DoAct, which picks the
 * step range. Actting advances the step, DoStep picks that step's ActStepVO, and play and realPlay
 * run it, optionally delayed through Invoke; OneStepOver then tidies the effects and calls Actting
 * again, until the step passes the end. Every stage returns early while _isstop is true, and Stop
 * cancels the pending named Invokes and stops the tracked effects. Fields such as stepVO, _effObj,
 * _effect, callObj and actItem hold only the current step's objects and are overwritten each step.
 * ActItemClass adds a projectile component, chosen by object name, to pooled objects that lack
 * one.
 */
using System.Collections.Generic;
using BrateLix.Scene.CameraControll;
using BrateLix.Scene.Skill;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.Fight;
using BralaVio.FightCorpse.Scene.View;
using BralaVio.FightCorpse.Scene.Action;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Audio.Vo;
using BrateLix.Scene.Map;

using UnityEngine;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene.Effect;
using BralaVio.FightCorpse.Scene.Story;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Scene.VO;
using BrateLix.Net.Command;

namespace BralaVio.FightCorpse.Scene.Skill
{
    public class BaseAct:BaseSkill
    {
        #region 私有属性
        /// <summary>
        /// 当前动作vo
        /// </summary>
        private ActVO actVO;
        /// <summary>
        /// 当前技能步骤vo
        /// </summary>
        private ActStepVO stepVO;
        /// <summary>
        /// 武器技能开关
        /// </summary>
        private bool isWeapon;
        /// <summary>
        /// 武器的配置坐标
        /// </summary>
        private Vector3 _weaponPos;
        /// <summary>
        /// 临时游戏object
        /// </summary>
        private GameObject callObj;
        /// <summary>
        /// 换装备临时transform
        /// </summary>
        private Transform changeTrans;
        /// <summary>
        /// 临时transform
        /// </summary>
        private Transform root;
        /// <summary>
        /// Destination of the current character or effect movement tween, also handed to
        /// TweenPosition.
        /// </summary>
        private Vector3 arrivePos;
        /// <summary>
        /// 临时动作组件
        /// </summary>
        private BaseActItem actItem;
        /// <summary>
        /// Character most recently resolved from a collider in Hit, reassigned for each collider.
        /// </summary>
        private Character target;
        /// <summary>
        /// 临时坐标变量
        /// </summary>
        private Vector3 p1;
        /// <summary>
        /// 临时坐标变量
        /// </summary>
        private Vector3 p2;
        /// <summary>
        /// Fight result for the current target, recomputed for each target hit.
        /// </summary>
        private HitedVo hitedVo;
        /// <summary>
        /// Reused output of the Linecast and CapsuleCast calls.
        /// </summary>
        private RaycastHit hitInfo;
        /// <summary>
        /// 临时transfrorm
        /// </summary>
        private Transform _fireTrans;
        /// <summary>
        /// 临时特效控制类
        /// </summary>
        private BasicEffect _fireCls;        
        /// <summary>
        /// 临时动作间隔目标
        /// </summary>
        private float stepTime;
        /// <summary>
        /// 攻击列表中是否有玩家过
        /// </summary>
        private bool isPlayer;
        /// <summary>
        /// 是否为主武器
        /// </summary>
        private bool _isChangeWeapon;
        /// <summary>
        /// 特效临时transform
        /// </summary>
        private Transform _effTrans;
        /// <summary>
        /// 被动临时动作vo
        /// </summary>
        private ActVO _bActVo;
        /// <summary>
        /// 被动临时步骤vo
        /// </summary>
        private ActStepVO _bStepVo;
        /// <summary>
        /// 被动临时特效
        /// </summary>
        private GameObject _bEffObj;
        /// <summary>
        /// 被动临时特效控制类
        /// </summary>
        private BasicEffect _bEffect;
        /// <summary>
        /// 特效列表
        /// </summary>
        private List<BasicEffect> effList=new List<BasicEffect>();
        #endregion

        
        public BaseAct()
        {
        }
        #region 重写方法
        /// <summary>
        /// 通过技能对象
        /// </summary>
        /// <param name="skillVO">技能对象</param>
        public override void UseSkill(SkillVo skillVO)
        {
            base.UseSkill(skillVO);
            // A null _skillVO after the base call means there is nothing to play, so playing is
            // cleared and no step chain starts.
            if (_skillVO == null)
            {
                playing = false;
                return;
            }
            // The effect list is reset per skill, so Stop and effectStop 2 only reach effects
            // spawned by this skill.
            effList.Clear();
            _islock = false;
            //攻击技能 时强制转向
            if (_skillVO.mobile == 0)
            {
                // A mobile value of 0 makes LockCharacter run before the action starts.
                LockCharacter();
            }

            actVO = ActHitManager.Instance.GetActVOById(_skillVO.actid);
            // _isstop must be cleared before DoAct, because every stage of the chain returns at
            // once while it is true.
            _isstop = false; 
            DoAct();
        }
        /// <summary>
        /// 切换动作通过动作ID
        /// </summary>
        /// <param name="actId">动作ID</param>
        public override void ChangeClip(int actId)
        {
            // A SkillID of 0 makes IsInSkill report false while this clip runs.
            SkillID = 0;
            base.ChangeClip(actId);
            // playing is left as it was, so if an action is already playing and the new one has
            // both loop markers, DoAct runs only its loop range.
            actVO = ActHitManager.Instance.GetActVOById(actId);
            DoAct();
        }
        public override void JustAct(int actid)
        {
            // Setting playing first means an action with nonzero loopStart and loopEnd always runs
            // only its loop range, unlike a fresh UseSkill.
            playing = true;
            SkillID = 0;
            base.ChangeClip(actid);
            actVO = ActHitManager.Instance.GetActVOById(actid);
            DoAct();
        }
        /// <summary>
        /// 模拟武器为技能时
        /// </summary>
        /// <param name="skillid">技能ID</param>
        /// <param name="weaponPos">武器生成的坐标</param>
        public override void UseAction(int skillid, Vector3 weaponPos, Vector3 firePos)
        {
            // isWeapon switches realPlay, DifferentAct and SetActMsg to their weapon branches, and
            // _weaponPos is the fire-point offset for the type 4 and 9 volleys.
            isWeapon = true;
            _weaponPos = weaponPos;
            base.UseAction(skillid, weaponPos, firePos);
        }
        /// <summary>
        /// 切换武器
        /// </summary>
        public override bool ChangeWeapon(bool isChange)
        {
            // Only records the flag, which makes realPlay build a new muzzle effect under gunTrans
            // instead of reusing a child found by name; the return value is false in every case.
            _isChangeWeapon = isChange;
            return false;
        }
        /// <summary>
        /// 检查控制对象是否在技能中
        /// </summary>
        public override bool IsInSkill
        {
            get 
            {
                // True only when SkillID is nonzero and isWeapon is false; for example, SkillID 5
                // with isWeapon true gives false.
                if ((SkillID != 0 && isWeapon) || SkillID==0)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// 角色死亡时停掉所有操作
        /// </summary>
        public override void OnDie()
        {
            Stop();
            //清掉动作道具
            if (actItem!=null)
            {
                // Stop does not reach the spawned action item, so the item is stopped here
                // separately.
                actItem.Stop();
            }
        }
        #endregion

        /// <summary>
        /// 停止动作
        /// </summary>
        public override void Stop()
        {
            _islock = false;
            SkillID = 0;
            base.Stop();
            SetAnimator("attack", "0");
            // Drops any pending hit, shake, delayed step or step end, so nothing continues after
            // the stop.
            CancelInvoke();
            isWeapon = false;
            // Entries can be null when a spawned effect object carried no BasicEffect.
            foreach (var item in effList)
            {
                if (item!=null)
                {
                    item.Stop();
                }
            }
            if (_fireCls!=null)
            {
                _fireCls.Stop();
            }
            //停掉本地特效
            if (stepVO!=null && stepVO.isworld==0 && _effObj!=null)
            {
                // Only local effects (isworld 0) go back to the pool; world effects are left to
                // the timed stops set in realPlay.
                EffectManager.Instance.PushEffect(_effObj);
            }
            //交换道具还原
            if (changeTrans!=null)
            {
                // Undoes a type 2 equipment swap by hiding the swapped item and showing the gun
                // again.
                changeTrans.gameObject.SetActive(false);
                gun.gameObject.SetActive(true);
            }
            //角色切换动作方式还原
            if (stepVO!=null && stepVO.type == 8)
            {
                // Mirrors OneStepOver, which also calls ResetClip when a type 8 step ends
                // normally.
                character.ResetClip();
            }
        }
        /// <summary>
        /// 中断调用
        /// </summary>
        private void CancelInvoke()
        {
            // This parameterless private method hides MonoBehaviour.CancelInvoke() inside this
            // class, so calls here cancel only these four method names.
            base.CancelInvoke("Hit");
            base.CancelInvoke("Shake");
            base.CancelInvoke("realPlay");
            base.CancelInvoke("OneStepOver");
        }
        private void DoAct()
        {
            if (_isstop)
            {
                return;
            }
            // Step starts at 0 because Actting increments before use. When playing is already true
            // and both loop markers are set, only steps loopStart..loopEnd run; otherwise the
            // range is 1..len. Example: loopStart 3, loopEnd 5, playing true gives step 1, clamped
            // to 3, then steps 3, 4 and 5, and the action ends at 6.
            step = 0;
            if (playing && actVO.loopStart!=0 && actVO.loopEnd!=0)
            {
                start =actVO.loopStart;
                end = actVO.loopEnd;
                Actting();
                return;
            }
            playing = true;
            start = 1;
            end = actVO.len;
            Actting();
        }
        private void Actting()
        {
            if (_isstop)
            {
                return;
            }
            step++;
            // Past the last step the action is over: skill and weapon state are cleared, pending
            // calls are cancelled, the unlock callback fires if one is set, and the character
            // leaves its skilling state.
            if (step > end)
            {
                SkillID = 0;
                playing = false;
                isWeapon = false;
                CancelInvoke();
                if (unLockEvent!=null)
                {
                    _islock = false;
                    unLockEvent();
                }
                character.isSkilling=false;
                return;
            }
            // On the first call of a loop range, the step jumps straight to start.
            if (step < start)
            {
                step = start;
            }
            DoStep();
        }
        /// <summary>
        /// 执行动作中的步骤
        /// </summary>
        private void DoStep()
        {
            if (_isstop)
            {
                return;
            }
            // Step numbers missing from actSteps are skipped by recursing into Actting at once, so
            // gaps take no time.
            if (actVO.actSteps.ContainsKey(step))
            {
                stepVO = actVO.actSteps[step];
                play();
            }
            else 
            {
                Actting();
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
            if (stepVO.wait > 0)
            {
                // A positive wait delays the step by that many seconds through Unity's Invoke.
                Invoke("realPlay", stepVO.wait);
            }
            else 
            {
                realPlay();
            }
        }
        /// <summary>
        /// 真真的动作执行方法
        /// </summary>
        private void realPlay()
        {
            if (_isstop)
            {
                return;
            }
            SetAnimator(stepVO.actKey, stepVO.actValue);
            // With ishit 1, the hit check runs after hitwait seconds, or immediately when hitwait
            // is 0.
            if (stepVO.ishit == 1)
            {
                if (stepVO.hitwait != 0)
                {
                    Invoke("Hit", stepVO.hitwait);
                }
                else 
                {
                    Hit();
                }
            }
            // Sound, effect and shake run for every type other than 1, 4, 9 and 10; in weapon mode
            // they also run for 1, 4 and 9, but type 10 never gets them. For example, type 4
            // without the weapon is skipped, and type 4 with it plays.
            if (!(stepVO.type == 1 || stepVO.type == 4 || stepVO.type == 9||stepVO.type==10) ||
                    (isWeapon && stepVO.type != 10))
            {
                if (stepVO.soundId != 0)
                {
                    AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(stepVO.soundId), gameObject);
                }
                // Type 7 builds its effect in DifferentAct, so it is excluded here.
                if (stepVO.effect != "0" && stepVO.type != 7)
                {
                    // Weapon firing types use a muzzle effect kept as a child of gunTrans, found
                    // by the effect name and created only when it is missing or _isChangeWeapon is
                    // set.
                    if (isWeapon && (stepVO.type == 1||stepVO.type==4||stepVO.type==9))
                    {
                        _fireTrans = gunTrans.FindChild(stepVO.effect);
                        if (_fireTrans == null || _isChangeWeapon)
                        {
                            _effObj = EffectManager.Instance.CreateEffect(fireTrans.position,
                                                                   stepVO.effect, transform.forward);
                            _fireTrans = _effObj.transform;
                            _fireTrans.parent = gunTrans;
                            _fireTrans.localScale = Vector3.one;
                            _fireTrans.localRotation = Quaternion.Euler(transform.forward);                      
                            _fireTrans.localPosition = Vector3.zero;
                            _fireCls = _effObj.GetComponent<BasicEffect>();
                        }
                        if (_fireCls != null)
                        {
                            _fireCls.Play();
                        }   
                    }
                    else 
                    {                      
                        // Moving the fire transform to the step's offset turns its world position
                        // into the effect's spawn point.
                        fireTrans.localPosition = stepVO.effectPos;
                        _effObj = EffectManager.Instance.ShowEffect(fireTrans.position,
                                                       stepVO.effect, transform.forward, stepVO.isworld==1);
                         _effect = _effObj.GetComponent<BasicEffect>();
                        // effectlife schedules a timed stop unless effectStop is 1, in which case
                        // OneStepOver stops the effect when the step ends.
                        if (stepVO.effectStop != 1 && stepVO.effectlife != 0)
                        {
                            _effect.Stop(stepVO.effectlife);
                        }
                        // Tracked so that Stop and effectStop 2 can stop the effect later.
                        effList.Add(_effect);
                    }
                }
                // shakemod 0 means no shake; a nonzero shakedelay defers it through Invoke.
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
            }
            stepTime = stepVO.time;
            // A nonzero speed moves the character forward speed*time units along a line at height
            // 0.1, tested against layerMap. On a hit, the move ends one unit before the hit point
            // and the time shrinks by the fraction of distance reached. Example: speed 10 and time
            // 0.5 plan 5 units; a hit at 2 units gives stepTime 0.2.
            if (stepVO.speed!=0f)
            {               
                p1=transform.position;
                arrivePos=p1 + transform.forward*stepVO.speed*stepVO.time;
                p1.y=arrivePos.y=0.1f;
                if (Physics.Linecast(p1, arrivePos, out hitInfo,layerMap))
                {
                    p2 = hitInfo.point;
                    stepTime=Vector3.Distance(p1,p2)/Vector3.Distance(p1,arrivePos)*stepVO.time;
                    arrivePos = p2 - transform.forward;
                }
                TweenPosition.Begin(gameObject, stepTime, arrivePos);
            }
            // The latest effect travels over stepTime, which a blocked character move may already
            // have shortened, and it stops exactly at any obstacle point.
            if (stepVO.effectSpeed != 0 && _effObj!=null)
            {
                p1 = _effObj.transform.position;
                arrivePos = p1 + transform.forward * stepVO.effectSpeed * stepVO.time;
                p1.y = arrivePos.y = 0.1f;
                if (Physics.Linecast(p1, arrivePos, out hitInfo, layerMap))
                {
                    arrivePos = hitInfo.point;
                }
                TweenPosition.Begin(_effObj, stepTime, arrivePos);
            }
            // Type-specific work runs after the movement tweens have started.
            DifferentAct();
            if (stepTime>0)
            {
                // Any earlier pending step end is cancelled, so only one OneStepOver is scheduled
                // at a time.
                CancelInvoke("OneStepOver");
                Invoke("OneStepOver", stepTime);
            }
            else
            {
                // A zero or negative time ends the step at once and recurses straight into the
                // next one.
                OneStepOver();
            }
            
        }
        /// <summary>
        /// 震动屏幕
        /// </summary>
        private void Shake()
        {
            // Uses the current step's shake settings and passes skill id 0 when no skill is set.
            CameraShakeManager.Instance.Play(stepVO.shakecount, stepVO.shakemod, stepVO.amplitude, stepVO.shaketime,
                                            _skillVO == null ? 0 : _skillVO.skill_id);
        }
        /// <summary>
        /// 可了解类型动作执行
        /// </summary>
        private void DifferentAct()
        {
            // Types 0 and 8 do nothing here.
            switch (stepVO.type)
            {
                case 0:
                    break;
                case 1:
                case 10:
                    // The pooled item is attached under the named child at itemPos when root is
                    // not "0"; otherwise it is placed at the fire point.
                    callObj = ItemPool.Instance.Search(stepVO.itemName);
                    if (stepVO.root!="0")
                    {
                        
                        root = transform.FindChild(stepVO.root);
                        callObj.transform.parent=root;
                        callObj.transform.localPosition=stepVO.itemPos;
                        callObj.transform.localScale = Vector3.one;
                        callObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    }
                    else
                    {
                        // In weapon mode the fire point is reset to the transform origin, and
                        // character.CurBullet is called.
                        if (isWeapon)
                        {
                            fireTrans.localPosition = Vector3.zero;
                            character.CurBullet();
                        }
                        else 
                        {
                            fireTrans.localPosition = stepVO.itemPos;
                        } 
                        TargetPos(callObj.transform, fireTrans.position);
                    }                           
                    // actItem can be null here, and SetActMsg then adds one through ActItemClass.
                    actItem = callObj.GetComponent<BaseActItem>();
                    SetActMsg();
                    break;
                case 2:
                    // Shows the named item under root if it already exists; otherwise the item is
                    // pulled from the pool and attached. The gun stays hidden until a type 3 step
                    // or Stop shows it again.
                    root=transform.FindChild(stepVO.root);
                    changeTrans=root.FindChild(stepVO.itemName);
                    if (changeTrans!=null)
                    {
                        changeTrans.gameObject.SetActive(true);
                    }
                    else 
                    {
                        changeTrans = ItemPool.Instance.Search(stepVO.itemName).transform;
                        changeTrans.parent=root;
                        changeTrans.localPosition=Vector3.zero;
                        changeTrans.localScale=Vector3.one;
                        changeTrans.localRotation = Quaternion.Euler(0,0,0);
                    }                    
                    gun.gameObject.SetActive(false);
                    break;
                case 3:
                    if (changeTrans!=null)
                    {
                        changeTrans.gameObject.SetActive(false);
                    }                    
                    gun.gameObject.SetActive(true);
                    break;
                case 4:
                    character.CurBullet();
                    // Fires seven items from _weaponPos, yawed in 10 degree steps: i=0 gives -30,
                    // i=3 gives 0 and i=6 gives +30.
                    for (int i = 0; i < 7; i++)
                    {
                        fireTrans.localPosition = _weaponPos;
                        callObj = ItemPool.Instance.Search(stepVO.itemName);
                        TargetPos(callObj.transform, fireTrans.position);
                        callObj.transform.Rotate(0, (i-3)*10, 0);
                        actItem = callObj.GetComponent<BaseActItem>();
                        SetActMsg();
                    }
                    break;
                case 5:
                    character.OnDie();
                    break;
                case 6:
                    //角色宠物召唤
                    LevelVo vo = _skillVO.levelVo();
                    if (vo != null)
                    {
                        SCMD20022 cmd = new SCMD20022();
                        cmd.a_id = vo.monsterId;
                        Vector2 pos = TileUtil.changePixsToTile(transform.position + transform.forward);
                        cmd.a_x =(int) pos.x;
                        cmd.a_y = (int)pos.y;
                        cmd.level = _skillVO.level;
                        SceneManager.Instance.OnPlayerConjure(cmd);
                    }    
                    break;
                case 7:
                    // Attaches a local effect under a named child, reusing an existing child of
                    // the same name, and tracks it the same way realPlay tracks its effects.
                    root = transform.FindChild(stepVO.root);
                    _effTrans = root.FindChild(stepVO.effect);
                    if (_effTrans == null)
                    {
                        _effObj = EffectManager.Instance.CreateEffect(stepVO.effectPos,
                                                                  stepVO.effect, transform.forward);
                        _effTrans = _effObj.transform;
                        _effTrans.parent=root;
                        _effTrans.localScale = Vector3.one;
                        _effTrans.localRotation = Quaternion.Euler(0, 0, 0);
                        _effTrans.localPosition=stepVO.effectPos;
                    }
                    else 
                    {
                        _effObj = _effTrans.gameObject;
                    }
                    _effect = _effObj.GetComponent<BasicEffect>();
                    if (stepVO.effectStop != 1 && stepVO.effectlife != 0)
                    {
                        _effect.Stop(stepVO.effectlife);
                    }
                    effList.Add(_effect);
                    break;
                case 8:
                    break;
                case 9:
                    character.CurBullet();
                    // Gathers living monsters within the weapon's range for the volley below.
                    FindTarget(goodBasic.range);
                    int j = 0;
                    // Six items are aimed round-robin at the monsters found. With 4 targets, shots
                    // 0 to 3 take targets 0 to 3, and shots 4 and 5 wrap to 0 and 1. With no
                    // targets, each item keeps the placement from TargetPos.
                    for (int i = 0; i < 6; i++)
                    {
                        fireTrans.localPosition = _weaponPos;
                        callObj = ItemPool.Instance.Search(stepVO.itemName);
                        TargetPos(callObj.transform, fireTrans.position);
                        if (listChars.Count>0)
                        {
                            j = i;
                            if (i>=listChars.Count)
                            {
                                j = i % listChars.Count;
                            }                            
                            mstPos = listChars[j].transform.position;
                            // Using the item's own height keeps the aim level.
                            mstPos.y = callObj.transform.position.y;
                            callObj.transform.LookAt(mstPos);
                        }
                        
                        actItem = callObj.GetComponent<BaseActItem>();
                        SetActMsg();
                    }
                    break;
            }
        }

        /// <summary>
        /// Reused aiming point for the type 9 volley.
        /// </summary>
        private Vector3 mstPos;
        /// <summary>
        /// 子弹属性赋值
        /// </summary>
        private void SetActMsg()
        {
            // Pooled objects without a BaseActItem get one added, chosen by object name.
            if (actItem == null)
            {
                actItem = ActItemClass.Init(callObj);
            }            
            actItem.attacker = character.DataVo;
            // Range comes from the skill normally and from goodBasic.range in weapon mode.
            actItem.range = !isWeapon ? _skillVO.range:goodBasic.range;
            actItem.time = stepVO.time;
            actItem.layerMask = layerMask;
            actItem.enmenyTag = enmenyTag;
            actItem.ownerTag = ownerTag;
            actItem.soundId= stepVO.soundId;
            actItem.effectName = stepVO.effect;
            actItem.islook = stepVO.islook;
            actItem.shaketime = stepVO.shaketime;
            actItem.shakemod = stepVO.shakemod;
            actItem.amplitude = stepVO.amplitude;
            actItem.shakecount = stepVO.shakecount;
            // actItem.skillVO is assigned only when this action runs under a skill.
            if (_skillVO!=null)
            {
                actItem.skillVO = _skillVO;
            }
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
            // effectStop 2 stops every tracked effect. Value 1 stops the current effect and
            // returns a local one to the pool. For any other value, a local effect with no
            // lifetime is returned now.
            if (stepVO.effectStop == 2)
            {
                foreach (var item in effList)
                {
                    if (item != null)
                    {
                        item.Stop();
                    }
                }
            }
            else if (stepVO.effectStop == 1)
            {
                if (_effect != null && stepVO.effect != "0")
                {
                    _effect.Stop();
                }
                if (stepVO.isworld == 0 && _effObj != null)
                {
                    EffectManager.Instance.PushEffect(_effObj);
                }
            }
            else if (_effObj != null && stepVO.isworld==0 && stepVO.effectlife==0 && stepVO.effect!="0")
            {
                EffectManager.Instance.PushEffect(_effObj);
            }
            //改变派系动作名
            if (stepVO.type == 8)
            {
                character.ResetClip();
            }
            // Continues the chain with the next step.
            Actting();
        }
        /// <summary>
        /// 近身攻击技能
        /// </summary>
        private void Hit()
        {
            // A target of 0 with a nonzero type applies the skill to the caster as a buff, and no
            // target search is made.
            if (_skillVO.target == 0 && _skillVO.type != 0)
            {                
               character.AddBuffer(_skillVO);               
            }
            else if (_skillVO.mod == 0)
            {
                // mod 0 hits every character found. isPlayer limits each call to at most one
                // PLAYER-type character.
                isPlayer = false;
                // area 1 sweeps a capsule of the skill radius forward by attarea; any other value
                // tests a sphere of radius attarea around the caster.
                if (_skillVO.area == 1)
                {
                    p1 = transform.position;
                    p2 = p1 + transform.forward * _skillVO.attarea;
                    RaycastHit[] hitList = 
                        Physics.CapsuleCastAll(p1, p2, _skillVO.radius, transform.forward, _skillVO.attarea,layerMask);
                    foreach (RaycastHit item in hitList)
                    {
                        target = GetTargetCharacter(item.collider.gameObject);
                        if (target != null)
                        {
                            if (target.CharacterType == CharacterType.PLAYER)
                            {
                                if (isPlayer)
                                {
                                    continue;
                                }
                                else 
                                {
                                    isPlayer = true;
                                }
                            }
                            if (stepVO.islook == 1)
                            {
                                target.LookTo(p1);
                            }
                            // The result is computed from attacker data, target data and the
                            // skill, then delivered through OnBeHiter.
                            hitedVo = FightCalculate.GetFlightResult(character.DataVo, target.DataVo, _skillVO);
                            target.OnBeHiter(_skillVO, hitedVo);
                        }
                    }
                }
                else 
                {
                    Collider[] hitColliders=Physics.OverlapSphere(transform.position,_skillVO.attarea,layerMask);
                    foreach (Collider collider in hitColliders)
                    {
                        target = GetTargetCharacter(collider.gameObject);
                        if (target != null)
                        {
                            if (target.CharacterType == CharacterType.PLAYER)
                            {
                                if (isPlayer)
                                {
                                    continue;
                                }
                                else
                                {
                                    isPlayer = true;
                                }
                            }
                            if (stepVO.islook == 1)
                            {
                                target.LookTo(transform.position);
                            }
                            hitedVo = FightCalculate.GetFlightResult(character.DataVo, target.DataVo, _skillVO);
                            target.OnBeHiter(_skillVO, hitedVo);
                        }
                    }
                }
            }
            else 
            {
                // Any other mod hits only the first collider that the capsule sweep meets.
                p1 = transform.position;
                p2 = p1 + transform.forward * _skillVO.attarea;
                
                if (Physics.CapsuleCast(p1, p2, _skillVO.radius, transform.forward, out hitInfo, _skillVO.attarea,layerMask))
                {
                    target = GetTargetCharacter(hitInfo.collider.gameObject);
                    if (target != null)
                    {
                        if (stepVO.islook == 1)
                        {
                            target.LookTo(p1);
                        }
                        hitedVo = FightCalculate.GetFlightResult(character.DataVo, target.DataVo, _skillVO);
                        target.OnBeHiter(_skillVO, hitedVo);
                    }
                }
            }
        }
        
        
        public override void Passive(SkillVo skillVO)
        {
            // Plays only the effect of the first step of the passive skill's action, with an
            // optional timed stop; it starts no animation, hit or step chain.
            if (skillVO==null)
            {
                return;
            }
            _bActVo = ActHitManager.Instance.GetActVOById(skillVO.actid);
            if (_bActVo != null && _bActVo.actSteps!=null)
            {
                // Indexes step 1 directly, so the action must define a step numbered 1.
                _bStepVo = _bActVo.actSteps[1];
                if (_bStepVo.effect != "0")
                {
                    fireTrans.localPosition = _bStepVo.effectPos;
                    _bEffObj = EffectManager.Instance.ShowEffect(fireTrans.position,
                                                   _bStepVo.effect, transform.forward, _bStepVo.isworld == 1);
                    _bEffect = _bEffObj.GetComponent<BasicEffect>();
                    if (_bStepVo.effectlife != 0)
                    {
                        _bEffect.Stop(_bStepVo.effectlife);
                    }
                }
            }
        }
        private List<Character> listChars;
        /// <summary>
        /// 获取攻击目标
        /// </summary>
        /// <param name="range">攻击范围</param>
        private void FindTarget(float range)
        {
            // Collects every living monster from BaseAIController.monsterList within range of the
            // caster into a list reused between calls; the order follows monsterList, not
            // distance.
            if (listChars==null)
            {
                listChars=new List<Character>();
            }
            listChars.Clear();
            float distance=float.PositiveInfinity;
            foreach (var item in BaseAIController.monsterList)
            {
                if (item==null || item.transform==null || item.IsDeath)
                {
                    continue;
                }
                distance = Vector3.Distance(item.transform.position, transform.position);
                if (range < distance)
                {
                    continue;
                }
                listChars.Add(item);
            }
        }
        
    }

    public class ActItemClass
    {
        /// <summary>
        /// Adds a projectile component chosen by the object's name; any name not listed gets
        /// SimpleBullet.
        /// </summary>
        public static BaseActItem Init(GameObject obj)
        {
            BaseActItem curActItem=null;
            switch (obj.name)
            {
                case "bullet_huojianqiang"://火箭枪
                    curActItem = obj.AddComponent<HJT>();
                    break;
                case "bullet_leibaoqiang":
                case "bullet_shouleikong":
                    curActItem = obj.AddComponent<Explosion>();
                    break;
                case "bullet_sandanqiang":
                    curActItem = obj.AddComponent<SDQBullet>();
                    break;
                case "bullet_tantiao":
                    curActItem = obj.AddComponent<JumpBullet>();
                    break;
                case "bullet_jujiqiang":
                case "bullet_chilunqiang":
                    curActItem=obj.AddComponent<JJQBullet>();
                    break;
                default:
                    curActItem = obj.AddComponent<SimpleBullet> ();
                    break;
            }
            return curActItem;
        }
    }
}
