/*
 * Plays a fixed chain of animation clips as a simulated hp value rises. Four seconds after Start,
 * start adds 20 every second, and Play maps that value to one of the clips built by SetAnimation.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene.Characters.Roles;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.Scene.Damage
{
    public class BasicDamage : BrateLix.Scene.Characters.Character
    {
        protected const int TOTAL_HP = 100;
        protected List<string> amtList;
        protected int total = 0;
        protected int now = 0;
        protected int last = 0;
        protected int limit = 0;
        protected Animation _animation;
        private int nowHP = 0;
        public BasicDamage()
            : base()
        {
        }
        public override void Start()
        {
            base.Start();
            _animation = base.animation;
            _animation.wrapMode = WrapMode.Once;
            SetAnimation();
            Invoke("start", 4.0f);
        }
        public virtual void Play(int hp)
        {
            // With five clips, limit is 20, so hp 40 gives now 1 (clip2) and hp 60 gives now 2
            // (clip3); a clip plays only when the index rises and stays below total.
            now = hp / limit - 1;
            if (now > last && now < total)
            {
                last = now;
                _animation.Play(amtList[last]);
            }
        }
        private void start()
        {
            nowHP += 20;
            Play(nowHP);
            Invoke("start", 1.0f);
        }
        protected virtual void SetAnimation()
        {
            amtList = new List<string>();
            for (int i = 1; i < 6; ++i)
            {
                amtList.Add("clip" + i);
            }
            total = amtList.Count;
            // An override of SetAnimation must add 1 to 100 clips: with none, this line divides by
            // zero; with more than 100, limit becomes 0 and Play divides by zero.
            limit = TOTAL_HP / total;
        }
    }
}
