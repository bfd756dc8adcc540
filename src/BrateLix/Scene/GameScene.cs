/*
 * Base scene class. It waits for Unity's async scene load, then hooks itself to SceneManager and
 * RoleManager events, opens windows and keeps track of the scene's characters until Dispose.
 * Control starts in OnSenceLoading, which is polled each frame through MainManager's update event.
 * When loading ends it calls OnSceneLoaded, which resolves the current chapter and level and
 * subscribes the handlers, and then it raises OnBuildSceneCompleted. Many handlers are empty
 * virtual hooks for subclasses. Windows and characters sit in name- and id-keyed dictionaries, and
 * Dispose clears them together with BaseAIController's static AI target lists.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Scene.Drop;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Scene.Characters.NonLiveThings;
using SDK.Pay;

namespace BrateLix.Scene
{
    /// <summary>
    /// 场景基类：场景加载完成后打开自己的窗口，接收服务器数据
    /// </summary>
    public class GameScene
    {
        /// <summary>
        /// Set to true once OnSenceLoading sees the async load finish, just before OnSceneLoaded
        /// runs.
        /// </summary>
        public bool Loaded;
        /// <summary>
        /// Raised after OnSceneLoaded, so subscribers see a scene whose handlers are already hooked
        /// up.
        /// </summary>
        public DelegateEvent OnBuildSceneCompleted;
        //当前打开的模态窗口
        public List<GameObject> modelWinList = new List<GameObject>();
        //本场景打开的窗口，窗口名为键
        protected Dictionary<string, GameObject> _winDic = new Dictionary<string, GameObject>();

        //场景里的角色，id 为键
        protected Dictionary<int, Character> _monsterDic = new Dictionary<int, Character>();
        /// <summary>
        /// These are the characters that OnNPCDeath and OnPlayerDeath look up; for a missing id
        /// they do nothing.
        /// </summary>
        protected Dictionary<int, Character> _npcDic = new Dictionary<int, Character>();
        protected Dictionary<int, Character> _playerDic = new Dictionary<int, Character>();
        //主角召唤出来的炮台等
        protected Dictionary<int, Character> _robotDic = new Dictionary<int, Character>();
        //主角
        protected Character _player;

        /// <summary>场景类型：-1 开始，0 主城，1 副本，3 挑战，5 新手</summary>
        protected int _sceneType = -1;
        protected CityVO _curCityVO;
        protected MapVO _curMapVO;
        /// <summary>
        /// AddMainPlayer reads the spawn point from this area's playerPos when the player is not
        /// reviving.
        /// </summary>
        protected AreaVO _curArea;
        protected MapCompleteTypeVO _mapCompleteTypeVO;
        //本场景杀死的怪物数
        protected int _skill_monster_num;
        private bool _canNextArea;

        public GameScene()
        {
        }

        #region 属性
        public Character Player { get { return _player; } }
        public int SceneType { get { return _sceneType; } }
        public CityVO CurCityVO { get { return _curCityVO; } }
        public MapVO CurMapVO { get { return _curMapVO; } }
        public AreaVO CurArea { get { return _curArea; } }
        public MapCompleteTypeVO mapCompleteTypeVO { get { return _mapCompleteTypeVO; } }
        public int SkillMonsterNum { get { return _skill_monster_num; } }
        /// <summary>当前区域已打完，可以进下一区域</summary>
        public bool CanNextArea
        {
            get { return _canNextArea; }
            set { _canNextArea = value; }
        }
        #endregion

        /// <summary>
        /// 每帧检查场景是否加载完成
        /// </summary>
        public virtual void OnSenceLoading()
        {
            AsyncOperation async = SceneManager.Instance.LoadingSenceAsync;
            // A null operation counts as loaded, so a scene with no pending async load finishes on
            // its first poll.
            if (async != null && !async.isDone) return;
            // Unhooking here makes the rest of the method run only once. Removing a freshly built
            // delegate works because delegate equality compares the target and the method.
            MainManager.Instance.OnUpdateDelegateEvent -= new DelegateEvent(OnSenceLoading);
            Loaded = true;
            // Network data resumes only now, so commands are not handled before the scene handlers
            // are subscribed in OnSceneLoaded.
            NetManager.Instance.StopReciveData = false; //场景已加载，恢复接收数据
            // OnSceneLoaded runs before the completion event, so subclass windows and
            // subscriptions exist by the time listeners react.
            OnSceneLoaded();
            if (OnBuildSceneCompleted != null)
            {
                OnBuildSceneCompleted();
            }
        }

        /// <summary>
        /// 场景加载完成，由子类打开窗口
        /// </summary>
        public virtual void OnSceneLoaded()
        {
            SceneInfoVo info = SceneManager.Instance.CurSceneInfoVo;
            if (info != null)
            {
                _curCityVO = MapManager.Instance.GetCityVOById(info.cityId);
                // The level is looked up inside the resolved chapter; if the chapter id is
                // unknown, the map stays null and fight calculation is not started.
                _curMapVO = _curCityVO != null ? _curCityVO.GetMapVo(info.id) : null;
                if (_curMapVO != null)
                {
                    //副本：初始化战斗计算（配置已加载）
                    FightCalculate.Start();
                }
            }
            SceneManager sm = SceneManager.Instance;
            // Every subscription here has a matching removal in RemoveSceneEventListent. Calling
            // OnSceneLoaded twice without removing them would register each handler twice.
            sm.OnReceiveServerDataDelegate += new NetManager.ReceiveNetWorkData(OnReceiveServerData);
            sm.OnAddMonsterDelegateEvent += new AddMonsterDelegateEvent(OnAddMonster);
            sm.OnAddNPCDelegateEvent += new AddNPCDelegateEvent(OnAddNPC);
            sm.OnRemoveMonsterDelegateEvent += new RemoveMonsterDelegateEvent(OnRemoveMonster);
            sm.OnMonsterBeginDeathDelegateEvent += new MonsterBeginDeathDelegateEvent(MonsterBeginDeath);
            sm.OnPlayerConjureDelegateEvent += new OnPlayerConjureDelegateEvent(OnPlayerConjure);
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent += new DelegateEvent(OnMainRoleInfoUpdate);
        }

        public virtual void OnReceiveServerData(int cmd, BaseCommand data)
        {
        }

        public virtual void RemoveSceneEventListent()
        {
            SceneManager sm = SceneManager.Instance;
            // Each removal must name the same handler method as the subscription in OnSceneLoaded,
            // or that handler keeps firing after the scene is gone.
            sm.OnReceiveServerDataDelegate -= new NetManager.ReceiveNetWorkData(OnReceiveServerData);
            sm.OnAddMonsterDelegateEvent -= new AddMonsterDelegateEvent(OnAddMonster);
            sm.OnAddNPCDelegateEvent -= new AddNPCDelegateEvent(OnAddNPC);
            sm.OnRemoveMonsterDelegateEvent -= new RemoveMonsterDelegateEvent(OnRemoveMonster);
            sm.OnMonsterBeginDeathDelegateEvent -= new MonsterBeginDeathDelegateEvent(MonsterBeginDeath);
            sm.OnPlayerConjureDelegateEvent -= new OnPlayerConjureDelegateEvent(OnPlayerConjure);
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= new DelegateEvent(OnMainRoleInfoUpdate);
        }

        /// <summary>
        /// 离开场景：去掉监听，关闭本场景的窗口（窗口的 OnClose 去掉自己的监听），忘掉场景里的角色（对象随场景切换销毁；主角留到场景销毁，胜利镜头还在看他）
        /// </summary>
        public virtual void Dispose()
        {
            RemoveSceneEventListent();
            // The loop walks a snapshot of the values, so the dictionary can change while windows
            // close.
            foreach (GameObject win in new List<GameObject>(_winDic.Values))
            {
                // Destroyed window objects compare equal to null in Unity and are skipped.
                BaseWindow window = win != null ? win.GetComponent<BaseWindow>() : null;
                if (window != null) window.Close(true);
            }
            modelWinList.Clear();
            _winDic.Clear();
            // Only the lookup tables are emptied; the objects themselves are not destroyed here,
            // and _player is kept.
            _monsterDic.Clear();
            _npcDic.Clear();
            _playerDic.Clear();
            _robotDic.Clear();
            // These static lists are shared by all AI across scenes. Clearing them stops AI from
            // targeting characters of the scene being left.
            BaseAIController.monsterList.Clear();
            BaseAIController.playerList.Clear();
        }

        public GameObject ShowWindow(string name)
        {
            GameObject go = HUDManager.Instance.ShowWindow(name);
            // A second window opened under the same name replaces the earlier entry.
            _winDic[name] = go;
            return go;
        }

        public GameObject ShowWindow(string name, WindowShowType type)
        {
            return ShowWindow(name);
        }

        /// <summary>
        /// 窗口关闭后去掉记录
        /// </summary>
        public void DelWinWin(GameObject win)
        {
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, GameObject> pair in _winDic)
            {
                // Entries whose objects are already destroyed are dropped too, because Unity
                // treats them as null. For example, after closing window A while B was destroyed
                // elsewhere, both keys go.
                if (pair.Value == null || pair.Value == win) keys.Add(pair.Key);
            }
            // Keys are collected first because a Dictionary cannot be changed while it is being
            // enumerated.
            foreach (string key in keys) _winDic.Remove(key);
        }

        /// <summary>
        /// 去掉已关闭的模态窗口
        /// </summary>
        public void SetWinModel()
        {
            // Closed modal windows come back as destroyed objects, which compare equal to null, so
            // only live ones stay.
            modelWinList.RemoveAll(go => go == null);
        }

        /// <summary>
        /// 提示框
        /// </summary>
        public void AlertMessageBox(AlertMessageType type, string msg, DelegateEvent onOKEvent)
        {
            // The window opened under this name must carry an AlertWindow component; the result is
            // used without a null check.
            AlertWindow win = ShowWindow("AlertWindow").GetComponent<AlertWindow>();
            win.Show(type, msg, onOKEvent);
        }

        public void AlertMessageTip(string msg)
        {
            FontTipsManager.Instance.ShowTip(msg);
        }

        public virtual void CheckBuyCash()
        {
        }

        public virtual void CheckBuyGold()
        {
        }

        public void ShowLoading(bool isShow)
        {
            HUDManager.Instance.ShowLoading(isShow);
        }

        public void SendDataToServer(ushort cmd)
        {
            SendDataToServer(cmd, null);
        }

        public void SendDataToServer(ushort cmd, BaseCommand data)
        {
            NetManager.Instance.SendData(cmd, data);
        }

        #region 支付
        /// <summary>
        /// 付费：交给支付 SDK，SDK 回答已付款才执行 onPaid
        /// </summary>
        public void PayMentCheck(string payId, DelegateEvent onPaid)
        {
            // This overload shows the waiting box by default.
            PayMentCheck(payId, onPaid, true);
        }

        /// <param name="isShowLoading">等待 SDK 回答时显示等待框</param>
        public void PayMentCheck(string payId, DelegateEvent onPaid, bool isShowLoading)
        {
            if (isShowLoading) ShowLoading(true);
            PayManager.Instance.Pay(payId, delegate(bool paid)
            {
                // The waiting box is hidden whatever the SDK answers; onPaid runs only when paid
                // is true.
                if (isShowLoading) ShowLoading(false);
                if (paid && onPaid != null)
                {
                    onPaid();
                }
            });
        }
        #endregion

        #region 场景对象
        /// <summary>
        /// 在场景里放一个预设，没有资源时返回 null
        /// </summary>
        public GameObject AddSenceItem(string path, Vector3 pos, Vector3 rotation, Vector3 scale)
        {
            GameObject go = ResourcesManager.Instance.InstantiateGameObject(path);
            // A missing resource gives null, so callers must check the result before using it.
            if (go == null) return null;
            go.transform.position = pos;
            // Rotation is set in world Euler angles, while scale is local.
            go.transform.eulerAngles = rotation;
            go.transform.localScale = scale;
            return go;
        }

        /// <summary>添加怪物（SceneManager.OnAddMonster），由战斗场景创建</summary>
        public virtual void OnAddMonster(MonsterVo monsterVo)
        {
        }

        /// <summary>添加 NPC，由战斗场景创建</summary>
        public virtual void OnAddNPC(NPCVo npcVo)
        {
        }

        /// <summary>添加其他玩家，由战斗场景创建</summary>
        public virtual void OnAddPlayer(PlayerBaseVo playerVo)
        {
        }

        /// <summary>
        /// 加主角：复活时原地，否则在当前区域的出生点
        /// </summary>
        public virtual void AddMainPlayer()
        {
            Vector3 pos = Vector3.zero;
            // When the player revives and the old body still exists, the player reappears where
            // they died. Otherwise the area's spawn string is parsed, and with no area the origin
            // is used.
            if (SceneManager.Instance.isDeath && _player != null && _player.transform != null)
            {
                pos = _player.transform.position;
            }
            else if (_curArea != null)
            {
                pos = VectorUtils.String2Vet3(_curArea.playerPos);
            }
            AddMainPlayer(pos);
        }

        /// <summary>在 pos 加主角，由战斗场景创建</summary>
        public virtual void AddMainPlayer(Vector3 pos)
        {
        }

        /// <summary>
        /// 主角召唤（技能召唤炮台）：放到玩家一方，记入 _robotDic
        /// </summary>
        public virtual void OnPlayerConjure(MonsterVo vo)
        {
            if (vo == null) return;
            // The id from the data is replaced with a fresh scene id, so two summons from the same
            // data never share a key in _robotDic.
            vo.id = SceneManager.Instance.GetAutoId();
            // The summon starts at full health: maxHp takes whatever hp the data carries.
            vo.maxHp = vo.hp;
            // Tile coordinates become world coordinates; x and y map to X and Z, and the height is
            // the fixed character bottom.
            Vector3 pos = new Vector3(TileUtil.changeXToPixs((int)vo.x), TileUtil.CharacterBottom, TileUtil.changeYToPixs((int)vo.y));
            // The prefab path is the monster prefab folder plus the model id, and vo.scale is
            // applied on all three axes.
            GameObject go = AddSenceItem(ResourcesManager.Monster_Prefab_Path + "/" + vo.modleId, pos, Vector3.zero, Vector3.one * vo.scale);
            if (go == null) return;
            go.name = "Robot_" + vo.id;
            // The summon is tagged and typed as being on the player's side, not as an enemy.
            go.tag = "Player";
            StuttererTD robot = go.AddComponent<StuttererTD>();
            robot.DataVo = vo;
            robot.Id = vo.id;
            robot.NickName = vo.name;
            robot.CharacterType = CharacterType.FRIEND_PLAYER;
            robot.isEnmeny = false;
            // The summon takes the main player's enemy layer and tag so it attacks the same
            // targets; without a player those keep their defaults.
            if (_player != null)
            {
                robot.EnmenyLayer = _player.EnmenyLayer;
                robot.EnmenyTag = _player.EnmenyTag;
            }
            // Stored under its new id so that OnRemoveMonster can find it later.
            _robotDic[vo.id] = robot;
        }
        #endregion

        #region 死亡和移除
        /// <summary>
        /// 怪物开始死亡（SceneManager.MonsterBeginDeath）：记一次击杀，再交给场景处理
        /// </summary>
        private void MonsterBeginDeath(int id)
        {
            // The kill hook runs before the begin-death hook, so a subclass counts the kill before
            // it reacts to the corpse.
            OnMonsterDeath(id);
            OnMonsterBeginDeath(id);
        }

        /// <summary>怪物被击杀（计数由子类做）</summary>
        public virtual void OnMonsterDeath(int id)
        {
        }

        /// <summary>怪物开始死亡，尸体还在场景里</summary>
        public virtual void OnMonsterBeginDeath(int id)
        {
        }

        /// <summary>
        /// 怪物（或召唤物）从场景移除
        /// </summary>
        public virtual void OnRemoveMonster(int id)
        {
            Character character;
            // Monsters are checked first. A monster is also removed from the AI target list and
            // destroyed, while a summon is only unregistered. An id found in neither table is
            // ignored.
            if (_monsterDic.TryGetValue(id, out character))
            {
                _monsterDic.Remove(id);
                BaseAIController.monsterList.Remove(character);
                if (character != null) character.Destroy();
            }
            else if (_robotDic.TryGetValue(id, out character))
            {
                //召唤物自己销毁
                _robotDic.Remove(id);
                BaseAIController.playerList.Remove(character);
            }
        }

        public virtual void OnNPCBeginDeath(int id)
        {
        }

        /// <summary>
        /// NPC 死亡或被采集：从场景移除
        /// </summary>
        public virtual void OnNPCDeath(int id)
        {
            Character character;
            if (_npcDic.TryGetValue(id, out character))
            {
                _npcDic.Remove(id);
                // NPCs are stored in the AI's player-side target list, so they are removed from
                // there before being destroyed.
                BaseAIController.playerList.Remove(character);
                if (character != null) character.Destroy();
            }
        }

        /// <summary>
        /// 玩家死亡：不再是怪物的目标（尸体留在场景里）
        /// </summary>
        public virtual void OnPlayerDeath(int id)
        {
            Character character;
            if (_playerDic.TryGetValue(id, out character))
            {
                // The dead player stays in _playerDic and in the scene; only AI targeting stops.
                BaseAIController.playerList.Remove(character);
            }
        }
        #endregion

        #region 战斗
        /// <summary>暂停/恢复全部 AI</summary>
        public virtual void StoAllAI(bool isStop)
        {
            // One static flag is shared by every AI controller, so this pauses or resumes AI in
            // every scene at once.
            BaseAIController.isStop = isStop;
        }

        public virtual void InitInfo()
        {
        }

        public virtual void StartShowMonster()
        {
        }

        public virtual void ReEnterScence()
        {
        }

        /// <summary>下一区域主角的出生点</summary>
        public virtual Vector3 GetNextAreaPos()
        {
            // The default is the origin; subclasses that support areas return the real spawn
            // point.
            return Vector3.zero;
        }

        /// <summary>特殊怪物死亡的掉落（试用装备、技能等）</summary>
        public virtual void OtherDrop(Character character)
        {
        }

        /// <summary>拾取掉落物</summary>
        public virtual void OnPickupObject(DropItem dropItem)
        {
        }

        /// <summary>还原试用装备前的主武器</summary>
        public virtual void ReStoreWeapon()
        {
        }

        public virtual void CheckTryEquip()
        {
        }

        /// <summary>关卡时间到</summary>
        public virtual void OnGameTimeEnd()
        {
        }

        /// <summary>关卡任务完成</summary>
        public virtual void OnFinishTask()
        {
        }

        public virtual void ShowBossEffect(bool isShow)
        {
        }

        public virtual void SetAutoFlight(bool isAuto)
        {
        }
        #endregion

        #region 主城
        public virtual void OnPlayerLevelUp(int oldLevel, int newLevel)
        {
        }

        /// <summary>主角信息更新（RoleManager.OnMainRoleInfoUpdateDelegateEvent）</summary>
        public virtual void OnMainRoleInfoUpdate()
        {
        }

        public virtual void OnShowLiBao(bool isShowVip, bool isShowDialyCheck)
        {
        }

        public virtual void LockHomeObjectButton(bool isLock)
        {
        }
        #endregion
    }
}
