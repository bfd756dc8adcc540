/*
 * Challenge window. OnStart subscribes to server data and requests the challenge info; the 59001
 * reply is stored in ChallengeManager, shows the player's score and redraws the ranking from
 * ChallengeManager's list. Pressing start sends 59004, and its reply unsubscribes before
 * requesting scene 602, so nothing more is handled while the scene changes. The arena button
 * closes this window and hands over to HomeScene. Closing also unsubscribes and calls
 * PlayPosition(false), and the casts there require the current scene to be a HomeScene.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Challenge;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Challenge;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 挑战：无尽挑战的最高积分、排行与排名奖励 (59001)，开始挑战 (59004) 进入挑战地图 602；竞技场入口
    /// </summary>
    public class ChallengeWindow : BaseWindow
    {
        public UILabel labScore;
        public UIScrollView listView;
        public UITable listContent;
        public GameObject btnStart;
        public GameObject btnArena;
        public GameObject btnAward;

        public override void OnAwake()
        {
            base.OnAwake();
            UIEventListener.Get(btnStart).onClick = OnStartChallenge;
            UIEventListener.Get(btnArena).onClick = OnShowArena;
            UIEventListener.Get(btnAward).onClick = OnViewAward;
        }

        public override void OnStart()
        {
            labScore.text = string.Empty;
            // The handler is attached before the request goes out so the reply is caught here.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            SendDataToServer(NETCMD.SCMD59001);
            base.OnStart();
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case NETCMD.SCMD59001:
                    SCMD59001 info = (SCMD59001)data;
                    ChallengeManager.Instance.UpdateChallengeInfo(info);
                    // The localized text contains a '#' that is replaced by the score; e.g. a text
                    // "Score #" with score 1200 becomes "Score 1200".
                    labScore.text = LanguageManager.Instance.GetValueByKey("CHALLENGE_MY_SCORE").Replace("#", info.score.ToString());
                    ShowRankList();
                    break;
                case NETCMD.SCMD59004:
                    NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
                    SceneManager.Instance.RequestEnterScence(0, 602);
                    break;
            }
        }

        // 排行：前三名用名次图标
        private void ShowRankList()
        {
            Clear(listContent);
            // Ranks come only from list position, starting at 1.
            int rankNum = 1;
            foreach (ChallengeRankVO vo in ChallengeManager.Instance.challengeRankList)
            {
                GameObject go = InstantiateHUDObject("FRankItem");
                Transform trans = go.transform;
                go.name = vo.player_id.ToString();
                // Ranks 1 to 3 use the sprites arenajz01 to arenajz03; rank 4 onward shows the
                // number as text.
                if (rankNum < 4)
                {
                    trans.FindChild("buttons/ranknum").gameObject.SetActive(true);
                    trans.FindChild("buttons/ranknum").GetComponent<UISprite>().spriteName = "arenajz0" + rankNum;
                }
                else
                {
                    trans.FindChild("buttons/labRanknum").gameObject.SetActive(true);
                    trans.FindChild("buttons/labRanknum").GetComponent<UILabel>().text = rankNum.ToString();
                }
                rankNum++;
                trans.FindChild("labLevel").GetComponent<UILabel>().text = "Lv" + vo.level;
                trans.FindChild("labName").GetComponent<UILabel>().text = vo.nickname;
                trans.FindChild("labJingJi").GetComponent<UILabel>().text = vo.score.ToString();
                // Highlights the row whose player id matches the local role.
                trans.FindChild("selectedbg").gameObject.SetActive(vo.player_id == RoleManager.Instance.roleBaseInfo.id);
                // Lets drags that start on a row scroll listView.
                go.AddComponent<UIDragScrollView>().scrollView = listView;
                trans.parent = listContent.transform;
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
            }
            listContent.repositionNow = true;
        }

        private void OnStartChallenge(GameObject button)
        {
            SendDataToServer(NETCMD.SCMD59004);
        }

        private void OnViewAward(GameObject button)
        {
            ShowWindow("ChallengeAwardWindow").GetComponent<ChallengeAwardWindow>().type = 0;
        }

        private void OnShowArena(GameObject button)
        {
            HomeScene homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
            // The scene is read and cast before Close, and the arena window is opened through it
            // once this window has closed.
            Close();
            homeScene.OnShowArenaWin();
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            ((HomeScene)SceneManager.Instance.CurrentSence).PlayPosition(false);
            base.OnClose(button);
        }
    }
}
