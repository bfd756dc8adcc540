/*
 * Shows the player's tasks with finished ones first and opens a detail window when one is clicked.
 * Opening a new task marks it read on the server and locally, then rebuilds the list. A 15608
 * reply also rebuilds the list and pops up any goods received. The listener added on start is
 * removed on close.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Task;
using BralaVio.FightCorpse.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 任务：玩家的任务，完成的在前；点任务看详情（新任务标为已读，本地存档不回数据），完成的领奖
    /// </summary>
    public class TaskWindow : BaseWindow
    {
        public UIScrollView listView;
        public UITable listContent;

        public override void OnStart()
        {
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            ShowTaskList();
            base.OnStart();
        }

        private void ShowTaskList()
        {
            Clear(listContent);
            List<TaskVO> list = new List<TaskVO>(TaskManager.Instance.playerTaskDic.Values);
            // Finished tasks sort before all others, and each group is ordered by task_id, e.g.
            // finished 5, finished 9, then unfinished 2.
            list.Sort((a, b) => a.state == TaskState.TASK_FINISH != (b.state == TaskState.TASK_FINISH) ? (a.state == TaskState.TASK_FINISH ? -1 : 1) : a.task_id.CompareTo(b.task_id));
            foreach (TaskVO vo in list)
            {
                GameObject go = InstantiateHUDObject("TaskItem");
                go.name = vo.id.ToString();
                go.transform.parent = listContent.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                // Lets dragging a row scroll the list.
                go.AddComponent<UIDragScrollView>().scrollView = listView;
                UIEventListener.Get(go).onClick = OnShowTaskDetail;
                go.GetComponent<TaskItem>().setData(vo);
            }
            listContent.repositionNow = true;
        }

        private void OnShowTaskDetail(GameObject item)
        {
            TaskVO vo = item.GetComponent<TaskItem>().taskVO;
            ShowWindow("TaskDetailWindow").GetComponent<TaskDetailWindow>().taskVO = vo;
            if (vo.state == TaskState.TASK_NEW)
            {
                CCMD15609 cmd = new CCMD15609();
                cmd.task_ids.Add(vo.id);
                SendDataToServer(15609, cmd);
                // The state is set locally without waiting for a reply, so the rebuild right after
                // already shows the task as read.
                vo.state = TaskState.TASK_READ;
                ShowTaskList();
            }
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd == 15608)
            {
                ShowTaskList();
                // The goods popup only appears when the reply carried items.
                if (data.gotGoodsDic.Count > 0)
                {
                    ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>().SetData(data.gotGoodsDic);
                }
            }
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            (BrateLix.Scene.SceneManager.Instance.CurrentSence as HomeScene).PlayPosition(false);
            base.OnClose(button);
        }
    }
}
