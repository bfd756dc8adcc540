/*
 * Repeating timers driven by MainManager's update event, which the first Add subscribes to. Each
 * running timer accumulates frame time and fires when it reaches its interval, carrying over the
 * remainder. Stop pauses a timer and keeps its elapsed time. Start resets the time to zero and
 * resumes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BralaVio.FightCorpse.Utils
{
    /// <summary>
    /// 定时回调
    /// </summary>
    public delegate void TimerEvent();

    /// <summary>
    /// 定时器：按间隔（秒）重复回调，可停可启，随主循环 Update 走
    /// </summary>
    public class TimerManager
    {
        private class TimerItem
        {
            public TimerEvent callback;
            public float interval;
            public float time;
            public bool running;
        }

        private static readonly TimerManager _instance = new TimerManager();
        public static TimerManager Instance { get { return _instance; } }

        private Dictionary<int, TimerItem> _timers = new Dictionary<int, TimerItem>();
        private int _autoId;
        private bool _registered;

        /// <summary>
        /// 添加定时器，返回 id；isStart 为 false 时需 Start 才开始
        /// </summary>
        public int Add(TimerEvent callback, float interval, bool isStart = true)
        {
            if (!_registered)
            {
                // The _registered guard subscribes only once, however many timers are added.
                MainManager.Instance.OnUpdateDelegateEvent += new DelegateEvent(OnUpdate);
                _registered = true;
            }
            TimerItem item = new TimerItem();
            item.callback = callback;
            item.interval = interval;
            item.running = isStart;
            // Pre-increment makes ids start at 1 and rise with each Add.
            _timers.Add(++_autoId, item);
            return _autoId;
        }

        /// <summary>开始（重新计时）</summary>
        public void Start(int id)
        {
            TimerItem item;
            if (_timers.TryGetValue(id, out item))
            {
                // Restarting resets the count, so the first callback comes a full interval later.
                item.time = 0;
                item.running = true;
            }
        }

        /// <summary>停止</summary>
        public void Stop(int id)
        {
            TimerItem item;
            if (_timers.TryGetValue(id, out item))
                item.running = false;
        }

        private void OnUpdate()
        {
            // Iterates over a copy, so a callback that adds a timer does not break the loop.
            // Timers added this way start counting the next update.
            foreach (TimerItem item in new List<TimerItem>(_timers.Values))
            {
                if (!item.running)
                    continue;
                item.time += Time.deltaTime;
                // Fires at most once per update: with interval 0.5 and a 1.2-second frame, one
                // callback runs, 0.7 remains, and it fires again next update.
                if (item.time >= item.interval)
                {
                    item.time -= item.interval;
                    item.callback();
                }
            }
        }
    }
}
