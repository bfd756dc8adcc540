/*
 * Keeps a table of level-gated functions keyed by id, loaded from a protobuf file by InitData,
 * which must run first. Every lookup refreshes the entry's isOpen from the role's current level.
 * CheckNewFunctionOpen adds newly opened ids to _openList; on calls after the first, it also
 * queues them in _newOpenList. ShowFunctionOpenEffect turns that queue into tips and then notifies
 * HomeScene.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Funciton;

namespace BralaVio.FightCorpse.Scene.OpenFunction
{
    /// <summary>
    /// 功能开放：按角色等级解锁（openfunction.txt，功能 id 为键）
    /// </summary>
    public class OpenFunctionManager
    {
        private static readonly OpenFunctionManager _instance = new OpenFunctionManager();
        public static OpenFunctionManager Instance { get { return _instance; } }

        /// <summary>
        /// InitData replaces this table wholesale. Until then it is empty, so every lookup returns
        /// null and CheckNewFunctionOpen does nothing.
        /// </summary>
        private Dictionary<int, FuncitonLockVO> _lockDic = new Dictionary<int, FuncitonLockVO>();
        private List<int> _newOpenList = new List<int>();
        private List<int> _openList = new List<int>();
        private bool _checked;

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("openfunction.txt"))
            {
                _lockDic = Serializer.Deserialize<Dictionary<int, FuncitonLockVO>>(fs);
            }
        }

        private bool Refresh(FuncitonLockVO vo)
        {
            // Because of >=, a function set to level 10 opens at exactly level 10. The result is
            // written into the cached entry, so isOpen reflects the level at the last refresh.
            vo.isOpen = RoleManager.Instance.roleBaseInfo.level >= vo.level;
            return vo.isOpen;
        }

        /// <summary>功能配置（isOpen 按当前等级刷新）</summary>
        public FuncitonLockVO GetFuncitonLockVO(int id)
        {
            FuncitonLockVO vo;
            if (_lockDic.TryGetValue(id, out vo))
                Refresh(vo);
            // An unknown id returns null.
            return vo;
        }

        /// <summary>功能是否已开放</summary>
        public bool CheckFunctionOpen(int id)
        {
            FuncitonLockVO vo = GetFuncitonLockVO(id);
            return vo != null && vo.isOpen;
        }

        /// <summary>
        /// 登录和升级后调用：记下这次新开放的功能（登录时的第一次只作基准）
        /// </summary>
        public void CheckNewFunctionOpen()
        {
            foreach (KeyValuePair<int, FuncitonLockVO> kv in _lockDic)
            {
                // Example: the first call at level 5 opens ids 1 and 2 and only records them. A
                // later call at level 10 that opens id 7 queues 7 alone. An id is never removed
                // from _openList, so each function is queued at most once.
                if (!Refresh(kv.Value) || _openList.Contains(kv.Key))
                    continue;
                _openList.Add(kv.Key);
                if (_checked)
                    _newOpenList.Add(kv.Key);
            }
            _checked = true;
        }

        /// <summary>
        /// 在主城逐条飘字提示新开放的功能（文字取语言表 FUNCTION_OPEN_功能id），提示了返回 true
        /// </summary>
        public bool ShowFunctionOpenEffect()
        {
            if (_newOpenList.Count == 0)
                return false;
            foreach (int id in _newOpenList)
            {
                SceneManager.Instance.AlertMessageTip(LanguageManager.Instance.GetValueByKey("FUNCTION_OPEN_" + id));
            }
            // The queue is cleared before HomeScene is told. The method returns true even when the
            // current scene is not HomeScene.
            _newOpenList.Clear();
            HomeScene homeScene = SceneManager.Instance.CurrentSence as HomeScene;
            if (homeScene != null)
                homeScene.OnFunctionOpenEffectEnd();
            return true;
        }
    }
}
