/*
 * Drives login as a chain of requests and replies. Loading the scene shows the start window,
 * restores the saved server number and sends the version request. Its reply fills the server list
 * and picks a server. The start button loads game data; when loading finishes, the account key is
 * sent. The account reply triggers login on the current server. The login reply goes home, or to
 * role creation when no player comes back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.LocalData;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.OpenFunction;

namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// 开始场景：检查版本、选择服务器、登录，没有角色时去创建角色
    /// </summary>
    public class StartSence : GameScene
    {
        private StartWindow startWindow;
        //版本检查返回的服务器列表
        private List<ServerInfoVo> serverList = new List<ServerInfoVo>();

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            startWindow = ShowWindow("StartWindow").GetComponent<StartWindow>();
            UIEventListener.Get(startWindow.server_title.gameObject).onClick = ShowServerList;
            // Restores the last chosen server number, so OnVersionCallBack can reselect that
            // server from the fresh list.
            RoleManager.Instance.currentServer.sn = LocalDataManager.Instance.GetServerSN();
            SendDataToServer(NETCMD.SCMD20001);
        }

        /// <summary>
        /// 点击开始游戏：加载游戏数据后登录
        /// </summary>
        public void StartGameBtnClick(GameObject button)
        {
            SceneManager.Instance.ShowLoading();
            MainManager.Instance.OnDataInited = OnDataInited;
            MainManager.Instance.InitData();
        }

        private void OnDataInited()
        {
            // Cleared first, so a later InitData completion does not start login again.
            MainManager.Instance.OnDataInited = null;
            SceneManager.Instance.HideLoading();
            string idfa = LocalDataManager.Instance.GetAccountKey();
            if (idfa == string.Empty)
            {
                // On first run with no stored key, a new GUID in "N" format (32 hex digits, no
                // hyphens) is saved as the account key.
                idfa = Guid.NewGuid().ToString("N");
                LocalDataManager.Instance.SaveAccountKey(idfa);
            }
            CCMD90000 packet = new CCMD90000();
            packet.idfa = idfa;
            SendDataToServer(NETCMD.SCMD9000, packet);
        }

        private void ShowServerList(GameObject button)
        {
            ServerListWindow win = ShowWindow("ServerListWindow").GetComponent<ServerListWindow>();
            win.all_Server_List = serverList;
            win.last_Server = RoleManager.Instance.currentServer;
            win.OnServerSelDelegate = OnServerSelDelegate;
        }

        /// <summary>
        /// 选择服务器：显示并记住
        /// </summary>
        private void OnServerSelDelegate(ServerInfoVo vo)
        {
            RoleManager.Instance.currentServer = vo;
            LocalDataManager.Instance.SaveServerSN(vo.sn);
            startWindow.server_title.text = vo.name;
        }

        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case NETCMD.SCMD20001:
                    OnVersionCallBack((SCMD20001)data);
                    break;
                case NETCMD.SCMD9000:
                    OnAccountCallBack((SCMD90000)data);
                    break;
                case NETCMD.SCMD10000:
                    OnLoginCallBack(data);
                    break;
            }
        }

        private void OnVersionCallBack(SCMD20001 data)
        {
            serverList = data.serverList;
            int sn = RoleManager.Instance.currentServer.sn;
            // Example: a saved sn 3 that is not in a list of servers 1 and 2 falls back to server
            // 1. An empty list leaves the restored currentServer and the title unchanged.
            ServerInfoVo server = serverList.Find(vo => vo.sn == sn);
            if (server == null && serverList.Count > 0)
            {
                server = serverList[0];
            }
            if (server != null)
            {
                RoleManager.Instance.currentServer = server;
                startWindow.server_title.text = server.name;
            }
        }

        private void OnAccountCallBack(SCMD90000 data)
        {
            RoleManager.Instance.AccountInfo.accId = data.accid;
            RoleManager.Instance.AccountInfo.accountkey = data.accountkey;
            RoleManager.Instance.AccountInfo.nickName = data.accname;
            CCMD10000 packet = new CCMD10000();
            packet.accountkey = data.accountkey;
            // Logs in to whichever server is current at this point, which the server list may have
            // changed.
            packet.sn = RoleManager.Instance.currentServer.sn;
            SendDataToServer(NETCMD.SCMD10000, packet);
        }

        /// <summary>
        /// 有角色进主城，没有角色去创建
        /// </summary>
        private void OnLoginCallBack(BaseCommand data)
        {
            if (data.playerInfo == null)
            {
                MainManager.Instance.ShowCreateRoleScene();
                return;
            }
            NetManager.Instance.RunHeartBeat(true);
            SceneManager.Instance.isLogin = true;
            // Runs before entering home, so this first call records the open functions as a
            // baseline and queues no tips.
            OpenFunctionManager.Instance.CheckNewFunctionOpen();
            SceneManager.Instance.EnterHomeScence();
        }
    }
}
