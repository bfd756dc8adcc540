/*
 * Pools effect objects per effect name and reuses any that are inactive. CreateEffect takes a free
 * pooled object or instantiates one through ResourcesManager, makes sure it has a BasicEffect,
 * detaches it and plays it at the given place and direction. ShowEffect does the same and, for
 * world effects, also calls Stop with EFFECT_LIFE. Callers that keep an effect hand it back with
 * PushEffect, and Clean destroys every pooled object and empties the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Resources;
using BralaVio.FightCorpse.Scene.Effect;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 特效池：按名称复用已停止（隐藏）的特效对象
    /// </summary>
    public class EffectManager
    {
        /// <summary>一次性特效的默认时长（秒）</summary>
        public const float EFFECT_LIFE = 2f;

        private static readonly EffectManager _instance = new EffectManager();
        public static EffectManager Instance { get { return _instance; } }

        private Dictionary<string, List<GameObject>> _pool = new Dictionary<string, List<GameObject>>();

        /// <summary>在某处播放一次性特效</summary>
        public GameObject ShowEffect(Vector3 pos, string name)
        {
            return ShowEffect(pos, name, Vector3.zero, true);
        }

        /// <summary>在某处朝某方向播放一次性特效</summary>
        public GameObject ShowEffect(Vector3 pos, string name, Vector3 forward)
        {
            return ShowEffect(pos, name, forward, true);
        }

        /// <summary>
        /// 播放特效；isWorld 为 true 时播完自动回收，否则由调用方 PushEffect
        /// </summary>
        public GameObject ShowEffect(Vector3 pos, string name, Vector3 forward, bool isWorld)
        {
            GameObject go = CreateEffect(pos, name, forward);
            if (isWorld)
                go.GetComponent<BasicEffect>().Stop(EFFECT_LIFE);
            return go;
        }

        /// <summary>取出一个特效并播放，由调用方管理（挂接、PushEffect）</summary>
        public GameObject CreateEffect(Vector3 pos, string name, Vector3 forward)
        {
            List<GameObject> list;
            if (!_pool.TryGetValue(name, out list))
            {
                list = new List<GameObject>();
                _pool.Add(name, list);
            }
            // Removes entries that were destroyed elsewhere, so the Find below only sees live
            // objects.
            list.RemoveAll(delegate(GameObject o) { return o == null; });
            // Reuse depends only on activeSelf being false. When every pooled copy is active a new
            // one is made, so the pool grows to the largest number of copies active at once.
            GameObject go = list.Find(delegate(GameObject o) { return !o.activeSelf; });
            if (go == null)
            {
                go = ResourcesManager.Instance.InstantiateEffect(name, pos);
                if (go.GetComponent<BasicEffect>() == null)
                    go.AddComponent<BasicEffect>();
                list.Add(go);
            }
            // Detaching means a reused effect that a caller had attached elsewhere starts free at
            // the new position.
            go.transform.parent = null;
            go.GetComponent<BasicEffect>().Play(pos, forward);
            return go;
        }

        /// <summary>特效用完，停止并放回池中</summary>
        public void PushEffect(GameObject go)
        {
            if (go == null)
                return;
            BasicEffect effect = go.GetComponent<BasicEffect>();
            // Objects made by CreateEffect always have a BasicEffect. Deactivating an object
            // without one is enough for a pooled copy to count as free again.
            if (effect != null)
                effect.Stop();
            else
                go.SetActive(false);
        }

        /// <summary>换场景：销毁全部特效</summary>
        public void Clean()
        {
            foreach (List<GameObject> list in _pool.Values)
            {
                foreach (GameObject go in list)
                {
                    if (go != null)
                        Object.Destroy(go);
                }
            }
            _pool.Clear();
        }
    }
}
