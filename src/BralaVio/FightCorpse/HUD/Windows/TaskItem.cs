/*
 * One row in a task list. setData fills the title with progress, the description and the reward
 * slots from a TaskVO, then sets the row's icon and action button by task state. Only finished
 * tasks get a working button, which asks TaskManager for the reward; the row does not listen for
 * the reply itself.
 */
using System;
using UnityEngine;
using BralaVio.FightCorpse.Command.DynamicCommand;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.TaskData;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Task;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Utils;
using LitJson;
using BralaVio.FightCorpse.Audio;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class TaskItem : MonoBehaviour
    {
        public UILabel labName;
        public UILabel labDec;
        public UISprite bg;
        public UISprite icon;
        public GameObject[] award;
        public Transform btnViewInfo;
        [HideInInspector]
        public TaskVO taskVO;
        public void setData(TaskVO vO)
        {
            // The button label is set before the null check, so a null task leaves the label set
            // and the rest of the row unchanged.
            btnViewInfo.transform.FindChild("labText").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_220");
            taskVO = vO;
            if (taskVO == null)
            {
                return;
            }
            labName.text = taskVO.title + " [33ffff](" + taskVO.num + "/" + taskVO.total_num + ")[-]";
            labDec.text = taskVO.desc;
            foreach (GameObject itemGo in award)
            {
                itemGo.SetActive(false);
            }
            // Same reward format as the detail window: comma-separated entries with pipe-separated
            // fields, one award slot per entry in order; more entries than slots throws.
            string[] awardArray = taskVO.award.Split(',');
            string[] itemArray = null;
            string type;
            int pos = 0;
            Transform tran;
            foreach (string award in awardArray)
            {
                tran = this.award[pos].transform;
                tran.gameObject.SetActive(true);
                itemArray = award.Split('|');
                type = itemArray[0];
                if (type == "goods")
                {
                    int goods_id = int.Parse(itemArray[1]);
                    tran.FindChild("icon").gameObject.SetActive(false);
                    GameObject itemGoGoods = tran.FindChild("goods").gameObject;
                    itemGoGoods.SetActive(true);
                    itemGoGoods.name = goods_id.ToString();
                    itemGoGoods.GetComponent<UIEventListener>().onClick = OnShowGoodsInfo;
                    GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(goods_id);
                    // Icon, press tween and value label are set only when the goods record exists;
                    // otherwise the slot keeps what it showed before.
                    if (goodsBasic != null)
                    {
                        GameObject itemGoGoodsIcon = itemGoGoods.transform.FindChild("icon").gameObject;
                        itemGoGoodsIcon.GetComponent<UITexture>().mainTexture = goodsBasic.goodsIcon();
                        itemGoGoods.AddComponent<UIButton>().tweenTarget = itemGoGoodsIcon;

                        // Field 3 is preferred when present, otherwise field 2 is the displayed
                        // value.
                        if (itemArray.Length > 3)
                        {
                            tran.FindChild("labValue").GetComponent<UILabel>().text = itemArray[3];
                        }
                        else
                        {
                            tran.FindChild("labValue").GetComponent<UILabel>().text = itemArray[2];
                        }
                    }
                }
                else
                {
                    tran.FindChild("goods").gameObject.SetActive(false);
                    tran.FindChild("icon").GetComponent<UISprite>().spriteName = type;
                    tran.FindChild("labValue").GetComponent<UILabel>().text = itemArray[1];
                }
                pos++;
              
            }
            // New tasks change only the state icon.
            if (taskVO.state == TaskState.TASK_NEW)
            {//未领取任务
                icon.spriteName = "redeg01";
            }
            else if (taskVO.state == TaskState.TASK_FINISH)
            {//完成任务可领取奖励的状态                   
                // A finished task turns the view button into a claim button with its own
                // background, label and label position.
                icon.spriteName = "challengebt03";
                btnViewInfo.FindChild("Background").GetComponent<UISprite>().spriteName = "target_but_00";
                btnViewInfo.FindChild("labText").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("GET_TASK_AWRAD");
                btnViewInfo.FindChild("labText").transform.localPosition = new Vector3(0, 2, 0);
                btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = OnGetTaskAward;
            }
            else
            {//主线或其它没有任务获取入口的状态                    
                // All other states clear the click handler and disable the button.
                btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = null;
                btnViewInfo.FindChild("Background").GetComponent<UISprite>().spriteName = "target_but_01";
                icon.spriteName = "challengebt02";
                btnViewInfo.GetComponent<UIButton>().enabled = false;
            }

            // Pressing the row tweens its background.
            gameObject.GetComponent<UIButton>().tweenTarget = bg.gameObject;
        }

    

        private void OnGetTaskAward(GameObject button)
        {
            TaskManager.Instance.GetTaskAward(taskVO.id);

        }
        /// <summary>
        /// The button's name was set to the goods id in setData; int.Parse throws if it is not
        /// numeric.
        /// </summary>
        public void OnShowGoodsInfo(GameObject button)
        {
            int goodsId = int.Parse(button.name);
            EquipUtils.ShowGoodsTipsByGoodsId(goodsId);
        }
    }
}
