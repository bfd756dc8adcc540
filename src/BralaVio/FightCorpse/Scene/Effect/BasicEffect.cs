/*
 * Switches a reusable effect object on and off together with the particle systems of its direct
 * children. OnAwake collects those systems once. Play activates the object and starts them, and
 * Stop deactivates it, then stops and clears them. Stop(life) schedules the same stop after a
 * delay, and any later Play cancels it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BralaVio.FightCorpse.Scene.Effect
{   
    public class BasicEffect : MonoBehaviour
    {
        private List<ParticleSystem> list;

        public BasicEffect():base()
        {
        }
        private void Awake()
        {
            OnAwake();
        }
        /// <summary>
        /// Awake
        /// </summary>
        public virtual void OnAwake()
        {            
            // Only direct children are scanned, so particle systems on this object itself or
            // deeper in the hierarchy are not controlled.
            list = new List<ParticleSystem>();
            int length = transform.childCount;
            Transform trans = null;
            ParticleSystem par = null;
            for (int index = 0; index < length; index++)
            {
                trans = transform.GetChild(index);
                if (trans != null)
                {
                    par = trans.gameObject.particleSystem;
                    if (par != null)
                    {
                        list.Add(par);
                    }
                }
            }
        }
        /// <summary>
        /// 播放
        /// </summary>
        public void Play()
        {
            parPlay();
        }
        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="worldPos"></param>
        /// <param name="front"></param>
        public void Play(Vector3 worldPos, Vector3 front)
        {
            transform.position = worldPos;
            // A zero direction is skipped, since looking at its own position gives no direction to
            // turn to.
            if (front != Vector3.zero)
            {
                transform.LookAt(worldPos + front);
            }
            parPlay();
        }
        /// <summary>
        /// 停止
        /// </summary>
        public virtual void Stop()
        {
            // Deactivating first hides the effect at once; the null check covers a call made
            // before OnAwake has built the list.
            gameObject.SetActive(false);
            if (list == null) return;
            foreach (ParticleSystem ps in list)
            {
                if (ps != null)
                {
                    ps.Stop();
                    ps.Clear();
                }
            }
        }
        /// <summary>
        /// 在时长后停止
        /// </summary>
        /// <param name="life"></param>
        public void Stop(float life)
        {
            // The stop goes through OnBecameInvisible so that parPlay can cancel it by that name.
            Invoke("OnBecameInvisible", life);
        }
        protected virtual void parPlay()
        {
            // Cancels a pending timed stop, so a replay is not cut short by an earlier Stop(life).
            CancelInvoke("OnBecameInvisible");
            gameObject.SetActive(true);
            if(list==null)return;
            foreach (ParticleSystem ps in list)
            {
                if (ps != null)
                {
                    ps.Play();
                }
            }
        }
        /// <summary>
        /// 不可见
        /// </summary>
        void OnBecameInvisible()
        {
            // Unity also sends this message when this object's renderer is no longer seen by any
            // camera, so the effect stops then as well.
            Stop();
        }
    }
}
