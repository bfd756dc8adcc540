/*
 * Detail popup for one task: shows the title with progress, the description, and the rewards
 * parsed from taskVO.award. For a finished task the OK button claims the reward, and the window
 * listens for the server reply, then marks the task and closes. For any other state the button
 * just closes the window. taskVO must be set before OnStart runs, or none of this is filled in.
 */
using System;
using UnityEngine;
using BralaVio.FightCorpse.Command.DynamicCommand;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.TaskData;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Task;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Utils;
using LitJson;
using BralaVio.FightCorpse.Audio;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class TaskDetailWindow : BaseWindow
    {
        public UILabel labTitle;
        public UILabel labDesc;
        public GameObject[] award;

        /// <summary>
        /// Set by whoever opens the window, before OnStart.
        /// </summary>
        public TaskVO taskVO;
        public override void OnAwake()
        {
            // Default button label, replaced in OnStart when the task is finished.
            transform.FindChild("btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_171");
            base.OnAwake();
        }
        public override void OnStart()
        {
            base.OnStart();
            if (taskVO != null)
            {
                // Progress is appended in cyan markup, for example "(3/5)".
                labTitle.text = taskVO.title + " [33ffff](" + taskVO.num + "/" + taskVO.total_num + ")[-]";
                labDesc.text = taskVO.desc;
                if (taskVO.state == TaskState.TASK_FINISH)
                {
                    // Only finished tasks subscribe. OnClose always unsubscribes, which does
                    // nothing in C# when the handler was never added.
                    NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
                    transform.FindChild("btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("GET_TASK_AWRAD");
                    transform.FindChild("btnOK").gameObject.AddComponent<UIEventListener>().onClick = OnGetTaskAward;
                }
                else
                {
                    transform.FindChild("btnOK").gameObject.AddComponent<UIEventListener>().onClick = OnClose;
                }

                foreach (GameObject itemGo in award)
                {
                    itemGo.SetActive(false);
                }
                // Rewards are comma-separated entries with pipe-separated fields. Each entry takes
                // the next slot in award, so more entries than slots throws
                // IndexOutOfRangeException.
                string[] awardArray = taskVO.award.Split(',');
                string[] itemArray = null;
                string type;
                int pos = 0;
                Transform tran;
                foreach (string awardStr in awardArray)
                {
                    tran = award[pos].transform;
                    tran.gameObject.SetActive(true);
                    itemArray = awardStr.Split('|');
                    type = itemArray[0];
                    // Goods entries hold the id in field 1. The value label uses field 3 when
                    // there are four or more fields, otherwise field 2: "goods|1001|5" shows 5.
                    if (type == "goods")
                    {
                        int goods_id = int.Parse(itemArray[1]);
                        tran.FindChild("icon").gameObject.SetActive(false);
                        GameObject itemGoGoods = tran.FindChild("goods").gameObject;
                        itemGoGoods.SetActive(true);
                        itemGoGoods.name = goods_id.ToString();
                        itemGoGoods.GetComponent<UIEventListener>().onClick = OnShowGoodsInfo;
                        GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(goods_id);
                        GameObject itemGoGoodsIcon = itemGoGoods.transform.FindChild("icon").gameObject;
                        if (goodsBasic != null) itemGoGoodsIcon.GetComponent<UITexture>().mainTexture = goodsBasic.goodsIcon();
                        // Adds a UIButton so pressing the goods slot tweens its icon.
                        itemGoGoods.AddComponent<UIButton>().tweenTarget = itemGoGoodsIcon;

                        if (itemArray.Length > 3)
                        {
                            tran.FindChild("labValue").GetComponent<UILabel>().text = itemArray[3];
                        }
                        else
                        {
                            tran.FindChild("labValue").GetComponent<UILabel>().text = itemArray[2];
                        }
                    }
                    else
                    {
                        // For other reward types, the type string is the sprite name and field 1
                        // is the value shown.
                        tran.FindChild("goods").gameObject.SetActive(false);
                        tran.FindChild("icon").GetComponent<UISprite>().spriteName = type;
                        tran.FindChild("labValue").GetComponent<UILabel>().text = itemArray[1];
                    }
                    pos++;
                    
                }
            }
        }
        /// <summary>
        /// The button's name was set to the goods id above; int.Parse throws if it is not numeric.
        /// </summary>
        public void OnShowGoodsInfo(GameObject button)
        {
            int goodsId = int.Parse(button.name);
            EquipUtils.ShowGoodsTipsByGoodsId(goodsId);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                // 15608 marks the reward as claimed and 15609 marks the task as read; either way
                // the window closes.
                case CommandType.GET_TASK_AWRAD_15608:
                    taskVO.state = TaskState.TASK_AWARD;
                    Close();
                    break;
                case CommandType.READ_TASK_15609:
                    taskVO.state = TaskState.TASK_READ;
                    Close();
                    break;
                  

            }
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }

        private void OnReadTask(GameObject button)
        {
            Close();
        }

        /// <summary>
        /// The window stays open until the 15608 reply arrives in OnReceiveServerData.
        /// </summary>
        private void OnGetTaskAward(GameObject button)
        {
            TaskManager.Instance.GetTaskAward(taskVO.id);

        }
    }
}
