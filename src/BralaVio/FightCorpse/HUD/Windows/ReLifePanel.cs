/*
 * A death dialog that offers revival for a payment, showing the rewards of a fixed drop.
 * Initialize sets the scene's death flag, fills the labels and reward slots, and registers the
 * drop locally to get a server key. OK starts a payment check; once it passes, command 30005 goes
 * out with that key and price. Its reply triggers revive command 20004. That reply restores the
 * player, disables both buttons, and after 0.1 s casts a skill and closes the window. Cancel, or
 * closing through a button, returns to the home scene.
 */
using UnityEngine;
using System.Collections.Generic;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.Scene;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BralaVio.FightCorpse.Common;
using BrateLix.Net;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.LuaInterface;
using BralaVio.FightCorpse.Net.Command.ShopCommand;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BrateLix.Local;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ReLifePanel : BaseWindow
    {
        public DelegateEvent OnCancleEvent;

        public UILabel Messsage;

        public UILabel labReviveCost;

        public GameObject OKBtn;
        public GameObject CancleBtn;
        public GameObject labPay;
        public GameObject labGet;
        public UILabel labReLive;
        public GameObject[] DaoJuList;

        public void AddHandler(DelegateEvent OKEvent, DelegateEvent CancelEvent)
        {
            OnOKEvent = OKEvent;
            OnCancleEvent = CancelEvent;
        }

        DropVO dropVO;

        public override void Initialize()
        {
            //在场景管理中设置标志位，死亡标志位
            SceneManager.Instance.isDeath = true;
            transform.FindChild("Anchor/btnCancel/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_142");
            transform.FindChild("Anchor/labMessage").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("playerDie");
            base.Initialize();
            string strRevieCost = LanguageManager.Instance.GetValueByKey("CASHSHOP_PRICE");
            // The "#" placeholder in the localized price text is filled with a fixed value.
            strRevieCost = strRevieCost.Replace("#", "6");
            labReviveCost.text = strRevieCost;

            this.OKBtn.AddComponent<UIEventListener>().onClick = this.OKHandler;
            this.CancleBtn.AddComponent<UIEventListener>().onClick = this.CancleHandler;
            int dropID = 10010;
            dropVO = DropUtils.GetDropVO(dropID);
            List<int> list = new List<int>();
            for (int i = 0; i < dropVO.items.Count; i++)
            {
                ItemVO itemVo = dropVO.items[i];
                // Items beyond the number of slots are not displayed, but their ids still go into
                // the list used for the local drop key.
                if (i < DaoJuList.Length)
                {
                    DaoJuList[i].transform.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadGoodsIcon(itemVo.icon);
                    DaoJuList[i].transform.FindChild("labCount").GetComponent<UILabel>().text = "x" + itemVo.num;
                    // The slot is named after its goods id so ShowGoodsInfo can parse it back on
                    // click.
                    DaoJuList[i].name = itemVo.goods_id.ToString();
                    DaoJuList[i].AddComponent<UIEventListener>().onClick = this.ShowGoodsInfo;
                }
                list.Add(itemVo.id);
            }
            dropVO.serverKey = LocalManager.Instance.MakeLocalDrop(dropID, list).ToString();
            ShowDownTime();
            if (labPay != null)
            {
                labPay.SetActive(true);
            }
            if (labGet != null)
            {
                labGet.SetActive(false);
            }
        }
        int downTime;
        /// <summary>
        /// downTime starts at 0, so the first call wraps it to 10. Every 2 s it counts down to 1
        /// and then wraps back to 10; the label only shows the number.
        /// </summary>
        private void ShowDownTime()
        {
            downTime--;
            if (downTime < 1)
            {
                downTime = 10;
            }

            labReLive.text = LanguageManager.Instance.GetValueByKey("LABLE_143") + " [ff3300](" + downTime + ")[-]";
            Invoke("ShowDownTime", 2);
        }

        private void ShowGoodsInfo(GameObject button)
        {
            int goodsID = int.Parse(button.name);
            EquipUtils.ShowGoodsTipsByGoodsId(goodsID);
        }

        public override void OnStart()
        {
            // The server handler is attached here and removed either in the 20004 branch or in
            // OnClose.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            base.OnStart();
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1117), base.gameObject);
        }

        void OKHandler(GameObject go)
        {
            // SubmitHandler is only called back when the payment check for the drop's pay id
            // succeeds.
            SceneManager.Instance.CurrentSence.PayMentCheck(dropVO.payid, SubmitHandler);
        }

        void SubmitHandler()
        {
            CCMD30005 reivce = new CCMD30005();
            reivce.code = dropVO.serverKey;
            reivce.price = dropVO.price.ToString();
            SendDataToServer((ushort)30005, reivce);
        }

        void DoReLive()
        {
            SendDataToServer((ushort)20004);
        }

        private void CancleHandler(GameObject go)
        {
            SceneManager.Instance.EnterHomeScence();
        }

        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 20004:
                    if (data.gotGoodsDic.Values.Count > 0)
                    {
                        GetGoodsWin getGoodsWin = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
                        getGoodsWin.SetData(data.gotGoodsDic);
                    }
                    // The handler detaches before restoring the player, and the buttons are
                    // cleared so a second click cannot repeat the revive.
                    NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
                    SceneManager.Instance.reviveCost = (data as SCMD20004).reviveCost;
                    SceneManager.Instance.CurrentSence.AddMainPlayer();
                    OKBtn.GetComponent<UIEventListener>().onClick = null;
                    CancleBtn.GetComponent<UIEventListener>().onClick = null;
                    // The skill is cast and the window closed 0.1 s later, after AddMainPlayer has
                    // run.
                    Invoke("UserSkill", 0.1f);
                    break;
                case 30005:
                    if (data.gotGoodsDic.Values.Count > 0)
                    {
                        AlertMessageTip(LanguageManager.Instance.GetValueByKey("GET_AWARD_SUCCESS"));
                    }
                    // The revive request is sent whether or not goods were received.
                    DoReLive();
                    break;
            }
        }

        void UserSkill()
        {
            (SceneManager.Instance.CurrentSence.Player as PlayerCharacter).UserSkill(15001, 1);
            Close();
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
            // A null button means the window was closed from code, as in UserSkill; that path
            // stays in the current scene.
            if (button != null)
            {
                SceneManager.Instance.EnterHomeScence();
            }
        }
    }
}
