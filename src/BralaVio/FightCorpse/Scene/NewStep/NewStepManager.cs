/*
 * Holds the ordered guide steps loaded from newstep.txt and the steps already done, and opens the
 * guide window for the first undone step asked for. Done steps come from the server through
 * UpdateNewStep, or from the client through SendNewStep, which also reports them with command
 * 30001. Only one guide window is tracked at a time, through newStepWindow. InitData must run
 * first, since no guide can show while the step list is empty.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Player.Vo;
using BralaVio.FightCorpse.VO.Funciton;

namespace BralaVio.FightCorpse.Scene.NewStep
{
    /// <summary>
    /// 新手引导：步骤配置（newstep.txt，按顺序排列的步骤表）与已完成的步骤
    /// </summary>
    public class NewStepManager : BaseManager
    {
        private static readonly NewStepManager _instance = new NewStepManager();
        public static NewStepManager Instance { get { return _instance; } }

        private List<NewStepVO> _stepList = new List<NewStepVO>();
        /// <summary>
        /// A plain list, kept free of duplicates by the Contains check before each Add.
        /// </summary>
        private List<string> _doneSteps = new List<string>();

        /// <summary>当前显示的步骤</summary>
        public string CurStep = string.Empty;
        /// <summary>打开中的引导窗口</summary>
        public NewStepWindow newStepWindow;

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("newstep.txt"))
            {
                // Replaces the whole step list in the file's order, which GetNextStepVO relies on.
                _stepList = Serializer.Deserialize<List<NewStepVO>>(fs);
            }
        }

        private NewStepVO GetStepVO(string key)
        {
            // Linear search; with duplicate keys the first entry wins.
            foreach (NewStepVO vo in _stepList)
            {
                if (vo.key == key)
                    return vo;
            }
            return null;
        }

        /// <summary>服务器下发的已完成步骤</summary>
        public void UpdateNewStep(List<string> list)
        {
            foreach (string step in list)
            {
                if (!_doneSteps.Contains(step))
                    _doneSteps.Add(step);
            }
        }

        /// <summary>步骤表中排在 key 之后的一步，没有返回 null</summary>
        public NewStepVO GetNextStepVO(string key)
        {
            // Stops one before the end so i + 1 stays in range; the last step, or an unknown key,
            // returns null.
            for (int i = 0; i < _stepList.Count - 1; i++)
            {
                if (_stepList[i].key == key)
                    return _stepList[i + 1];
            }
            return null;
        }

        /// <summary>依次检查这些步骤，第一个未完成的弹出引导，弹出了返回 true</summary>
        public bool CheckNewStep(string[] steps)
        {
            foreach (string step in steps)
            {
                // Passes isSave false, so these steps stay undone until reported; the first one
                // shown ends the loop.
                if (CheckNewStep(step, false))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 步骤未完成时弹出引导窗口；isSave 为 true 时弹出即记为完成（只出现一次的提示）
        /// </summary>
        public bool CheckNewStep(string step, bool isSave)
        {
            NewStepVO vo = GetStepVO(step);
            // Nothing shows for a key missing from the config, for a step already done, or while
            // another guide window is still referenced.
            if (vo == null || _doneSteps.Contains(step) || newStepWindow != null)
                return false;
            CurStep = vo.key;
            newStepWindow = SceneManager.Instance.CurrentSence.ShowWindow("NewStepWindow").GetComponent<NewStepWindow>();
            newStepWindow.CurNewStepVO = vo;
            if (isSave)
                SendNewStep(step);
            return true;
        }

        /// <summary>记录步骤已完成（本地记下并存档）</summary>
        public void SendNewStep(string step)
        {
            // The step is marked done locally first, so later checks skip it without waiting for
            // the server.
            if (!_doneSteps.Contains(step))
                _doneSteps.Add(step);
            CCMD30001 data = new CCMD30001();
            data.step = step;
            SendDataToServer(30001, data);
        }
    }
}
