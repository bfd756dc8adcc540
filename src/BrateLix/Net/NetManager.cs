/*
 * Queues game commands, sends each one either as an HTTP POST to the server or to a local handler,
 * and turns each response into a command object that is handed to listeners. Initialize hooks
 * OnLateUpdate into MainManager's fixed-update event. Each tick then moves at most one item
 * through each of three queues, in this order: one parsed response goes to OnReceiveServerData,
 * one local command starts, and one network command is posted. isSending keeps network posts to
 * one at a time, and stopSendData does the same for local commands. ParseNetData updates the other
 * managers from a successful response before it queues the command for delivery.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Skill;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Task;
using BrateLix.Scene.Mail;
using BrateLix.Scene.Challenge;
using BrateLix.LocalData;
using BrateLix.Config;
using BrateLix.Scene.NormalWindow.Alert;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep;
using BrateLix.Scene.Map;
using BrateLix.Local;
using BrateLix.Scene.Shop;
using BralaVio.FightCorpse.Login;

namespace BrateLix.Net
{
	/// <summary>
	/// 网络数据管理类
	/// </summary>
	[Serializable]
	public class NetManager{
		#region 变量
		/// <summary>
		/// http请求地址
		/// </summary>
		public string HTTP_CMD_URL;

		/// <summary>
		/// Parsed commands waiting for the OnReceiveServerData callback. ParseNetData fills it
		/// through PushReviceData, and ReceiveDataThread takes one entry per tick.
		/// </summary>
		private Queue<NetCMDData> _netRecivCmdQueue = new Queue<NetCMDData>();
		/// <summary>
		/// Commands waiting to be posted over HTTP. SendDataThread takes one only while isSending
		/// is false, so requests never overlap.
		/// </summary>
		private Queue<NetCMDData> _netSendCmdQueue = new Queue<NetCMDData>();

		/// <summary>
		/// Commands answered by LocalManager instead of the server. SendDataThread never reads this
		/// queue, and Reset does not clear it.
		/// </summary>
		private Queue<NetCMDData> _localSendCmdQueue = new Queue<NetCMDData>(); 

        
		public string serverIp = string.Empty;
        //服务器ID
        public ushort serverID;

        // 玩家ID pid
        public string player_id = "0";

        // 玩家会话ID ssid
        public string ssid = "0";

        //账号ID
        public int accid;

        // Socket端口
        public int serverPort;

        /// <summary>
        /// 是否新用户
        /// </summary>
        public bool isNewUser;

        /// <summary>
        /// 连接状态事件
        /// </summary>
        public ConnectDelegateEvent OnConnectEvent;
        
		#endregion

		#region 系统系数

		/// <summary>
		/// 心跳ID
		/// </summary>
		private int HEART_BEAT_TIMER;

		/// <summary>
		/// 心跳时间间隔
		/// </summary>
		public int HEART_BEAT_INTVAL;

		/// <summary>
		/// 自动登出时间间隔
		/// </summary>
		public int LOGOUT_TIME_INTVAL;

		/// <summary>
		/// 刷新公告时间间隔
		/// </summary>
		public int NOTICE_TIME_INTVAL;

		/// <summary>
		/// 最后发送网络数据时间间隔
		/// </summary>
		private DateTime lastSendDataTime;
        #endregion

        #region 临时静态信息 
        /// <summary>
        /// Last player, equipment and attribute strings sent to the server. SendDataThread compares
        /// fresh values against them so that pi, ei and pa are added only when something changed.
        /// </summary>
        private string playerInfo;
		private string equipInfo;
		private string playerAtt;
        #endregion

        #region 单列
        /// <summary>
        /// Created once when the class is first used, and returned by Instance.
        /// </summary>
        private static readonly NetManager instance = new NetManager();

        /// <summary>
        /// Command ids that go to the server even when the game model is not NETWORK. Initialize
        /// fills it and SendData checks it.
        /// </summary>
        private List<ushort> netcmdList = new List<ushort>();

		public NetManager(){
	        
		}

        #endregion

        #region 变量
		/// <summary>
		/// 是否接受网络数据
		/// </summary>
		private bool _stopReciveData = false;
		/// <summary>
		/// While true, GetNetCMDData returns null, so received commands stay queued rather than
		/// being dropped until this is cleared.
		/// </summary>
		public bool StopReciveData{
			set{
				_stopReciveData = value;
			}
			get{
				return _stopReciveData;
			}
		}
		/// <summary>
		/// 全局唯一实例
		/// </summary>
		public static NetManager Instance
        {
			get{
				return instance; 	
			}
        }
		/// <summary>
		/// 是否暂停接收数据
		/// </summary>
		public bool stopSendData = false;
        #endregion

		/// <summary>
		/// Call this once. A second call appends the ids again and registers OnLateUpdate twice, so
		/// every queue would be drained twice per tick.
		/// </summary>
		public void Initialize()
		{
			netcmdList.Add(NETCMD.SCMD20001);
			netcmdList.Add(NETCMD.SCMD15500);
			netcmdList.Add(NETCMD.SCMD15501);
			netcmdList.Add(NETCMD.SCMD15606);
            netcmdList.Add(NETCMD.SCMD49003);
            netcmdList.Add(NETCMD.SCMD49002);
            netcmdList.Add(NETCMD.SCMD49006);
            netcmdList.Add(NETCMD.SCMD49007);
            netcmdList.Add(NETCMD.SCMD49004);
			netcmdList.Add(NETCMD.SCMD59001);
			netcmdList.Add(NETCMD.SCMD59004);
			netcmdList.Add(NETCMD.SCMD59003);
			//信件接口
			netcmdList.Add(NETCMD.SCMD15600);
			netcmdList.Add(NETCMD.SCMD15601);
			netcmdList.Add(NETCMD.SCMD15602);
			netcmdList.Add(NETCMD.SCMD15603);
			netcmdList.Add(NETCMD.SCMD15604);
			netcmdList.Add(NETCMD.SCMD15605);
			//抽奖
			netcmdList.Add(NETCMD.SCMD30006);
			netcmdList.Add(NETCMD.SCMD30002);
			netcmdList.Add(NETCMD.SCMD30008);
			netcmdList.Add(NETCMD.SCMD30013);
			netcmdList.Add(NETCMD.SCMD30015);
			netcmdList.Add(NETCMD.SCMD30017);


			//注册Update回调事件
			MainManager.Instance.OnFixedUpdateDelegateEvent += new DelegateEvent(this.OnLateUpdate);
		}

		/// <summary>
		/// 帧更新事件
		/// </summary>
		public void OnLateUpdate(){
			// Each step takes at most one item, so a burst of N queued commands takes N ticks to
			// drain.
			ReceiveDataThread();
			SendLocalDataThread();
			SendDataThread();
		}

		/// <summary>
		/// 接收网络线程(接收服务器)
		/// </summary>
		private void ReceiveDataThread()
		{
			// With no callback set, the dequeued message is discarded, not put back.
			NetCMDData tempMsg = GetNetCMDData();
			if (tempMsg!= null && _onReceiveServerData != null)
				_onReceiveServerData(tempMsg.cmd, tempMsg.data);
		}

		/// <summary>
		/// 发送本地队列列
		/// </summary>
		private void SendLocalDataThread(){
			// Raised below when a local command starts. Local commands wait until some other code
			// clears this public field.
			if (stopSendData) {
				return;
			}

			if (_localSendCmdQueue.Count > 0) {
				NetCMDData msg = _localSendCmdQueue.Dequeue();
				int cmd = msg.cmd;
				BaseCommand baseCommand = msg.data;
				// Set before the coroutine starts, so the next tick cannot start a second local
				// command while this one is pending.
				stopSendData = true;
				StartCoroutine(PostDataToLocal(cmd, baseCommand));
			}
		}

		/// <summary>
		/// 发送网络线程(发送服务器)
		/// </summary>
		private void SendDataThread(){
			// PostData sets isSending. It is cleared when a POST finishes without a network error,
			// when the silent-error branches run, or by setBeginSending or Reset.
			if (!isSending && _netSendCmdQueue.Count > 0) {
				NetCMDData netMsg = _netSendCmdQueue.Dequeue();
				int cmd = netMsg.cmd;
				BaseCommand baseCommand = netMsg.data;

				// Entries are enqueued with isLocal false by PushSendNetData and SendData.
				if(!netMsg.isLocal){
					Dictionary<string, string> dic = null;
					if (baseCommand != null) {
						// With a null command, an empty dictionary is used so that the snapshot
						// fields can still be added.
						dic = baseCommand.paramData();
					} else {
						dic = new Dictionary<string,string>();
					}
					// Version and notice requests carry neither the player snapshot nor the
					// new-user flag.
					if(cmd != NETCMD.SCMD20001 && cmd != NETCMD.SCMD15500){
						string playerInfo = LocalManager.Instance.GetPlayerInfo();
						string equipInfo = LocalManager.Instance.GetPlayerEquipInfo();
						string playerAtt = LocalManager.Instance.GetPlayerAtt();
						// For example, if only the equipment string changed since the last
						// request, all three strings are re-sent and re-cached. If none changed,
						// nothing is added. Add throws if paramData already returned one of these
						// keys.
						if(playerInfo != this.playerInfo
						   || equipInfo != this.equipInfo
						   || playerAtt != this.playerAtt){
							this.playerInfo = playerInfo;
							this.equipInfo = equipInfo;
							this.playerAtt = playerAtt;
							dic.Add("pi", playerInfo);
							dic.Add("ei", equipInfo);
							dic.Add("pa", playerAtt);
						}

						// The ir flag goes out once, on the first request that qualifies, and then
						// the flag is cleared.
						if(isNewUser){
							dic.Add("ir", "1");
							isNewUser = false;
						}
					}
					// PostData raises isSending before the coroutine runs, so the next tick will
					// not dequeue another command.
					PostData(cmd, dic);
				}
			}
		}


		/// <summary>
		/// 添加发送的网络指令
		/// </summary>
		/// <param name="cmd">Cmd.</param>
		/// <param name="data">Data.</param>
		public void PushSendNetData(int cmd, BaseCommand data) {
			// Skips the routing check in SendData and always uses the network queue.
			NetCMDData netMsg = new NetCMDData();
			netMsg.cmd = cmd;
			netMsg.data = data;
			netMsg.isLocal = false;
			_netSendCmdQueue.Enqueue(netMsg);

		}

		/// <summary>
		/// 创建接收的网络指令
		/// </summary>
		/// <param name="cmd">Cmd.</param>
		/// <param name="data">Data.</param>
		public void PushReviceData(int cmd, BaseCommand data){
			// Called by ParseNetData after the managers are updated. The command reaches listeners
			// on a later tick.
			NetCMDData netMsg = new NetCMDData();
			netMsg.cmd = cmd;
			netMsg.data = data;
			netMsg.isLocal = false; 
			_netRecivCmdQueue.Enqueue(netMsg);
		}

		/// <summary>
		/// 根据队列,获取一条命令及数据
		/// </summary>
		public NetCMDData GetNetCMDData(){
			// Both conditions must hold. A paused queue keeps its entries.
			if (_netRecivCmdQueue.Count > 0 && !_stopReciveData)
			{
				return _netRecivCmdQueue.Dequeue();
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// A single delegate field, so assigning OnReceiveServerData replaces any earlier listener
		/// rather than adding to it.
		/// </summary>
		private ReceiveNetWorkData _onReceiveServerData;
		/// <summary>
		/// 客户端请求协议
		/// </summary>
		public ReceiveNetWorkData OnReceiveServerData{
			set{
				_onReceiveServerData = value;
			}
			get{
				return _onReceiveServerData;
			}
		}
		/// <summary>
		/// code is the command id the response belongs to, and netData is its parsed command
		/// object.
		/// </summary>
		public delegate void ReceiveNetWorkData(int code, BaseCommand netData);

		#region 通讯接口
		/// <summary>
		/// 请求长连接或短连接协议数据(参数可为空)
		/// </summary>
		/// <param name="cmd">Cmd.</param>
		public void SendData(ushort cmd)
		{
			// A null command means an empty form for the network path, and a null argument to
			// LocalManager.HandleCMD on the local path.
			SendData(cmd, null);
		}

		/// <summary>
		/// 请求长连接或短连接协议数据
		/// </summary>
		/// <param name="cmd">Cmd.</param>
		/// <param name="data">Data.</param>
		public void SendData(ushort cmd, BaseCommand data)
		{
			NetCMDData netMsg = new NetCMDData();
			netMsg.cmd = cmd;
			netMsg.data = data;

			// For example, in LOCAL mode SCMD15600 is in netcmdList and still goes to the server,
			// while SCMD15607 is not in the list and is answered locally. In NETWORK mode every
			// command goes to the server.
			if(MainManager.Instance.gameModel == GAME_MODEL.NETWORK || netcmdList.Contains(cmd)){
				netMsg.isLocal = false;
				_netSendCmdQueue.Enqueue(netMsg);
			}else{
				netMsg.isLocal = true;
				_localSendCmdQueue.Enqueue(netMsg); 
			}
		}

		/// <summary>
		/// 获取本地数据
		/// </summary>
		/// <returns>The post data to local.</returns>
		/// <param name="cmd">Cmd.</param>
		/// <param name="data">Data.</param>
		IEnumerator PostDataToLocal(int cmd, BaseCommand data){
			// Yields one frame before handling, so the loading overlay appears in a later frame
			// than the enqueue.
			yield return 0;
			SceneManager.Instance.ShowLoading(true);
			// A null or empty reply skips parsing, so listeners get nothing for that command. The
			// overlay is still hidden.
			string resp = LocalManager.Instance.HandleCMD(cmd, data);
			if(resp != null && resp != string.Empty){
				// isLocal true is passed on to the mail parser.
				ParseNetData(cmd, resp, true);
			}
			SceneManager.Instance.ShowLoading(false);
			yield return 1;
		}

		/// <summary>
		/// 心跳协议处理
		/// </summary>
		public void DoHeartBeat()
		{
			#region
			// Whole seconds since the last POST finished. HEART_BEAT_INTVAL comes from the login
			// reply and stays 0 before it. For example, with an interval of 30 and the last post
			// 29.9 s ago, diff is 29 and no heartbeat is queued.
			int diff = (int)DateTime.Now.Subtract(lastSendDataTime).TotalSeconds;
			if(diff >= HEART_BEAT_INTVAL)
				SendData(NETCMD.SCMD10060);
			#endregion
		}

		/// <summary>
		/// 运行心跳包协议
		/// </summary>
		public void RunHeartBeat(bool isRun)
		{
		}
        #endregion
        #region Http

		#region 通过DC小包发送

		/// <summary>
		/// 测试用
		/// </summary>
		/// <param name="action">Action.</param>
		public void GetData(string action){

			// The action is appended to the URL as is. The reply is only logged and goes to no
			// listener.
			string temp = HTTP_CMD_URL + action;
			StartCoroutine(GetWWWData(temp));
		}

		#endregion

		/// <summary>
		/// 重新打包上次未成功的包
		/// </summary>
		public void RePostData(){
			// Re-sends the command and the dictionary kept by PostData. PostWWWData already added
			// ssid and session_id to that dictionary, so they are reused unchanged, while pid is
			// overwritten with the current role id.
			PostData(curCMD, curParam);
		}

		/// <summary>
		/// Lets SendDataThread continue, for example after the error window has left isSending
		/// true.
		/// </summary>
		public void setBeginSending(){
			isSending = false;
		}

		/// <summary>
		/// 是否正在发送中
		/// </summary>
		public bool isSending = false;
		/// <summary>
		/// Last posted command and its parameters, kept for RePostData.
		/// </summary>
		int curCMD;
		Dictionary<string, string> curParam;

		/// <summary>
		/// 发送http通讯包,无参数
		/// </summary>
		/// <param name="cmd">Cmd.</param>
		public void PostData(int cmd){
			// Posts right away, bypassing the queue, the player snapshot and the new-user flag.
			PostData(cmd, null);
		}

		private void PostData(int cmd, Dictionary<string, string> param){
			// Marked busy before the coroutine starts, because the coroutine only yields a frame
			// before doing any work.
			isSending = true;
			curCMD = cmd;
			curParam = param;
			StartCoroutine(PostWWWData(cmd, param));
		}
		
		/// <summary>
		/// Returns the c query value that picks the server module for a command. Any id not listed
		/// falls back to account.
		/// </summary>
		public string GetDataHttpModel(int cmd){

			//单机模式
			if(MainManager.Instance.gameModel == GAME_MODEL.LOCAL){
				// In local mode only the version request has its own module, and everything else
				// uses Local.
				if(cmd == NETCMD.SCMD20001)
					return "version";
				return "Local";
			}

			//网络模式
			string c = "account";
			// Several ids share one module, for example the whole friend range 15600 to 15606 maps
			// to friend.
			switch(cmd){
			//充值
			case NETCMD.SCMD30000:
			    c = "payment";
				break;
			//申请竞技场数据
			case NETCMD.SCMD49002:			
			case NETCMD.SCMD49003:
			case NETCMD.SCMD49004:
			case NETCMD.SCMD49006:
			case NETCMD.SCMD49007:
				c = "arena";
				break;
			case NETCMD.SCMD15306: 
			case NETCMD.SCMD15307:
			case NETCMD.SCMD15020:
			case NETCMD.SCMD15010:              //领取体力(领取预留卷)协议
			case NETCMD.SCMD15030:				//领取金币（换取体力）协议
			case NETCMD.SCMD15062:
				c = "BackPack";
				break;
			case NETCMD.SCMD15300:
			case NETCMD.SCMD15301:
			case NETCMD.SCMD30002:
			case NETCMD.SCMD15069:
			case NETCMD.SCMD15130:
				c = "Goods";
				break;
			case NETCMD.SCMD15302:
			case NETCMD.SCMD15304:
			case NETCMD.SCMD30001:
			case NETCMD.SCMD10060:
				c = "Player";
				break;
			case NETCMD.SCMD15303:				//请求技能列表数据
				c = "Skill";
				break;
			case NETCMD.SCMD15305:
			case NETCMD.SCMD30003:
			case NETCMD.SCMD30004:
			case NETCMD.SCMD30005:
			case NETCMD.SCMD20004:
			    c = "flight";
				break;
			case NETCMD.SCMD15600:				//查看好友面板
			case NETCMD.SCMD15601:				//好友申请列表
			case NETCMD.SCMD15602:				//搜索好友
			case NETCMD.SCMD15603:				//申请添加好友
			case NETCMD.SCMD15604:				//确认添加好友
			case NETCMD.SCMD15605:				//删除好友或删除申请
			case NETCMD.SCMD15606:				//查看好友信息
				c = "friend";
				break;
			
			case NETCMD.SCMD15607:				//任务列表
			case NETCMD.SCMD15608:				//领取任务奖励
			case NETCMD.SCMD15609:				//一键领取任务奖励
				c = "task";
				break;
			case NETCMD.SCMD15018:				//请求购买体力(购买预留卷)协议
			case NETCMD.SCMD15019:				//请求购买体力(购买预留卷)协议
				c = "shop";
				break;
				//邮件
			case NETCMD.SCMD59002:
			case NETCMD.SCMD61001:
				c = "mail";
				break;
				//每日签到
			case NETCMD.SCMD61000:
				c = "DialyCheck";
				break;
			//挑战赛
			case NETCMD.SCMD59001:
			case NETCMD.SCMD59003:
			case NETCMD.SCMD59004:
				c = "challenge";
				break;
			//获取版本信息
			case NETCMD.SCMD20001:
				c = "version";
				break;

			//登录服
			case NETCMD.SCMD10000:
			case NETCMD.SCMD9000:
				c = "login";
				break;
			case NETCMD.SCMD10003:
			case NETCMD.SCMD60002:
				c = "account";
				break;
			//加载场景
			case NETCMD.SCMD12005:
				c = "scene";
				break;
			//公告消息
			case NETCMD.SCMD15500:				
				c = "notice";
				break;
			//聊天消息
			case NETCMD.SCMD15501:
				c = "chat";
				break;
			}
			return c;
		}
		
		/// <summary>
		/// 发送
		/// </summary>
		/// <returns>The W.</returns>
		/// <param name="url">URL.</param>
		IEnumerator GetWWWData(string url){
			yield return 0;
			NetWorkData data = new NetWorkData();
			WWW getData = new WWW(url);
			yield return getData;

			if (getData.error != null){
				data.isError = true;
				data.content = getData.error;
			}else{
				data.isError = false;
				data.content = getData.text;
				Debug.Log(getData.text);
			}
		}

		/// <summary>
		/// HTTP 的POST方式
		/// </summary>
		/// <returns>The W.</returns>
		/// <param name="url">URL.</param>
		IEnumerator PostWWWData(int cmd, Dictionary<string, string> dic){

			yield return 0;


			// These requests run without the loading overlay, so they do not block the screen.
			if(cmd != NETCMD.SCMD15500 && cmd != NETCMD.SCMD10060&&cmd != NETCMD.SCMD30006
				&&cmd != NETCMD.SCMD30008 &&cmd != NETCMD.SCMD30013){
				SceneManager.Instance.ShowLoading(true);
			}

			UnityEngine.WWWForm form = new UnityEngine.WWWForm();
			// param refers to the caller's dictionary, so the keys added here also end up in
			// curParam.
			Dictionary<string, string> param = dic;
			if(param == null){
				param = new Dictionary<string, string>();
			}
			// An ssid the caller already supplied is kept. Otherwise the stored ssid is used, and
			// an empty or null value is first replaced by "0".
			if(!param.ContainsKey("ssid")){
				if(ssid == string.Empty || ssid == null){
					ssid = "0";
				}
				param.Add("ssid", ssid);
			}

			if(player_id == null || player_id == string.Empty){
				player_id = "0";
			}
			if(!param.ContainsKey("session_id")){
				// Taken from the account key unless the caller already set session_id.
				param.Add("session_id", RoleManager.Instance.AccountInfo.accountkey);
			}
			// pid always ends up as the current role id, even if the caller passed a different
			// one.
			if(!param.ContainsKey("pid")){
				param.Add("pid", RoleManager.Instance.roleBaseInfo.id.ToString());
			}else{
				param["pid"] = RoleManager.Instance.roleBaseInfo.id.ToString();
			}
			
			foreach (string key in param.Keys) {
				form.AddField(key, param[key]);
			}
			// For example, cmd 15600 in network mode gives ?c=friend&cmd=15600&t=12.3. Time.time
			// changes between calls, so each URL differs.
			string url = HTTP_CMD_URL + "?c=" + GetDataHttpModel(cmd) + "&cmd="
				+ cmd + "&t=" + Time.time.ToString() ;
			WWW getData = new WWW(url, form);
			// Waits for the request to finish before reading the error or text.
			yield return getData;
			try{
				// Most commands show the network error window and leave isSending true, so the
				// send queue stops until setBeginSending, Reset or a successful RePostData.
				if (getData.error != null) {
					if(cmd != NETCMD.SCMD20001 && cmd != NETCMD.SCMD15500 && cmd != NETCMD.SCMD30006
						&&cmd != NETCMD.SCMD30008 &&cmd != NETCMD.SCMD30013){
						AlertNetErrorMessage();
					}else{
						// For SCMD30013 a failure only raises the connection event and unblocks
						// the queue. Nothing is parsed, so listeners get no command.
						if(cmd == NETCMD.SCMD30013){
							if(OnConnectEvent != null)
								OnConnectEvent(0, NETWOKR_CONNECT_STATE.CONNECT_HTTP_FAILED, cmd);
							isSending = false;
						}else{
							// The other quiet commands are parsed as an empty object, so they
							// still follow the normal parse path and can reach listeners.
							ParseNetData(cmd, "{}");
							SceneManager.Instance.ShowLoading(false);
							isSending = false;
						}
					}
				}else{
					// A successful reply is parsed, the overlay is hidden, and the queue is
					// unblocked.
					ParseNetData(cmd, getData.text);
					SceneManager.Instance.ShowLoading(false);
					isSending = false;
				}
				getData.Dispose();
			}catch(Exception e){
				Debug.Log("cmd:"+cmd+";"+ e.Message);
				AlertNetErrorMessage();
			}
			getData.Dispose();
			#region
			//发送时间记录
			lastSendDataTime = DateTime.Now;
			#endregion
			yield return 1;

		}

		/// <summary>
		/// 解析网络数据
		/// </summary>
		/// <returns>The net data.</returns>
		/// <param name="cmd">Cmd.</param>
		/// <param name="data">Data.</param>
		private void ParseNetData(int cmd, string dataStr){
			ParseNetData(cmd, dataStr, false);
		}

		/// <summary>
		/// 解析网络数据
		/// </summary>
		/// <returns>The net data.</returns>
		/// <param name="cmd">Cmd.</param>
		/// <param name="data">Data.</param>
		private void ParseNetData(int cmd, string dataStr, bool isLocal){

			// Picks the parser class for the command id. An id not listed leaves command null, and
			// then the reply is ignored and never reaches listeners.
			BaseCommand command = null;

			switch(cmd){
			//登录服
			case NETCMD.SCMD10000:
				command = new SCMD10000();
				break;
			//注销移除
			case NETCMD.SCMD10003:
				command = new SCMD10003();
				break;
			//更新屏蔽词
			case NETCMD.SCMD9000:
				command = new SCMD90000();
				break;
			//加载场景
			case NETCMD.SCMD12005:
				command = new SCMD12005();
				break;
			//领取体力(领取预留卷)协议
			case NETCMD.SCMD15010:
			case NETCMD.SCMD15130:
			case NETCMD.SCMD15020:
			case NETCMD.SCMD15300:
			case NETCMD.SCMD15301:
			case NETCMD.SCMD15302:
			case NETCMD.SCMD15303:
			case NETCMD.SCMD15304:
			case NETCMD.SCMD15307:
			case NETCMD.SCMD30016:
				// One parser class serves a whole group of backpack and goods replies.
				command = new SCMD15010();
				break;
			//请求购买体力(购买预留卷)协议
			case NETCMD.SCMD15018:
			case NETCMD.SCMD15019:
				command = new SCMD15018();
				break;
			//领取金币（换取体力）协议
			case NETCMD.SCMD15030:
				command = new SCMD15030();
				break;
			//公告消息、聊天消息
			case NETCMD.SCMD15500:
			case NETCMD.SCMD15501:
				command = new SCMD15500();
				break;
			//玩家信息
			case NETCMD.SCMD30015:
				command = new SCMD30015();
				break;
			case NETCMD.SCMD15305:
				command = new SCMD15305();
				break;
			case NETCMD.SCMD15306:
				// SCMD15306 replies are read with the SCMD15307 class.
				command = new SCMD15307();
				break;
			case NETCMD.SCMD15062:
				command = new SCMD15062();
				break;
			case NETCMD.SCMD15069:
				command = new SCMD15069();
				break;
			case NETCMD.SCMD30002:
				command = new SCMD30002();
				break;
			//登陆后刷新剩余时间
			case NETCMD.SCMD30009:
				command = new SCMD30009();
				break;
			//刷新挑战时间
			case NETCMD.SCMD30010:
				command = new SCMD30010();
				break;
			//刷新扫荡时间
			case NETCMD.SCMD30011:
				command = new SCMD30011();
				break;
			case NETCMD.SCMD60002:
				command = new SCMD60002();
				break;
			//测试请求
			case NETCMD.SCMD60003:
				command = new BaseCommand();
				break;
					//查看好友面板
			case NETCMD.SCMD15600:				
			case NETCMD.SCMD15601:				
			case NETCMD.SCMD15602:				
			case NETCMD.SCMD15603:				
			case NETCMD.SCMD15604:				
			case NETCMD.SCMD15605:	
			case NETCMD.SCMD30013:
				command = new SCMD15600();
				break;
			//查看好友信息
			case NETCMD.SCMD15606:				
				command = new SCMD15606();
				break;
			//任务列表
			case NETCMD.SCMD15607:				
				command = new SCMD15607();
				break;
			//领取任务奖励
			case NETCMD.SCMD15608:				
			case NETCMD.SCMD15609:				
				command = new BaseCommand();
				break;
			//申请竞技场数据
			case NETCMD.SCMD49002:			
			case NETCMD.SCMD59004:
				command = new SCMD49002();
				break;
			case NETCMD.SCMD49003:
			case NETCMD.SCMD49006:
			case NETCMD.SCMD49007:
				command = new SCMD49003();
				break;

			//挑战赛数据
			case NETCMD.SCMD59001:			
				command = new SCMD59001();
				break;
			case NETCMD.SCMD59002:			
				command = new SCMD59002();
				break;
			case NETCMD.SCMD59003:			
				command = new SCMD59001();
				break;
			//申请竞技场排名
			case NETCMD.SCMD49004:			
				command = new SCMD49004();
				break;
				//登录状态
			case NETCMD.SCMD20004:
				command = new SCMD20004();
				break;
				//领取签到
			case NETCMD.SCMD61000:
				command = new BaseCommand();
				break;
				//初始化签到
			case NETCMD.SCMD61001:
				// Sign-in initialisation replies reuse the mail parser class.
				command = new SCMD59002();
				break;
			//获取版本信息
			case NETCMD.SCMD20001:			
				command = new SCMD20001();
				break;
			case NETCMD.SCMD30000:
			case NETCMD.SCMD30003:
			case NETCMD.SCMD30004:
			case NETCMD.SCMD30005:
			case NETCMD.SCMD30007:
			case NETCMD.SCMD30012:
			case NETCMD.SCMD30018:
				command = new BaseCommand();
				break;
			case NETCMD.SCMD30014:
				command = new BaseCommand();
				break;
			case NETCMD.SCMD30017:
				command = new SCMD30018();
				break;
			}
			// The literal text null, or an unmapped id, skips all processing.
			if(dataStr != "null" && command != null){
				LitJson.JsonData data = LocalDataManager.Instance.LoadStringToJson(dataStr);                       
                command.ReadError(data);                                
                // A non-empty errorMsg means no manager is updated and nothing is queued, so
                // listeners never see a failed command.
                if(command.errorMsg != string.Empty){
					//退出主界面并刷新界面
					if(command.errorMsg == "NOT_LOGIN"){
						SceneManager.Instance.OnLogout();
					}else if(command.errorMsg == LanguageManager.Instance.GetValueByKey("CASH_NOT_ENOUGH")){//充值不足
						SceneManager.Instance.CurrentSence.CheckBuyCash();
						SceneManager.Instance.AlertMessageTip(command.errorMsg);
					}else if(command.errorMsg == LanguageManager.Instance.GetValueByKey("GOLD_NOT_ENOUGH")){//货币不足
						SceneManager.Instance.CurrentSence.CheckBuyGold();
						SceneManager.Instance.AlertMessageTip(command.errorMsg);
					}else if(command.errorMsg == LanguageManager.Instance.GetValueByKey("ENERGY_NOT_ENOUGH")){//体力不足购买体力
						SceneManager.Instance.CurrentSence.ShowWindow("BuyPowerWin");
						SceneManager.Instance.AlertMessageTip(command.errorMsg);
					}else if(command.errorMsg == LanguageManager.Instance.GetValueByKey("ROLE_LEVEL_NOT_REACH")){//突破丹
						SceneManager.Instance.CurrentSence.ShowWindow("UseDaoJuWin");
						SceneManager.Instance.AlertMessageTip(command.errorMsg);
					}else{
						SceneManager.Instance.AlertMessageTip(command.errorMsg);
					}
                }else{
                    // Common fields are read first. Each manager is updated only when its list is
                    // non-empty, so a reply without a list leaves existing data unchanged.
                    command.CommonInfo(data);
                    // Replaced after every successful reply and sent as ssid on the next POST.
                    ssid = command.ssid;
                    if (command.playerInfo != null)                    {
                        RoleManager.Instance.setRoleBaseInfo(command.playerInfo);
                    }
                    if (command.goodsList.Count > 0){
                        BagPackManager.Instance.UpdateGoodsInfo(command.goodsList);
                    }
                    if (command.skillList.Count > 0){
                        SkillManager.Instance.UpdateSkill(command.skillList);
                    }
                    if (command.friendList.Count > 0){
                        FriendManager.Instance.UpdateFriendList(command.friendList);
                    }
                    if (command.friendApplyList.Count > 0)
                    {
                        FriendManager.Instance.UpdateFriendApplyList(command.friendApplyList);
                    }
                    if (command.friendRecommondList.Count > 0)
                    {
                        FriendManager.Instance.recommList = command.friendRecommondList;
                    }
                   
                    if (command.taskList.Count > 0)
                    {
                        TaskManager.Instance.UpdateTask(command.taskList);
                    }
                    if (command.dialyCheckList.Count > 0)
                    {
                        DialyCheckManager.Instance.UpdateDailyCheckList(command);
                    }
                    if (command.tuJianVOList.Count > 0)//图鉴
                    {
                        GoodsListManage.Instance.UpdateTuJian(command.tuJianVOList);
                    }
                    if (command.openMapList.Count > 0)//地图信息
                    {                      
                        MapManager.Instance.UpdateMapInfo(command.openMapList);
                    }
                    if (command.fuBenAwardList.Count > 0)
                    {
                        MapManager.Instance.UpdateFuBenAwardList(command.fuBenAwardList);
                    }                   
                    if (command.cashShopList.Count > 0)
                    {
                        ShopManager.Instance.cashShopList = command.cashShopList;
                    }
                    if (command.shopGoodsList.Count > 0)
                    {
                        ShopManager.Instance.shopGoodsList = command.shopGoodsList;
                    }
                    if (command.newStepList.Count > 0)
                    {
                        NewStepManager.Instance.UpdateNewStep(command.newStepList);
                    }
                    // Any reply with a mail key also refreshes the mailbox through a separate
                    // SCMD59002 parse.
                    if (((IDictionary)data).Contains("mail"))
                    {
                        SCMD59002 scmd59002 = new SCMD59002();
                        scmd59002.NPaseData(data, isLocal);
                        MailManager.Instance.UpdateMailList(scmd59002);
                    }
					// A pid in the reply replaces the role id, which PostWWWData sends as pid on
					// the next request.
					if(((IDictionary)data).Contains("pid")){
						int pid = command.ReadInt(data["pid"]);
						RoleManager.Instance.roleBaseInfo.id = pid;
					}
                    // The command-specific parse runs after the shared state has been updated.
                    command.PaseData(data);
                    // Only the login reply sets the intervals. lot and nil are read only when hbt
                    // is present.
                    if (cmd == NETCMD.SCMD10000)
                    {
                        if (((IDictionary)data).Contains("hbt")){
                            HEART_BEAT_INTVAL = command.ReadInt(data["hbt"]);
                            LOGOUT_TIME_INTVAL = command.ReadInt(data["lot"]);
                            NOTICE_TIME_INTVAL = command.ReadInt(data["nil"]);
                        }
                        GoodsListManage.Instance.updateTrainGoods(command.trainGoodsList);

						if(((IDictionary)data).Contains("challengeInfo")){
							SCMD59001 scmd = new SCMD59001();
							scmd.PaseData(data);
							ChallengeManager.Instance.UpdateChallengeInfo(scmd);
						}
                    }                    
					// The info text is read before the command is queued and is shown right after.
					string temp = command.ReadInfo(data);
                    // Delivered to OnReceiveServerData on a later tick, and only if receiving is
                    // not paused.
                    PushReviceData(cmd, command);
                    if (temp != string.Empty)
                    {
                        SceneManager.Instance.AlertMessageTip(temp);
                    }
                    
                }
			}
		}
			

		/// <summary>
		/// 连接服务器错误提示
		/// </summary>
		void AlertNetErrorMessage(){

			// Hides the overlay as well, since the failed request never reached the branch that
			// hides it.
			SceneManager.Instance.CurrentSence.ShowWindow ("NetErrorWindow");
			SceneManager.Instance.ShowLoading(false);
		}
		#endregion
		
		/// <summary>
		/// 发起下载StreamingAssets资源协助
		/// </summary>
		/// <param name="routine">Routine.</param>
		public void StartCoroutine(IEnumerator routine)
		{
			// NetManager is a plain class, so its coroutines run on MainManager.
			MainManager.Instance.StartCoroutine(routine);
		}

		/// <summary>
		/// 重置queue
		/// </summary>
		public void Reset(){
			// Clears only the receive and network send queues and the busy flag. The local queue,
			// stopSendData and the cached player snapshot are kept.
			RunHeartBeat (false);
			_netRecivCmdQueue.Clear();
			_netSendCmdQueue.Clear();
			isSending = false;
		}
		public void UnInitialize()
		{

		}	
	}
}
