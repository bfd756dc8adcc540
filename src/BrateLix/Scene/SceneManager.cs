/*
 * Drives scene changes and the scene-level events for monsters and NPCs through one shared
 * singleton. RequestEnterScence stores the previous city and map, records the target ones and
 * sends command 12005. OnReceiveServerData routes the 12005 reply to OnRequestEnterSenceCallBack,
 * which fills the shared _curSceneInfoVo with the scene id, resource id and type and then tells
 * MainManager the scene was entered. LoadSence relies on that resource id: it disposes the old
 * scene, starts the async level load and hooks the new scene into the per-frame update. Monster,
 * NPC and conjure data become value objects with ids from a local counter and are handed to
 * whichever delegate listeners are attached; every other server command is forwarded to an
 * external listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using BrateLix.LocalData;
using BrateLix.Resources;
using BrateLix.Net;
using ReceiveNetWorkData = BrateLix.Net.NetManager.ReceiveNetWorkData;
using BrateLix.Net.Command;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Common;
using BrateLix.Scene.Map;
using BrateLix.Scene.Monster;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;

using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;

using BrateLix.Scene.Weapon;
using BrateLix.Scene.VO.Weapon;

using BralaVio.FightCorpse.VO.Attribute;
namespace BrateLix.Scene
{
    public class SceneManager : BaseManager
    {

        public bool isInMap = false;
        public String loadScenceMsg;
        public string buildScence;     /*预加载场景名字*/
        private SceneInfoVo _curSceneInfoVo; /*当前场景的配置*/
        public bool isLogin = false; //是否登陆
        private bool isLogout = false;
        public GameObject sceneLoadingWnd;
        public bool sceneLoadingRandBG = false;
        private DateTime lastSendDataTime;
        /// <summary>
        /// Assigned from the reply's result only on the success branch, where that result is 1.
        /// </summary>
        private int _currentId;//后台的返回值
        private GameScene currentSence;
        private int _openId;//进入赌场的type
        private Dictionary<int,SceneInfoVo> _senceDic;
        private AsyncOperation _loadingSenceAsync;
        public int reviveCost = 0; //vip原地复活费用
        /// <summary>
        /// Built during type initialization, but its dictionaries and event subscriptions exist
        /// only after Initialize has run.
        /// </summary>
        private static readonly SceneManager _instance = new SceneManager();
        private int _curCityId = 0;//当前对应的城市id
        private int _curMapId = 0;//当前对应的地图id
        /// <summary>
        /// _preCityId and _preMapId hold the city and map that were current before the most recent
        /// RequestEnterScence.
        /// </summary>
        private int _preCityId;
        private int _preMapId;

        private LoadingSenceProgressDelegateEvent _onLoadingSenceProgressDelegateEvent;
        private AddMonsterDelegateEvent _addMonsterDelegateEvent;
        private AddNPCDelegateEvent _addNPCDelegateEvent;
        private OnPlayerConjureDelegateEvent _onPlayerConjureDelegateEvent;
        private RemoveMonsterDelegateEvent _onRemoveMonsterDelegateEvent;
        private MonsterBeginDeathDelegateEvent _onMonsterBeginDeathDelegateEvent;

        private DelegateEvent _intoSenceFailedDelegateEvent;
        private ReceiveNetWorkData _onReceiveServerData;

        private WeaponManager _weaponManager;

        public Dictionary<int, List<AttributeVo>> PlayerAddBuff;
        public UpdateEquipEvent UpdateEquip;
        public bool isBack;
        public bool isDeath;
        /// <summary>
        /// dropList, tdropList and overDropList are replaced wholesale by the lists in each
        /// successful 12005 reply.
        /// </summary>
        public List<int> dropList = new List<int>();
        public List<TDropVO> tdropList = new List<TDropVO>();
        public List<TDropVO> overDropList = new List<TDropVO>();

        public int CurCityId
        {
            get { return _curCityId; }
            set { _curCityId = value; }
        }
        public int CurMapId
        {
            get { return _curMapId; }
            set { _curMapId = value; }
        }
        public int PreCityId
        {
            get { return _preCityId; }
            set { _preCityId = value; }
        }
        public int openId
        {
            get { return _openId; }
            set { _openId = value; }
        }
        public int PreMapId
        {
            get {
                return _preMapId;
            }
            set { _preMapId = value; }
        }
        public Dictionary<int, SceneInfoVo> senceDic
        {
            get { return _senceDic; }
            set { _senceDic = value; }
        }
        public AsyncOperation LoadingSenceAsync
        {
            get { return _loadingSenceAsync; }
            set { _loadingSenceAsync = value; }
        }

        public LoadingSenceProgressDelegateEvent OnLoadingSenceDelegateEvent
        {
            get { return _onLoadingSenceProgressDelegateEvent; }
            set { _onLoadingSenceProgressDelegateEvent = value; }
        }

        public int CurrentId
        {
            get { return _currentId; }
            set { _currentId = value; }
        }

        public SceneInfoVo CurSceneInfoVo
        {
            get { return _curSceneInfoVo; }
            set { _curSceneInfoVo = value; }
        }


        public WeaponManager WeaponManager
        {
            get { return _weaponManager; }
            set { _weaponManager = value; }
        }

        /*地图的fubenlevel*/
        private int _curFubenLevel;

        public int CurFubenLevel {
            get { return _curFubenLevel; }
            set { _curFubenLevel = value; }
        }
        public static SceneManager Instance
        {
            get
            {
                return _instance;
            }
        }

        public GameScene CurrentSence
        {
            get { return currentSence; }
            set { currentSence = value; }
        }

        public DelegateEvent IntoSenceFailedDelegateEvent
        {
            get { return _intoSenceFailedDelegateEvent; }
        }

        public ReceiveNetWorkData OnReceiveServerDataDelegate
        {
            get { return _onReceiveServerData; }
            set { _onReceiveServerData = value; }
        }
        public AddMonsterDelegateEvent OnAddMonsterDelegateEvent
        {
            get { return _addMonsterDelegateEvent; }
            set { _addMonsterDelegateEvent = value; }
        }
        public AddNPCDelegateEvent OnAddNPCDelegateEvent
        {
            get { return _addNPCDelegateEvent; }
            set { _addNPCDelegateEvent = value; }
        }
        public RemoveMonsterDelegateEvent OnRemoveMonsterDelegateEvent
        {
            get { return _onRemoveMonsterDelegateEvent; }
            set { _onRemoveMonsterDelegateEvent = value; }
        }
        public MonsterBeginDeathDelegateEvent OnMonsterBeginDeathDelegateEvent
        {
            get { return _onMonsterBeginDeathDelegateEvent; }
            set { _onMonsterBeginDeathDelegateEvent = value; }
        }

        public OnPlayerConjureDelegateEvent OnPlayerConjureDelegateEvent
        {
            get { return _onPlayerConjureDelegateEvent; }
            set { _onPlayerConjureDelegateEvent = value; }
        }
        /// <summary>
        /// The scene dictionary is created before LoadConfig, and _curSceneInfoVo must exist before
        /// any 12005 reply arrives, because the callback writes into it. UnInitialize removes these
        /// same handlers using new delegate instances; that works because delegate equality
        /// compares target and method.
        /// </summary>
        public override void Initialize()
        {

            currentSence = null;
            _senceDic = new Dictionary<int, SceneInfoVo>();
            LoadConfig();
            _curSceneInfoVo = new SceneInfoVo();
            NetManager.Instance.OnReceiveServerData += new ReceiveNetWorkData(OnReceiveServerData);
            MainManager.Instance.OnGameBackHomeDelegateEvent += new DelegateEvent(OnGameBackHome);
            MainManager.Instance.OnGameComeBackDelegateEvent += new DelegateEvent(OnGameComeBack);
            base.Initialize();
        }

        public override void OnStartGame()
        {

            // Removes this handler from the game-start event, so later game-start broadcasts no
            // longer reach it.
            MainManager.Instance.OnGameStartDelegateEvent -= new DelegateEvent(OnStartGame);
        }
        public void LoadConfig()
        {

        }


        /// <summary>
        /// create scence loading object
        /// </summary>
        public virtual void ShowLoading(bool isShow)
        {
            // Toggles the HUD's loading indicator, which is separate from the scene loading window
            // managed by the overload below.
            HUDManager.Instance.ShowLoading(isShow);
        }
        /// <summary>
        /// Creates the loading window only once and reactivates the same object on later calls.
        /// </summary>
        public virtual void ShowLoading()
        {
            if (sceneLoadingWnd == null)
            {
                sceneLoadingWnd = HUDManager.Instance.ShowModelWindow("SceneLoadingWnd");
            }
            else
            {
                sceneLoadingWnd.SetActive(true);
            }
        }
        /// <summary>
        /// destoy scence loading object
        /// </summary>
        public virtual void HideLoading()
        {
            if (sceneLoadingWnd != null)
            {
                ResourcesManager.Instance.DestoryGameObject(sceneLoadingWnd);
                sceneLoadingWnd = null;
            }
        }



        /// <summary>
        /// True only when the window exists and is active in the hierarchy.
        /// </summary>
        public bool SceneLoadingShowing()
        {
            return sceneLoadingWnd != null && sceneLoadingWnd.activeInHierarchy;
        }

       

        /// <summary>
        /// load last sence
        /// </summary>
        /// <returns></returns>
        public IEnumerator LoadSence(GameScene gameSence)
        {
            ShowLoading();
            LoadingSenceProgres(loadScenceMsg, 0);
            DisposeSence();

            currentSence = gameSence;
            currentSence.Loaded = false;
            currentSence.OnBuildSceneCompleted += new DelegateEvent(OnBuildSceneCompleted);

            // _curSceneInfoVo.resId must already have been set by OnRequestEnterSenceCallBack; for
            // scene id 100 it is the string "100".
            this._loadingSenceAsync = Application.LoadLevelAsync(_curSceneInfoVo.resId);
            // From here on the new scene's OnSenceLoading runs on every MainManager update tick.
            MainManager.Instance.OnUpdateDelegateEvent += new DelegateEvent(currentSence.OnSenceLoading);

            UnityEngine.Resources.UnloadUnusedAssets();
            yield return 0;
        }
        /// <summary>
        /// 加载场景进度消息返回
        /// </summary>
        /// <param name="txtMessage"></param>
        /// <param name="percent"></param>
        public void LoadingSenceProgres(String txtMessage, int percent)
        {
            // Without a progress listener the report is dropped.
            if (_onLoadingSenceProgressDelegateEvent != null)
            {
                _onLoadingSenceProgressDelegateEvent(txtMessage, percent);
            }

        }

        public void OnBuildSceneCompleted()
        {
            HideLoading();
        }

        /// <summary>
        /// Reverses the subscriptions made in Initialize, disposes any current scene and drops the
        /// scene dictionary. Initialize must run again before the manager is used.
        /// </summary>
        public void UnInitialize()
        {
            NetManager.Instance.OnReceiveServerData -= new ReceiveNetWorkData(OnReceiveServerData);
            MainManager.Instance.OnGameBackHomeDelegateEvent -= new DelegateEvent(OnGameBackHome);
            MainManager.Instance.OnGameComeBackDelegateEvent -= new DelegateEvent(OnGameComeBack);
            DisposeSence();
            if (_senceDic != null) _senceDic.Clear();
            _senceDic = null;
        }
        /// <summary>
        /// 销毁当前场景
        /// </summary>
        public void DisposeSence()
        {
            // The null check and the reset to null make repeated calls harmless.
            if (currentSence != null)
            {
                currentSence.Dispose();
                currentSence = null;

            }
        }

        /// <summary>
        /// Expects a current scene to exist, because currentSence is dereferenced directly.
        /// </summary>
        public void clearData()
        {
            currentSence.RemoveSceneEventListent();
        }

        /// <summary>
        /// Starts at 100 and is reset to 100 on every successful scene entry, so the first id
        /// handed out in a scene is 101.
        /// </summary>
        private int curAutoMonsterId = 100;

        /// <summary>
        /// Increments and then returns the counter: from 100 the calls yield 101, 102 and so on.
        /// Monsters and NPCs draw from this same sequence, so their ids never collide within a
        /// scene.
        /// </summary>
        public int GetAutoId()
        {
            curAutoMonsterId++;
            return curAutoMonsterId;
        }

        /// <summary>
        /// recive all server data
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Command 12005 is handled here and 15606 is deliberately swallowed. Any other command
            // goes to the external listener, or is dropped when none is attached.
            switch (cmd)
            {
                case 12005:
                    this.OnRequestEnterSenceCallBack((SCMD12005)data);
                    break;
                case 15606:
                    break;
                default:
                    if (_onReceiveServerData != null)
                    {
                        _onReceiveServerData.Invoke(cmd, data);
                    }
                    break;

            }
        }

        /// <summary>
        /// EnterNewStepScence and EnterHomeScence request fixed map ids, 603 and 100, with city id
        /// 0.
        /// </summary>
        public void EnterNewStepScence()
        {
            RequestEnterScence(0, 603);
        }

        public void EnterHomeScence()
        {
            RequestEnterScence(0, 100);
        }



        /// <summary>
        /// The current ids are copied to the previous ones before being overwritten, and the new
        /// ids are stored before the reply arrives, so the callback resolves the map through
        /// _curCityId. The request also carries _curFubenLevel as its model field.
        /// </summary>
        public void RequestEnterScence(int cityId,int mapId)
        {
            ShowLoading(true);

            _preCityId = _curCityId;
            _preMapId = _curMapId;
            _curCityId = cityId;
            _curMapId = mapId;
            CCMD12005 cmd = new CCMD12005();
            cmd.cityId = cityId;
            cmd.mapId = mapId;
            cmd.model = _curFubenLevel;

            NetManager.Instance.SendData((ushort)12005, cmd);
        }

        /// <summary>
        /// Re-sends the current ids, which also overwrites the previous ids with them. For example,
        /// with current 1/5 and previous 2/3, the result is previous 1/5 and current 1/5.
        /// </summary>
        public void ReEnterScence()
        {
            RequestEnterScence(_curCityId, _curMapId);
        }
        /// <summary>
        /// 切场景请求返回
        /// </summary>
        /// <param name="data"></param>
        private void OnRequestEnterSenceCallBack(SCMD12005 data)
        {
            if (MainManager.Instance.gameState != GameState.ENTER_SENCE)
            {
                MainManager.Instance.gameState = GameState.ENTER_SENCE;
                if (MainManager.Instance.OnGameStartDelegateEvent != null)
                {
                    MainManager.Instance.OnGameStartDelegateEvent();
                }
            }

            if (data.result == 1)
            {
				clearData();
                reviveCost = data.reviveCost;
                _currentId = data.result;

                _curSceneInfoVo.cityId = _curCityId;
                _curSceneInfoVo.id = data.sceneid;

                // Scene id 100 is resolved without a map lookup. Any other id is resolved through
                // the current city's map entry, whose resid and type are copied.
                if ( _curSceneInfoVo.id == 100)
                {
                    _curSceneInfoVo.resId = "100";
                    _curSceneInfoVo.type = 0;
                }
                else
                {
                    CityVO vo = MapManager.Instance.GetCityVOById(_curCityId);
                   
                    // Instance.CurSceneInfoVo is the same object as _curSceneInfoVo, because this
                    // class is a singleton.
                    MapVO _tempData = vo.GetMapVo(Instance.CurSceneInfoVo.id);
                    _curSceneInfoVo.resId = _tempData.resid.ToString();
					_curSceneInfoVo.type = _tempData.type;
                }

                
                this.dropList = data.dropList;
				this.tdropList = data.tdropList;
				this.overDropList = data.overDropList;
                // Resetting the counter here makes the id sequence restart in each newly entered
                // scene.
                curAutoMonsterId = 100;
                NetManager.Instance.StopReciveData = true;
                MainManager.Instance.OnEntedSence(_curSceneInfoVo.id, _curSceneInfoVo.type);
            }
        }
        /// <summary>
        /// 获取怪物数据
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        public SCMD12007 GetMonsterData(int typeId)
        {
            SCMD12007 node = new SCMD12007();
            node.c_typeId = typeId;
            node.d_hp = node.f_hp_lim = 100;
            node.e_mp = node.g_mp_lim = 100;
            return node;
        }

        public void OnAddMonsterByTypeID(int typeId,Vector2 pos)
        {
            SCMD12007 node = GetMonsterData(typeId);
            // The casts to ushort drop the fraction, so 12.7 becomes 12. Coordinates are expected
            // to fall within 0 to 65535.
            node.a_x = (ushort)pos.x;
            node.b_y = (ushort)pos.y;
            OnAddMonster(node);
        }

        public void OnAddMonster(SCMD12007 monsterNode)
        {
            OnAddMonster(monsterNode, true);
        }


        /// <summary>
        /// A type and level with no value object is ignored silently. maxHp is taken from the
        /// looked-up hp, and the position is copied from the node. Nodes from GetMonsterData carry
        /// the default h_lev.
        /// </summary>
        private void OnAddMonster(SCMD12007 monsterNode, bool showBirth)
        {
            /**服务器传来的怪物角色数据里有自动生成的唯一GUID,自动生成的ID 生成方法将存在重复，所以自已生成一个唯一ID*/
            MonsterVo data = null;
            data = MonsterManager.Instance.GetMonsterVo(monsterNode.c_typeId, monsterNode.h_lev);
            if (data == null)
            {
                return;
            }
            data.id = GetAutoId();
            data.maxHp = data.hp;
            data.x = monsterNode.a_x;
            data.y = monsterNode.b_y;
            if (_addMonsterDelegateEvent != null)
            {
                _addMonsterDelegateEvent(data);
            }
        }

        /// <summary>
        /// 召唤怪物
        /// </summary>
        /// <param name="data"></param>
        public void OnPlayerConjure(SCMD20022 data)
        {
            MonsterVo vo = MonsterManager.Instance.GetMonsterVo(data.a_id, data.level);
            if (_onPlayerConjureDelegateEvent != null)
            {
                vo.x =data.a_x;
                vo.y = data.a_y;
                _onPlayerConjureDelegateEvent(vo);
            }
        }

        /// <summary>
        ///  怪物开始死亡,怪物状态需要改变，但是怪物不在这一帧移除
        /// </summary>
        /// <param name="id"></param>
        public void MonsterBeginDeath(int id)
        {
            if (_onMonsterBeginDeathDelegateEvent != null)
            {
                _onMonsterBeginDeathDelegateEvent(id);
            }
        }

        /// <summary>
        /// 删除怪物
        /// </summary>
        /// <param name="id"></param>
        public void RemoveMonster(int id)
        {
            if (_onRemoveMonsterDelegateEvent != null)
            {
                _onRemoveMonsterDelegateEvent(id);
            }
        }


        /// <summary>
        /// add npc
        /// </summary>
        /// <param name="monsterNode"></param>
        public void OnAddNPC(SCMD12007 monsterNode)
        {

            NPCVo data = null;
            data = BrateLix.Scene.Monster.NPCManager.Instance.GetNPCVo(monsterNode.c_typeId);
            if (data == null)
            {
                return;
            }

            data.id = GetAutoId();
            data.maxHp = data.hp;
            data.x = monsterNode.a_x;
            data.y = monsterNode.b_y;
            data.rotation = monsterNode.rotation;
            if (_addNPCDelegateEvent != null)
            {
                _addNPCDelegateEvent(data);
            }
        }
     

        /// <summary>
        /// Sends command 30000 and hides the HUD indicator right after sending, not when a reply
        /// comes back.
        /// </summary>
        public void OnPayCallBack(int id, string paykey, string security)
        {
            CCMD30000 data=new CCMD30000();
            data.id = id;
            data.paykey = paykey;
            data.security = security;
            SendDataToServer(30000, data);
            HUDManager.Instance.ShowLoading(false);
        }

        void OnGameComeBack()
        {
        }
        /// <summary>
        /// game will backToHome
        /// </summary>
        void OnGameBackHome()
        {
        }


        /// <summary>
        /// on logout show logout message box
        /// </summary>
        public void OnLogout()
        {
            if ((!isLogout) && (isLogin))
            {
                Net.NetManager.Instance.RunHeartBeat(false);
                currentSence.AlertMessageBox(AlertMessageType.OK, LanguageManager.Instance.GetValueByKey("LOGOUT_MESSAGE"), new DelegateEvent(DoLogout));
            }
        }
      
        /// <summary>
        /// on logout
        /// </summary>
        public void DoLogout()
        {
            isLogout = false;
            MainManager.Instance.ResumeGame();
            Net.NetManager.Instance.Reset();
            MainManager.Instance.Logout();
        }
    }
}
