/*
 * Plays the spawn-in: OnStart sets the "birth" animator flag and tweens the character to ground
 * height over aniTime seconds. OnBirthEnd then clears the flag, fires unLockEvent and removes only
 * this component.
 */
using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.Skill;

namespace BralaVio.FightCorpse.Scene.Skill
{
    /// <summary>
    /// 出生动作：角色从地下升到地面，结束后解锁并移除自己
    /// </summary>
    public class BirthSkill : BaseSkill
    {
        /// <summary>出生动作时长（秒）</summary>
        public float aniTime = 1f;

        public void OnStart()
        {
            playing = true;
            Vector3 pos = transform.position;
            pos.y = TileUtil.CharacterBottom;
            SetAnimator("birth", "1");
            TweenPosition.Begin(gameObject, aniTime, pos);
            // Invoke finds the method by its string name, so renaming OnBirthEnd silently stops
            // the end step.
            Invoke("OnBirthEnd", aniTime);
        }

        private void OnBirthEnd()
        {
            playing = false;
            SetAnimator("birth", "0");
            if (unLockEvent != null)
            {
                unLockEvent();
            }
            Destroy(this);
        }
    }
}
