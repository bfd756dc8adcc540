/*
 * Runs a single-player dungeon scene. On load it reads the current city, map, area and difficulty,
 * and builds the HUD windows, the camera, the player and any fighting friends. It then spawns
 * monsters wave by wave from callbacks registered on MainManager's fixed update. Progress lives in
 * four counters: the area number, the next wave number, the entry index inside the wave and the
 * count spawned for that entry. Every monster death goes through OnMonsterBeginDeath into
 * CheckNextStep, which fetches the next wave, opens the exit gate to the next area, or ends the
 * run according to the map's completion type. Trial weapons and skills are rolled into tryEquipDic
 * at load, dropped by monsters of type 6 or 7, and swapped onto the player's stats on pickup.
 */
#region 命名空间
using UnityEngine;
using System.Collections.Generic;
using BrateLix.Scene;
using BrateLix.Scene.Monster;
using BrateLix.Resources;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.Map;
using BrateLix.Scene.Componets;
using BrateLix.Scene.Shop;
using BrateLix.Local;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.Scene.Characters.Monster;
using BralaVio.FightCorpse.Scene.Characters.Props;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.Characters.NPC;
using BralaVio.FightCorpse.Scene.Characters.OtherPlayer;
using BrateLix.Net;
using BralaVio.FightCorpse.Audio;
using BrateLix.Scene.VO;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Scene.Drop;
using BrateLix.Scene.Skill;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Global;
using BrateLix.Scene.VO.achievement;
using BrateLix.Scene.Collect;
using BrateLix.Scene.Mail;
using BrateLix.Scene.Pet;
using BralaVio.FightCorpse.Scene.Animations.Monster;
using BralaVio.FightCorpse.Scene.Automatism;
using BrateLix.Scene.Levy;
using BrateLix.Scene.Function;
using BrateLix.Scene.Team;
using BralaVio.FightCorpse.Scene.CameraSence;
using BrateLix.Scene.CameraControll;
using BrateLix.Scene.VO.hongbao;
using BrateLix.Scene.VO.hunyin;
using BralaVio.FightCorpse.Scene.Effect;
using BralaVio.FightCorpse.Configs;
using BrateLix.HUD;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.VO.Role;
#endregion

namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// GameScene subclass that owns the wave, area and trial-equipment state for one run. Most
    /// members use mControlPanelWindow, mJoystick and _player without null checks, so they expect
    /// OnSceneLoaded to have run and Dispose not to have run yet.
    /// </summary>
    public class NGameSence : GameScene
    {
        #region 变量
        /// <summary>
        /// HUD panel fetched in OnSceneLoaded. It also anchors the background music, so TaskFailed
        /// and SubmitFuben stop the sound on this same GameObject.
        /// </summary>
        protected ControlPanelWindow mControlPanelWindow;
        protected Joystick mJoystick;
        private GameObject cameraGo;
        /// <summary>
        /// Guards TaskFailed and OnFinishTask so each runs its body at most once per life.
        /// AddMainPlayer clears it, and the main player's death sets it.
        /// </summary>
        private bool isGameOver = false;
        #endregion

        public NGameSence() { }

        #region 定义属性
        /// <summary>
        /// Monster entries of the wave in progress, filled by GetNextWaveMonster; MakeMonster walks
        /// them in order by _curWaveMonsterIndex.
        /// </summary>
        protected List<AreaMonsterVO> _curWaveMonsterVOList;
        protected List<AreaMonsterVO> _curWaveNPCVOList;
        /// <summary>
        /// The entry MakeMonster is currently spawning from. Null means the loaded wave had no
        /// monster entries, and MakeMonster and CheckNextStep both treat that as "nothing left to
        /// spawn".
        /// </summary>
        protected AreaMonsterVO _curAreaMonsterVO;
        private GameObject mArrow;
        /// <summary>
        /// Exposes _curMonsterTimes, which holds the number of the next wave to fetch rather than
        /// the wave in progress, because GetNextWaveMonster increments it after loading. Example:
        /// right after wave 1 is loaded it reads 2, and an area with totalTimes 3 is out of waves
        /// once it reads 4.
        /// </summary>
        public int CurMonsterTimes
        {
            get { return _curMonsterTimes; }
            set
            {
                _curMonsterTimes = value;
            }
        }

        #endregion
        /// <summary>
        /// Holds the boss mask while ShowBossEffect(true) is active. Hiding destroys it and sets it
        /// to null, so the next show builds a fresh one.
        /// </summary>
        private GameObject mBossEffectMask;
        /// <summary>
        /// 第N波怪循环
        /// </summary>
        protected int _curMonsterTimes;
        /// <summary>
        /// 第N个区域
        /// area-wave-monsterIndex-count
        /// </summary>
        protected int _curAreaCount;
        /// <summary>
        /// 当前波的第N个怪
        /// </summary>
        protected int _curWaveMonsterIndex;
        /// <summary>
        /// 当前波第N个怪生成的个数
        /// </summary>
        protected int _curWaveMonsterCount;
        private float lastAreaTime = 0;

        /// <summary>
        /// 最后一次生成怪的时间
        /// </summary>
        private float lastMakeMonsterTime = 0;

        /// <summary>
        /// Created lazily by the first ShowSceneMessage call and reused for every later message.
        /// </summary>
        private EnterAreaWin enterAreaWin;
        /// <summary>
        /// The trial weapon currently equipped, or null while the main weapon is in use.
        /// OnPickupObject and ReStoreWeapon read it to decide which weapon's stats to take off the
        /// player.
        /// </summary>
        private WeaponDropVO curTryWeapon;
        /// <summary>
        /// Maps each spawned monster id to its mid. It is created on the first monster and
        /// overwritten when an id is reused.
        /// </summary>
        private Dictionary<int, int> _dicMonsterIds;
        /// <summary>
        /// When true, ReEnterScence and OnGotoNextArea clear DropManager's drops.
        /// </summary>
        protected bool isCleanGold = true;
        /// <summary>
        /// Monsters that have begun dying. They are moved here out of _monsterDic so live-monster
        /// counts and the arrow ignore them while the corpse stays in the scene; OnRemoveMonster
        /// destroys and removes them.
        /// </summary>
        protected Dictionary<int, Character> _removeMonsterDic = new Dictionary<int, Character>();

        #region 第一次进入场景
        /// <summary>
        /// 第一次进入副本
        /// </summary>
        public override void OnSceneLoaded()
        {
            // The base class loads first; everything below reads the current scene info from
            // SceneManager.
            base.OnSceneLoaded();

            // A scene info type of exactly 2 turns on PvP fight calculation; any other type turns
            // it off.
            FightCalculate.isPvP = BrateLix.Scene.SceneManager.Instance.CurSceneInfoVo.type == 2;
            this._sceneType = 1;
            this._curCityVO = MapManager.Instance.GetCityVOById(BrateLix.Scene.SceneManager.Instance.CurSceneInfoVo.cityId);
            this._curMapVO = this._curCityVO.GetMapVo(BrateLix.Scene.SceneManager.Instance.CurSceneInfoVo.id);
            this._mapCompleteTypeVO = MapManager.Instance.GetMapCompleteTypeVO(this._curMapVO.completeType);
            // For scene type 3 the map resource id in Coefficient keeps its previous value.
            // OnAddMonster appends that id to monster skin material names.
            if (BrateLix.Scene.SceneManager.Instance.CurSceneInfoVo.type != 3)
            {
                Coefficient.Instance.MapResId = this._curMapVO.resid.ToString();
            }
            // isBack is false only for maps 101, 102 and 103 in city 1, and true for every other
            // map.
            if (this._curCityVO.id == 1)
            {
                if (this._curMapVO.id == 101 || this._curMapVO.id == 102 || this._curMapVO.id == 103)
                {
                    BrateLix.Scene.SceneManager.Instance.isBack = false;
                }
                else
                {
                    BrateLix.Scene.SceneManager.Instance.isBack = true;
                }
            }
            else
            {
                BrateLix.Scene.SceneManager.Instance.isBack = true;
            }
            // Areas are numbered from 1. The door is found by name and may be null; ShowArrow and
            // ShowExitGate both check for that.
            this._curAreaCount = 1;
            this._curArea = this._curMapVO.GetAreaVO(_curAreaCount);
            doorObj = GameObject.Find(_curArea.doorname);
            //第一波怪
            this._curMonsterTimes = 1;
            // Difficulty picks the level bonus and the drop table: 1 adds 0 and uses dropid, 2
            // adds middle and uses dropid1, 3 adds difficult and uses dropid2. Any other value
            // leaves addLevel at 0 and dropId unchanged. MakeMonster adds addLevel to each entry's
            // level, so an entry of level 5 with middle 3 spawns at level 8.
            switch (BrateLix.Scene.SceneManager.Instance.CurFubenLevel)
            {
                case 1:
                    this.addLevel = 0;
                    DropManager.Instance.dropId = _curMapVO.dropid;
                    break;
                case 2:
                    this.addLevel = this._curMapVO.middle;
                    DropManager.Instance.dropId = _curMapVO.dropid1;
                    break;
                case 3:
                    this.addLevel = this._curMapVO.difficult;
                    DropManager.Instance.dropId = _curMapVO.dropid2;
                    break;
                default:
                    break;
            }

            // The panel and joystick are fetched before the player is created, because
            // AddMainPlayer calls ResetPlayerInfoBar, PlayerShow, HideCD and ResetSkill on them.
            GameObject controlPanel = this.ShowWindow("ControlPanelWindow");
            mControlPanelWindow = controlPanel.GetComponent<ControlPanelWindow>();
            GameObject joystickPanel = this.ShowWindow("Joystick");
            mJoystick = joystickPanel.GetComponent<Joystick>();
            // The camera offset is parsed from the first area's cameraoffset string;
            // OnGotoNextArea reapplies it for each new area. Shake effects are routed to this
            // camera's transform.
            cameraGo = ResourcesManager.Instance.InstantiateGameObject("Prefab/Camera");
            CameraFollow cameraFollow = cameraGo.GetComponent<CameraFollow>();
            Vector3 cameraOffset = VectorUtils.String2Vet3(this._curArea.cameraoffset);
            cameraFollow.lookAtOffset = 1;
            cameraFollow.SetPosition(cameraOffset);
            CameraShakeManager.Instance.SetCamera(cameraGo.transform);
            cameraGo.AddComponent<EffectCameraControll>();
            // Adds iTween's full-screen fade layer, then fades from fully opaque to clear over one
            // second.
            iTween.CameraFadeAdd();
            iTween.CameraFadeFrom(1, 1f);

            //添加寻路箭头
            mArrow = ResourcesManager.Instance.InstantiateEffect("xunlujiantou", Vector3.zero);

            // The order matters. Trial drops must exist before any type 6 or 7 monster can die and
            // reach OtherDrop. The player must exist before InitInfo loads wave 1, because MakeNPC
            // and MakeMonster place entries without a fixed position around _player. AddMainPlayer
            // clears BaseAIController.playerList, so friends are added after it.
            MakeTryEquip();

            AddProps();
            AddMainPlayer();
            AddFriend();
            InitInfo();
            StoAllAI(false);
            // Background music starts only if the panel is active in the hierarchy, and it is
            // attached to the panel's GameObject.
            if (mControlPanelWindow.gameObject.activeInHierarchy)
            {
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(_curMapVO.bgSound), mControlPanelWindow.gameObject);
            }
            DropManager.Instance.Reset();
        }

        /// <summary>
        /// Starts the first wave and registers the per-frame callbacks before the base
        /// initialisation runs.
        /// </summary>
        public override void InitInfo()
        {
            this.StartShowMonster();
            base.InitInfo();
        }

        /// <summary>
        /// 开始刷怪
        /// </summary>
        public override void StartShowMonster()
        {
            // Loads wave 1 and advances the wave counter. MakeMonster is hooked to fixed update
            // only when this first wave has at least one monster entry, while ShowArrow is always
            // hooked. TaskFailed, OnFinishTask and Dispose unhook both.
            this.GetNextWaveMonster();
            if (this._curWaveMonsterVOList != null && this._curWaveMonsterVOList.Count > 0)
            {
                MainManager.Instance.OnFixedUpdateDelegateEvent += new DelegateEvent(MakeMonster);
            }
            MainManager.Instance.OnFixedUpdateDelegateEvent += ShowArrow;
            // BossAppear is registered here and removed in Dispose.
            DelegateFuben.Instance.AddToAppear(BossAppear);
            // Fills the localized "areaTip" template by replacing %name% with the map name and
            // %area% with the area id, and shows it after a one-second delay.
            this.ShowSceneMessage(LanguageManager.Instance.GetValueByKey("areaTip").Replace("%name%", this._curMapVO.name).Replace("%area%", this._curArea.id.ToString()), 1);
            FightCalculate.Reset();
        }



        /// <summary>
        /// 显示场景消息
        /// </summary>
        /// <param name="msg">消息</param>
        public virtual void ShowSceneMessage(string msg)
        {
            // Shows immediately for the default 1.3 seconds.
            this.ShowSceneMessage(msg, 0, 1.3f);
        }

        /// <summary>
        /// 显示场景消息
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="delay">显示时间延迟</param>
        public virtual void ShowSceneMessage(string msg, float delay)
        {
            // Uses the default 1.3-second display time with the given delay.
            this.ShowSceneMessage(msg, delay, 1.3f);
        }

        /// <summary>
        /// 显示场景消息
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="delay">显示时间延迟</param>
        /// <param name="showTime">显示时长</param>
        public virtual void ShowSceneMessage(string msg, float delay, float showTime)
        {
            // The window is created on first use and cached, so repeated messages reuse one
            // EnterAreaWin.
            if (enterAreaWin == null)
            {
                GameObject enterarea = this.ShowWindow("EnterAreaWin");
                enterAreaWin = enterarea.GetComponent<EnterAreaWin>();
            }
            enterAreaWin.SetMessage(msg, delay, showTime);
        }
        #endregion

        #region 重返场景
        /// <summary>
        /// 重返场景
        /// </summary>
        public override void ReEnterScence()
        {
            // Restarts the run from area 1, wave 1 with a new player. This method does not clear
            // _monsterDic, and MakeMonster stays hooked from the first load.
            if (isCleanGold)
            {
                DropManager.Instance.Clean();
            }
            // The old player is destroyed before its replacement is built.
            this._player.Destroy();
            this._curCityVO = MapManager.Instance.GetCityVOById(SceneManager.Instance.CurSceneInfoVo.cityId);
            this._curMapVO = this._curCityVO.GetMapVo(SceneManager.Instance.CurSceneInfoVo.id);
            this._curAreaCount = 1;
            this._curArea = this._curMapVO.GetAreaVO(_curAreaCount);
            //第一波怪
            this._curMonsterTimes = 1;
            // Loads wave 1 of area 1 and leaves _curMonsterTimes at 2.
            GetNextWaveMonster();
            AddMainPlayer();
            FightCalculate.Reset();
        }
        #endregion

        #region 创建怪物
        /// <summary>
        /// 添加怪物
        /// </summary>
        /// <param name="monsterVo"></param>
        public override void OnAddMonster(MonsterVo monsterVo)
        {
            // Null VOs and prefabs that fail to load are ignored, and nothing is registered for
            // them.
            if (monsterVo == null)
            {
                return;
            }
            // Any non-prop with retime above 0 starts at height -10 instead of
            // TileUtil.CharacterBottom. The same retime test sets isShowBirth further down.
            float z = TileUtil.CharacterBottom;
            if (monsterVo.type != 4 && monsterVo.retime > 0)
            {
                z = -10f;
            }
            // VO x and y are tile coordinates converted to scene units; the VO's y becomes the
            // world z axis.
            Vector3 pos = new Vector3(TileUtil.changeXToPixs((int)monsterVo.x), z, TileUtil.changeYToPixs((int)monsterVo.y));
            Character monsterCharacter = null;
            GameObject go = null;
            go = this.AddSenceItem(ResourcesManager.Monster_Prefab_Path + "/" + monsterVo.modleId, pos, Vector3.zero,   Vector3.one * (monsterVo.scale));
            if (go == null)
            {
                return;
            }
            // Every skinned mesh gets the material named skinId, an underscore, then the map
            // resource id. Example: skinId 12 on map resource 3 loads "12_3".
            SkinnedMeshRenderer[] meshs = go.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer mesh in meshs)
            {
                mesh.renderer.material = ResourcesManager.Instance.LoadMaterial(monsterVo.skinId + "_" + Coefficient.Instance.MapResId);
            }
            // Type 4 becomes a prop. Props are never put into _monsterDic, so they do not count
            // toward wave clearing, live-monster checks or the arrow.
            if (monsterVo.type == 4)
            {
                monsterCharacter = go.AddComponent<PropsCharacter>();
                monsterCharacter.DataVo = monsterVo;
                // hp and maxHp both come from the VO's hp, so every spawn starts at full health.
                monsterCharacter.DataVo.hp = monsterVo.hp;
                monsterCharacter.DataVo.maxHp = monsterVo.hp;
                monsterCharacter.Id = monsterVo.id;
                go.name = "Props_" + monsterVo.id;
                go.tag = "Props";
                monsterCharacter.CharacterType = CharacterType.PROPS;
                monsterCharacter.isEnmeny = true;
                monsterCharacter.NickName = monsterVo.name;
            }
            else
            {
                #region monster
                go.name = "Monster_" + monsterVo.id;
                go.tag = "Monster";
                // Type 1 is the boss. It is kept in boss for BossAppear, triggers the map's boss
                // sound, and opens the boss health bar.
                if (monsterVo.type == 1)
                {
                    monsterCharacter = go.AddComponent<RugbyBoss>();
                    this.boss = monsterVo;
                    AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(_curMapVO.bossAppear), mControlPanelWindow.gameObject);
                    mControlPanelWindow.ShowBossBlood(monsterVo);
                }
                else
                {
                    monsterCharacter = go.AddComponent<Monster10001>();
                }

                monsterCharacter.DataVo = monsterVo;
                monsterCharacter.DataVo.hp = monsterVo.hp;
                monsterCharacter.DataVo.maxHp = monsterVo.hp;
                monsterCharacter.Id = monsterVo.id;
                monsterCharacter.CharacterType = CharacterType.MONSTER;
                monsterCharacter.isEnmeny = true;
                monsterCharacter.NickName = monsterVo.name;
                ((MonsterCharacter)monsterCharacter).AnimationContrl = new MonsterAnimationCtrl();
                monsterCharacter.isShowBirth = monsterVo.retime > 0 ? true : false;
                monsterCharacter.SwitchWeapon(0);
                NGUITools.SetLayer(go, LayerMask.NameToLayer("Monster"));
                // A repeated id destroys the previous character and replaces it, so the dictionary
                // holds one live character per id.
                if (!_monsterDic.ContainsKey(monsterVo.id))
                {
                    _monsterDic.Add(monsterVo.id, monsterCharacter);
                }
                else
                {
                    if (_monsterDic[monsterVo.id] != null)
                    {
                        _monsterDic[monsterVo.id].Destroy();
                    }
                    _monsterDic[monsterVo.id] = monsterCharacter;
                }
                if (_dicMonsterIds == null)
                {
                    _dicMonsterIds = new Dictionary<int, int>();
                }
                // Records the monster's mid for its id, overwriting any earlier value.
                _dicMonsterIds[monsterVo.id] = monsterVo.mid;
                #endregion
            }
        }
        #endregion

        #region 创建NPC
        /// <summary>
        /// Builds an NPC at height 0.01. If the id is already registered, the old character is
        /// destroyed and removed and the method calls itself, so a repeated id always yields a
        /// fresh object.
        /// </summary>
        public override void OnAddNPC(NPCVo npcVo)
        {
            Vector3 pos = new Vector3(TileUtil.changeXToPixs((int)npcVo.x), 0.01f, TileUtil.changeYToPixs((int)npcVo.y));
            NPCCharacter character = null;
            if (!_npcDic.ContainsKey(npcVo.id))
            {
                GameObject go = this.AddSenceItem(ResourcesManager.NPC_Prefab_Path + "/" + npcVo.modleId, pos, Vector3.zero,  Vector3.one * (npcVo.scale));
                go.name = "NPC_" + npcVo.id;
                go.tag = "Player";
                character = go.AddComponent<NPCCharacter>();
                character.Id = npcVo.id;
                character.NickName = npcVo.name;
                character.DataVo = npcVo;
                character.DataVo.hp = npcVo.hp;
                character.DataVo.maxHp = npcVo.hp;
                character.Id = npcVo.id;
                go.transform.localRotation = Quaternion.Euler(new Vector3(0, npcVo.rotation,0));
                // Types 0 and 1 are friendly and join BaseAIController.playerList with the
                // player's enemy layer and tag. Type 2 is tagged Monster but cannot be hit. Type 3
                // becomes a collectable tagged Death with a solid collider, so its prefab must
                // carry a CapsuleCollider. ShowArrow, CheckNextStep and OnGameTimeEnd look for
                // these type 3 NPCs.
                if (npcVo.type == 0 || npcVo.type == 1)
                {
                    character.CharacterType = CharacterType.FRIEND_PLAYER;
                    character.isEnmeny = false;

                    character.isShowBirth = npcVo.retime > 0 ? true : false;
                    character.EnmenyLayer = Player.EnmenyLayer;
                    character.EnmenyTag = Player.EnmenyTag;
                    BaseAIController.playerList.Add(character);
                }
                else if (npcVo.type == 2)
                {
                    go.tag = "Monster";
                    character.CharacterType = CharacterType.MONSTER;
                    character.DataVo.CanHit = false;
                }
                else if (npcVo.type == 3)
                {
                    go.AddComponent<DropCollect>().dataId = npcVo.id;
                    go.tag = "Death";
                    go.GetComponent<CapsuleCollider>().isTrigger = false;
                }
                _npcDic.Add(npcVo.id, character);
            }
            else
            {
                if (_npcDic[npcVo.id] != null)
                {
                    _npcDic[npcVo.id].Destroy();
                }
                _npcDic.Remove(npcVo.id);
                OnAddNPC(npcVo);
            }
        }
        #endregion

        #region 增加箭头
        /// <summary>
        /// Door of the current area, looked up by name on load and on every area change; it may be
        /// null.
        /// </summary>
        GameObject doorObj;
        /// <summary>
        /// Runs every fixed update to aim and show or hide the guide arrow. minDistance is reset at
        /// the start of each branch before it is used.
        /// </summary>
        protected void ShowArrow()
        {
            if (mArrow == null)
            {
                return;
            }
            bool isShow = false;
            Vector3 targetPos = Vector3.zero;
            bool isFindNPC = false;       //专门处理query的任务
            // For completion type 7, the arrow tracks type 3 NPCs that still have a transform. It
            // shows only while the closest of them is more than 5 units away, aimed at targetPos
            // lifted to height 1.
            if (mapCompleteTypeVO != null && mapCompleteTypeVO.type == 7)
            {
                minDistance = float.PositiveInfinity;
                foreach (Character tempCharacter in _npcDic.Values)
                {
                    NPCVo nPCVo = (NPCVo)tempCharacter.DataVo;
                    if (nPCVo.type == 3 && tempCharacter.tr != null)
                    {
                        isFindNPC = true;
                        isShow = true;
                        targetPos = tempCharacter.tr.position;
                        float raiuds = Vector3.Distance(targetPos, playerTr.position);
                        if (raiuds < minDistance)
                        {
                            minDistance = raiuds;
                            targetPos = tempCharacter.tr.position;
                        }
                    }
                }
                if (isShow && minDistance > 5)
                {
                    mArrow.transform.position = Player.transform.position;
                    targetPos.y = 1;
                    mArrow.transform.LookAt(targetPos);
                }
                else
                {
                    isShow = false;
                }
            }
            // Monsters are checked only when no type 3 NPC was found. The loop stops at the first
            // monster within 10 units and hides the arrow. Otherwise the arrow shows once
            // minDistance is above 10. Example: monsters at 12 and 15 units show it; monsters at
            // 12 and 8 units hide it.
            if (!isFindNPC)
            {
                if (_monsterDic.Count > 0)
                {
                    minDistance = 1000;
                    foreach (Character tempCharacter in _monsterDic.Values)
                    {
                        targetPos = tempCharacter.tr.position;
                        float raiuds = Vector3.Distance(targetPos, playerTr.position);
                        if (raiuds > 10)
                        {
                            if (raiuds < minDistance)
                            {
                                minDistance = raiuds;
                            }
                        }
                        else
                        {
                            minDistance = raiuds;
                            isShow = false;
                            break;
                        }
                    }
                    if (minDistance > 10)
                    {
                        isShow = true;
                        mArrow.transform.position = Player.transform.position;
                        targetPos.y = 1;
                        mArrow.transform.LookAt(targetPos);
                    }
                }
                else if (_curAreaMonsterVO != null && _curMonsterTimes > this._curArea.totalTimes && _monsterDic.Count == 0 && _curAreaCount < this._curMapVO.areas.Count)
                {
                    isShow = true;
                    mArrow.transform.position = Player.transform.position;
                    if (doorObj != null)
                    {
                        targetPos = doorObj.transform.position;
                        targetPos.y = 0;
                        mArrow.transform.LookAt(targetPos);
                    }
                }
            }
            // Visibility is set on every call, so the arrow hides as soon as no branch asks for
            // it.
            mArrow.SetActive(isShow);
        }
        #endregion

        #region 创建出口传送门
        /// <summary>
        /// Adds the exit gate effect to the door only once. The callback is assigned rather than
        /// added, so repeated calls keep a single OnCheckExit handler.
        /// </summary>
        private void ShowExitGate()
        {
            if (doorObj != null)
            {
                ExitGateEffect effect = doorObj.GetComponent<ExitGateEffect>();
                if (effect == null)
                {
                    effect = doorObj.AddComponent<ExitGateEffect>();
                }
                effect.OnHitExitGateDelegateEvent = OnCheckExit;
            }
        }
        #endregion

        #region 体验装备购买
        /// <summary>
        /// The buy prompt applies only while a trial weapon is equipped.
        /// </summary>
        public override void CheckTryEquip()
        {
            if (curTryWeapon != null)
            {
                ShowBuyTryWeapon();
            }
        }

        /// <summary>
        /// Puts the main weapon's stats back, then forgets the trial weapon.
        /// </summary>
        private void BuyTryWeaponClose()
        {
            ReStoreWeapon();
            curTryWeapon = null;
        }

        /// <summary>
        /// Rebuilds the player at its current position, then forgets the trial weapon.
        /// </summary>
        private void OnBuyTryWeapon()
        {
            AddMainPlayer(_player.transform.position);
            curTryWeapon = null;
        }

        private void ShowBuyTryWeapon()
        {
        }
        #endregion

        #region 创建体验装备
        /// <summary>
        /// 创建试用装备，该方法只在副本初始化时调用一次，调用时根据副本的袭击怪物情况随机定义试用装备的id，商品id，表示怪物死亡后掉落的dropvo
        /// </summary>
        public virtual void MakeTryEquip()
        {
            // Monster VOs are looked up at level 1 here, and entries whose VO is missing are
            // skipped. Each entry of type 6 or 7 adds num drops; for example, an entry of type 6
            // with num 3 queues three weapon drops.
            foreach (AreaVO tempAreaVo in CurMapVO.areas)
            {
                foreach (AreaMonsterVO tempAreaMonsterVO in tempAreaVo.monsterList)
                {
                    MonsterVo monsterVo = MonsterManager.Instance.GetMonsterVo(tempAreaMonsterVO.id, 1);
                    if (monsterVo == null)
                    {
                        continue;
                    }
                    if (monsterVo.type == 6 || monsterVo.type == 7)
                    {
                        for (int i = 0; i < tempAreaMonsterVO.num; i++)
                        {
                            AddWeaponDrop(monsterVo.type);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds one trial drop of the given type and appends it to tryEquipDic only when it could
        /// be built.
        /// </summary>
        private void AddWeaponDrop(int type)
        {
            WeaponDropVO weaponDrop = new WeaponDropVO();
            weaponDrop.type = type;
            if (type == 6)
            {
                int dropId = 10014;
                List<int> dropedGoodIds = new List<int>();//已经掉落的试用装备商品
                DropVO dropVo = null;
                ItemVO itemVo = null;
                GoodsInfo bgood = null;
                // Draws repeatedly until nine distinct goods ids have been seen, or stops at the
                // first goods id with no goods info. Only the last draw's dropVo and itemVo are
                // used afterwards.
                while (dropedGoodIds.Count < 9)
                {
                    dropVo = DropUtils.GetDropVO(dropId, 30);//随机得到dropvo，仅用来随机一件试用装备，为第一件掉落的装备
                    itemVo = dropVo.items[0];
                    bgood = GoodsListManage.Instance.getOneTypeGoods(itemVo.goods_id);
                    if (bgood == null)
                    {
                        //movieclip上没有该试用装备的资源
                        break;
                    }
                    if (!dropedGoodIds.Contains(itemVo.goods_id))
                    {
                        dropedGoodIds.Add(itemVo.goods_id);
                    }
                }

                // The goods id expands into a trial pack carrying the part list and skill list
                // copied onto the drop.
                SCMD30012 tryPack = LocalManager.Instance.MakeTryWeapon(itemVo.goods_id);//随机得到试用装备包，包括部件表和技能表，一个基础id可以组成多个部件表和技能表，为本questvo的转态
                weaponDrop.partList = tryPack.partList;
                weaponDrop.skillIdList = tryPack.skillIdList;
                //放置动态部件的位置，加载部件资源

                EquipVO tryWeapon = EquipUtils.CalculateEquipProperties(tryPack.goods_id, itemVo.star);
                // If the base weapon's properties cannot be computed, no drop is added. Otherwise
                // each part's stats are added to the base: base attack 100 with parts of 20 and 15
                // gives 135.
                if (tryWeapon != null)
                {
                    tryWeapon.star = itemVo.star;
                    int partId;
                    for (int i = 0; i < tryPack.partList.Count; i++)
                    {
                        partId = tryPack.partList[i];
                        EquipVO part = EquipUtils.CalculateEquipProperties(partId, tryWeapon.star);
                        if (part != null)
                        {
                            tryWeapon.attack += part.attack;
                            tryWeapon.hit += part.hit;
                            tryWeapon.crit += part.crit;
                            tryWeapon.att_distan += part.att_distan;
                            tryWeapon.weapon_speed += part.weapon_speed;
                            tryWeapon.bullet_num += part.bullet_num;
                        }
                        // Each part id needs a basic goods entry. Its subtype selects which weapon
                        // slot records the part id, and subtypes outside the six listed leave
                        // every slot unchanged.
                        GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(partId);
                        switch (goodsBasic.subtype)
                        {
                            case SubType.Buttstock:
                                tryWeapon.buttstockId = partId;
                                break;
                            case SubType.FinderAdapter:
                                tryWeapon.finderAdapterId = partId;
                                break;
                            case SubType.Sagging:
                                tryWeapon.saggingId = partId;
                                break;
                            case SubType.Cartridge:
                                tryWeapon.cartridgeId = partId;
                                break;
                            case SubType.Muffler:
                                tryWeapon.mufflerId = partId;
                                break;
                            case SubType.GuardTimber:
                                tryWeapon.guardTimberId = partId;
                                break;
                        }
                    }
                    //显示试用装备
                    GameObject tryWeaponGo = new GameObject();
                    tryWeaponGo.name = "weapon";
                    WeaponUtils.GetWeaponByVO(tryWeapon, tryWeaponGo.transform);
                    tryWeaponGo.SetActive(false);
                    weaponDrop.weaponTr = tryWeaponGo.transform;
                    weaponDrop.weaponVo = tryWeapon;
                    weaponDrop.DropItem = dropVo;
                    // The id equals the list index at insertion, and OnPickupObject indexes
                    // tryEquipDic by this id.
                    weaponDrop.id = tryEquipDic.Count;
                    tryEquipDic.Add(weaponDrop);
                }
            }
            else if (type == 7)
            {
                // A random skill id of 0 means no skill, and no drop is added.
                weaponDrop.skill_Id = SkillManager.Instance.GetZBSkillByRandom();
                if (weaponDrop.skill_Id == 0)
                {
                    return;
                }
                weaponDrop.id = tryEquipDic.Count;
                tryEquipDic.Add(weaponDrop);
            }
        }
        /// <summary>
        /// A list despite its name; each element's id is its index.
        /// </summary>
        private List<WeaponDropVO> tryEquipDic = new List<WeaponDropVO>();

        /// <summary>
        /// 怪物死亡后的处理，比如掉落试用装备或者技能
        /// </summary>
        public override void OtherDrop(Character character)
        {
            // Only a monster VO is expected here, because DataVo is cast straight to MonsterVo.
            int type = ((MonsterVo)character.DataVo).type;
            if (type == 6 || type == 7)
            {
                // Takes the first unused (status 0) entry of the dead monster's type, so each
                // death yields at most one trial drop.
                foreach (WeaponDropVO weaponDrop in tryEquipDic)
                {
                    if (weaponDrop.status == 0)
                    {
                        if (weaponDrop.type == type && type == 6)
                        {
                            // Spawns the weapon drop effect, links it to the entry by dataId, and
                            // hangs the prepared model 0.5 units above it at three times scale,
                            // tipped -90 degrees on X. Status 1 keeps the entry from dropping
                            // again.
                            GameObject go = ResourcesManager.Instance.InstantiateDrop("jianqiang", character.transform.position);
                            go.name = "weaponDropEffect";
                            go.GetComponent<DropWeapon>().dataId = weaponDrop.id;
                            weaponDrop.weaponTr.parent = go.transform;
                            Vector3 pos = go.transform.position;
                            pos.y += 0.5f;
                            weaponDrop.weaponTr.position = pos;
                            weaponDrop.weaponTr.transform.localScale = Vector3.one * 3;
                            weaponDrop.weaponTr.gameObject.SetActive(true);
                            weaponDrop.weaponTr.localRotation = Quaternion.Euler(new Vector3(-90f, 0, 0));
                            weaponDrop.status = 1;
							// When NewStepManager reports step "50" for this check, all AI is
							// halted.
							if (NewStepManager.Instance.CheckNewStep("50", true)){
                                StoAllAI(true);
                            }
                            break;
                        }
                        else if (weaponDrop.type == type && type == 7)
                        {
                            // The skill box drops only if the player lacks that skill. If not, the
                            // entry stays at status 0, but the loop still stops, so this death
                            // drops nothing.
                            if (SkillManager.Instance.GetPlayerSkillByTypeId(weaponDrop.skill_Id) == null)//该技能为新技能，如果不是新技能不产生掉落
                            {
                                GameObject go = ResourcesManager.Instance.InstantiateDrop("skilldrop", character.transform.position);
                                go.GetComponent<DropSkillBox>().dataId = weaponDrop.id;
                                weaponDrop.status = 1;
                            }
                            break;
                        }
                    }
                }
            }
            else if (type == 8)
            {
                // Type 8 drops the completion target's drop table (objId) only when the map's
                // completion type is 7, using the first item's model and a cloned drop VO.
                if (_mapCompleteTypeVO.type == 7)
                {
                    int dropId = _mapCompleteTypeVO.objId;
                    DropVO dropObj = DropManager.Instance.GetDropVOById(dropId);
                    if (dropObj != null)
                    {
                        DropItem dropItem = ResourcesManager.Instance.InstantiateDrop(dropObj.items[0].modelId, character.transform.position).GetComponent<DropItem>();
                        dropItem.dropVo = dropObj.Clone();
                    }
                }
            }
            else if (type == 9)
            {
                // Type 9 always uses drop table 302, tags the drop Death, and assigns the VO
                // without cloning.
                DropVO dropObj = DropManager.Instance.GetDropVOById(302);
                if (dropObj != null)
                {
                    DropItem dropItem = ResourcesManager.Instance.InstantiateDrop(dropObj.items[0].modelId, character.transform.position).GetComponent<DropItem>();
                    dropItem.gameObject.tag = "Death";
                    dropItem.dropVo = dropObj;
                }
            }
        }

        /// <summary>
        /// Handles pickups by drop type: 9 trial weapon, 10 trial skill, 11 progress toward the map
        /// goal, 12 extra time.
        /// </summary>
        public override void OnPickupObject(DropItem dropItem)
        {
            switch (dropItem.type)
            {
                case 9:
                    // dataId is the tryEquipDic index recorded when the drop was spawned.
                    int id = ((DropWeapon)dropItem).dataId;
                    WeaponDropVO tempDropWeapon = this.tryEquipDic[id];
                    //副武器
                    PlayerBaseVo oldProperty = RoleManager.Instance.CloneMainProperties();
                    // Stats are swapped rather than stacked. With no trial weapon, the main
                    // weapon's stats come off; otherwise the previous trial weapon's do. Then the
                    // new weapon's stats go on.
                    EquipVO b = null;
                    if (this.curTryWeapon == null)
                    {
                        //这里设定加载的就是主武器的数据
                        b = EquipManager.Instance.GetMainWeapon();
                        //从主玩家身上移除主武器属性
                        EquipUtils.RetPlayerProperty(RoleManager.Instance.roleBaseInfo, b, false);
                    }
                    else
                    {
                        //从主玩家身上移除体验武器属性
                        EquipUtils.RetPlayerProperty(RoleManager.Instance.roleBaseInfo, this.curTryWeapon.weaponVo, false);

                    }
                    //从主玩家身上添加试用武器属性
                    EquipUtils.RetPlayerProperty(RoleManager.Instance.roleBaseInfo, tempDropWeapon.weaponVo, true);
                    PlayerBaseVo temptPlayerBaseVo = RoleManager.Instance.CloneMainProperties();
                    ((PlayerCharacter)this._player).ChangeGun(tempDropWeapon.weaponVo.basicId, (RoleManager.Instance.roleBaseInfo.bullet_num + RoleManager.Instance.roleBaseInfo.attributeVo.bullet_num));
                    // Each changed stat is compared with the snapshot taken before the swap and
                    // shown in green with a plus sign over the player.
                    Dictionary<string, string> valueChange = EquipUtils.MakeValueChangeDiff(temptPlayerBaseVo, oldProperty, true);
                    foreach (string valueKey in valueChange.Keys)
                    {
                        this._player.ShowPText("[33ff00]" + valueKey + ":+" + valueChange[valueKey] + "[-]", "SmallTip");
                    }
                    //显示武器
                    this.curTryWeapon = tempDropWeapon;
                    string examStr = LanguageManager.Instance.GetValueByKey("GET_TRY_WEAPON");
                    // "#" in the localized template is replaced by the weapon's goods name.
                    examStr = examStr.Replace("#", tempDropWeapon.weaponVo.basic.goods_name);
                    this.ShowSceneMessage(examStr, 0f, 1f);
                    // The drop's model is detached and hidden, because the HUD and the head timer
                    // take over the display.
                    curTryWeapon.weaponTr.parent = null;
                    curTryWeapon.weaponTr.gameObject.SetActive(false);
                    mControlPanelWindow.ShowTryTempWeapon(this.curTryWeapon);
                    GameObject go = MainManager.Instance.ResourcesManager.InstantiateGameObject(ResourcesManager.HUD_Prefab_Path + "/TryWeaponTimer");
                    this._player.ShowHeadText(go);
                    break;
                case 10:
                    int skillDropDropObjId = ((DropSkillBox)dropItem).dataId;
                    WeaponDropVO skill_darg = this.tryEquipDic[skillDropDropObjId];
                    mJoystick.TryTempSkill(skill_darg.skill_Id);
                    break;
                case 11:
                    // Each pickup adds one to the map goal counter, then rechecks completion.
                    this._mapCompleteTypeVO.curNum += 1;
                    this.CheckNextStep();
                    break;
                case 12:
                    // Adds the first drop item's time to the remaining map time and refreshes the
                    // task tip.
                    this._mapCompleteTypeVO.lTime = this.mapCompleteTypeVO.lTime + dropItem.dropVo.items[0].time;
                    mControlPanelWindow.UPdateTaskTip();
                    mControlPanelWindow.StartUpdateTaskTipEffect();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reverses a trial weapon swap: its stats come off, the main weapon's go back on, and the
        /// differences show in red without a plus sign. curTryWeapon must be set, and this method
        /// leaves it set.
        /// </summary>
        public override void ReStoreWeapon()
        {
            PlayerBaseVo oldProperty = RoleManager.Instance.CloneMainProperties();
            EquipUtils.RetPlayerProperty(RoleManager.Instance.roleBaseInfo, curTryWeapon.weaponVo, false);
            EquipVO mainWeapon = EquipManager.Instance.GetMainWeapon();
            EquipUtils.RetPlayerProperty(RoleManager.Instance.roleBaseInfo, mainWeapon, true);
            ((PlayerCharacter)this._player).ChangeGun(mainWeapon.basicId, (RoleManager.Instance.roleBaseInfo.bullet_num + RoleManager.Instance.roleBaseInfo.attributeVo.bullet_num));
            PlayerBaseVo temptPlayerBaseVo = RoleManager.Instance.CloneMainProperties();
            Dictionary<string, string> valueChange = EquipUtils.MakeValueChangeDiff(temptPlayerBaseVo, oldProperty, false);
            foreach (string valueKey in valueChange.Keys)
            {
                this._player.ShowPText("[ff3300]" + valueKey + ":" + valueChange[valueKey] + "[-]", "SmallTip");
            }
        }

        #endregion

        #region 增加主角
        /// <summary>
        /// 获取下个区域主角坐标
        /// </summary>
        public override Vector3 GetNextAreaPos()
        {
            // Returns the next area's player start, or zero when the current area is the last.
            AreaVO nextArea = this._curMapVO.GetAreaVO(_curAreaCount + 1);
            if (nextArea != null)
            {
                return VectorUtils.String2Vet3(nextArea.playerPos);
            }
            return Vector3.zero;
        }
        #endregion

        #region 增加本场景道具
        /// <summary>
        /// 增加本场景道具
        /// </summary>
        public void AddProps()
        {
            // Time-0 entries are props present from the start; waves are fetched from number 1, so
            // GetNextWaveMonster never loads them.
            List<AreaMonsterVO> _curAreaProps = this._curArea.GetAreaMonsterByTime(0);
            if (_curAreaProps!=null && _curAreaProps.Count > 0)
            {
                MonsterVo mstvo = null;
                Vector3 pos;

                // Props get ids counting up from 10000, so three props become 10000, 10001 and
                // 10002. Their position's x and z become the VO's x and y.
                int addId = 10000;
                foreach (AreaMonsterVO temp in _curAreaProps)
                {
                    mstvo = MonsterManager.Instance.GetMonsterVo(temp.id, temp.level);
                    if (mstvo == null)
                    {
                        continue;
                    }
                    pos = temp.vets;
                    mstvo.id = addId;
                    mstvo.x = pos.x;
                    mstvo.y = pos.z;
                    OnAddMonster(mstvo);
                    addId++;
                }
            }
        }
        #endregion
         #region 增加主角
		/**
		 * 增主角
		 * **/
		public override void AddMainPlayer(Vector3 pos)
		{	
            // Clears the death and game-over flags so the new life can end again.
            BrateLix.Scene.SceneManager.Instance.isDeath = false;
            isGameOver = false;
            // Any existing player object is destroyed before the new one is built.
            if (_player != null && _player.transform != null)
            {
                GameObject.Destroy(_player.gameObject);
            }
            //重置角色属性
            RoleManager.Instance.ResetPlayerData();
            //重置血条
            mControlPanelWindow.ResetPlayerInfoBar();
            Vector3 rotation = Vector3.zero;
            // The career's role template is filled with the saved cloth and weapon parts, and both
            // are loaded before the model is created.
            RoleVO roleVO = RoleBasicConfig.Instance.GetBasicRoleById(RoleManager.Instance.roleBaseInfo.career);
            roleVO.bodyUp.basicId = RoleManager.Instance.roleBaseInfo.Cloth;
            roleVO.bodyUp.loadBasic();
            roleVO.weapon.basicId = RoleManager.Instance.roleBaseInfo.gunBodyId;
            roleVO.weapon.gunBodyId = RoleManager.Instance.roleBaseInfo.gunBodyId;
            roleVO.weapon.mufflerId = RoleManager.Instance.roleBaseInfo.mufflerId;
            roleVO.weapon.cartridgeId = RoleManager.Instance.roleBaseInfo.cartridgeId;
            roleVO.weapon.buttstockId = RoleManager.Instance.roleBaseInfo.buttstockId;
            roleVO.weapon.saggingId = RoleManager.Instance.roleBaseInfo.saggingId;
            roleVO.weapon.finderAdapterId = RoleManager.Instance.roleBaseInfo.finderAdapterId;
            roleVO.weapon.guardTimberId = RoleManager.Instance.roleBaseInfo.guardTimberId;
            roleVO.weapon.loadBasic();
            roleVO.isVip = RoleManager.Instance.roleBaseInfo.isVip;
            GameObject player = RoleUtils.CreateRole(roleVO);
            player.transform.localPosition = pos;
            player.transform.localRotation = Quaternion.Euler(Vector3.zero);
            // The scale field of 2 doubles the player model.
            player.transform.localScale = Vector3.one * this.scale;
            player.transform.localEulerAngles = rotation;
            player.tag = "Player";
            NGUITools.SetLayer(player, LayerMask.NameToLayer("Player"));
            _player = player.AddComponent<PlayerCharacter>();

            // The AI target list is reset to just the new player. Friends and friendly NPCs added
            // earlier are dropped from it, which is why OnSceneLoaded calls AddFriend afterwards.
            BaseAIController.playerList.Clear();
            BaseAIController.playerList.Add(_player);
            _player.DataVo = RoleManager.Instance.roleBaseInfo;
            _player.DataVo.LType = LiveThingType.Player;
            _player.CharacterType = CharacterType.PLAYER;
            //设置玩家的武器
            if (RoleManager.Instance.roleBaseInfo.gunBodyId != 0)
            {
                GoodsBasic weapon = GoodsListManage.Instance.getBasicGood(RoleManager.Instance.roleBaseInfo.gunBodyId);
                _player.SwitchWeapon(weapon.subtype);
            }
            else
            {
                _player.SwitchWeapon(100);
            }

            _player.Id = RoleManager.Instance.roleBaseInfo.id;
            // A stale entry for the player's id is destroyed and replaced.
            if (!_playerDic.ContainsKey(RoleManager.Instance.roleBaseInfo.id))
            {
                _playerDic.Add(RoleManager.Instance.roleBaseInfo.id, _player);
            }
            else
            {
                if (_playerDic[RoleManager.Instance.roleBaseInfo.id] != null)
                {
                    _playerDic[RoleManager.Instance.roleBaseInfo.id].Destroy();
                }
                _playerDic[RoleManager.Instance.roleBaseInfo.id] = _player;
            }
            // Cached for ShowArrow's distance checks.
            playerTr = _player.transform;
            mJoystick.HideCD();
            mJoystick.ResetSkill();
            // Player AI settings copy move speed, attack distance and weapon speed from the role
            // data.
            PlayerAIController pController = _player.AddState<PlayerAIController>();
            pController.isMonster = false;
            pController.moveSpeed = RoleManager.Instance.roleBaseInfo.speed;
            pController.attackDistance = RoleManager.Instance.roleBaseInfo.att_distan;
            pController.attackSpeed = RoleManager.Instance.roleBaseInfo.weapon_speed;
            pController.EnmenyLayer = _player.EnmenyLayer;
            pController.EnmenyTag = _player.EnmenyTag;
            pController.Lock();

            ((PlayerCharacter)_player).mPlayerAIController = pController;

            mControlPanelWindow.PlayerShow();
            // Remaining map time is reset to time * 60 on every respawn; a time of 5 gives 300.
            if (_mapCompleteTypeVO != null)
            {
                this._mapCompleteTypeVO.lTime = this._mapCompleteTypeVO.time * 60 * 1;
            }
            // Resumes all AI, which OnPlayerDeath had stopped.
            StoAllAI(false);
        }
        #endregion


        #region 增加好友
        /// <summary>
        /// 增加好友
        /// </summary>
        public void AddFriend()
        {
            //这里只能是有一个好友只对应本地只有一个好友形象的问题
            //如果要增加多个好友，只需要返回需要生成的个数，然后循环生成
            //全队带怪 参战好友列表
            foreach (PlayerBaseVo friendVo in BrateLix.Scene.Friend.FriendManager.Instance.FightFriends)
            {
                // Every fighting friend starts at the area's player position. Null entries are
                // skipped.
                if (friendVo == null)
                {
                    continue;
                }
                Vector3 pos = VectorUtils.String2Vet3(this._curArea.playerPos);
                friendVo.x = pos.x;
                friendVo.y = pos.z;
                // OnAddPlayer sets otherPlayer only when it creates a character. For an id that
                // already exists, it only moves that character, and the lines below then act on
                // whatever otherPlayer last held.
                OnAddPlayer(friendVo);
                otherPlayer.EnmenyLayer = Player.EnmenyLayer;
                otherPlayer.EnmenyTag = Player.EnmenyTag;
                NGUITools.SetLayer(otherPlayer.gameObject, LayerMask.NameToLayer("Robot"));
                otherPlayer.tag = "Player";
                FriendAIController pController = otherPlayer.AddState<FriendAIController>();
                pController.isMonster = false;
                pController.moveSpeed = otherPlayer.moveSpeed;
                pController.attackDistance = friendVo.att_distan;
                // Trace distance is attack distance plus FriendManager.followDistance; for
                // example, 8 and 3 give 11.
                pController.traceDistance = pController.attackDistance + BrateLix.Scene.Friend.FriendManager.followDistance; 
                pController.attackSpeed = friendVo.weapon_speed;
                pController.EnmenyLayer = otherPlayer.EnmenyLayer;
                pController.EnmenyTag = otherPlayer.EnmenyTag;
                pController.UnLock();
                otherPlayer.playerAIController = pController;
                // Friends follow the main player.
                pController.followTarget = Player;

                BaseAIController.playerList.Add(otherPlayer);
            }
        }

        /// <summary>
        /// Teleports each live fighting friend and each type 0 NPC to one unit on the player's
        /// right, which is the forward vector turned 90 degrees about Y.
        /// </summary>
        public void MoveFriend()
        {
            if (BrateLix.Scene.Friend.FriendManager.Instance.FightFriends.Count > 0)
            {
                foreach (PlayerBaseVo friendVo in BrateLix.Scene.Friend.FriendManager.Instance.FightFriends)
                {
                    int playerId = friendVo.id;
                    if (_playerDic.ContainsKey(playerId) && _playerDic[playerId].tr != null && !_playerDic[playerId].IsDeath)
                    {
                        Vector3 targetPos = Quaternion.Euler(0, 90, 0) * Player.transform.forward;
                        _playerDic[playerId].tr.position = Player.transform.position + 1f * targetPos;
                    }
                }
            }

            NPCVo npcVo = null;
            foreach (Character _npc in _npcDic.Values)
            {
                npcVo = (NPCVo)_npc.DataVo;
                if (npcVo.type == 0 && _npc.transform != null)
                {
                    Vector3 targetPos = Quaternion.Euler(0, 90, 0) * Player.transform.forward;
                    _npc.transform.position = Player.transform.position + 1f * targetPos;
                    ((NPCCharacter)_npc).ResetNavMeshAgent();
                }
            }
        }
        #endregion

        #region 增加其他玩家
        /// <summary>
        /// 增加其他玩家
        /// </summary>
        public override void OnAddPlayer(PlayerBaseVo playerVo)
        {
            // The base runs first. Records for the local player's own id are ignored.
            base.OnAddPlayer(playerVo);
            if (playerVo.id != RoleManager.Instance.roleBaseInfo.id)
            {
                Vector3 pos = new Vector3(TileUtil.changeXToPixs((int)playerVo.x), 0.01f, TileUtil.changeYToPixs((int)playerVo.y));
                // A missing or null entry gets a new character. An existing one is only moved to
                // the new position.
                if (!_playerDic.ContainsKey(playerVo.id) || _playerDic[playerVo.id] == null)
                {
                    RoleVO roleVO = RoleBasicConfig.Instance.GetBasicRoleById(playerVo.career);
                    roleVO.bodyUp.basicId = playerVo.Cloth;
                    roleVO.bodyUp.loadBasic();
                    roleVO.weapon.basicId = playerVo.gunBodyId;
                    roleVO.weapon.gunBodyId = playerVo.gunBodyId;
                    roleVO.weapon.mufflerId = playerVo.mufflerId;
                    roleVO.weapon.cartridgeId = playerVo.cartridgeId;
                    roleVO.weapon.buttstockId = playerVo.buttstockId;
                    roleVO.weapon.saggingId = playerVo.saggingId;
                    roleVO.weapon.finderAdapterId = playerVo.finderAdapterId;
                    roleVO.weapon.guardTimberId = playerVo.guardTimberId;
                    roleVO.weapon.loadBasic();
                    roleVO.isVip = playerVo.isVip;
                    GameObject otherPlayerGo = RoleUtils.CreateRole(roleVO);
                    otherPlayerGo.name = "other_player_" + playerVo.id;
                    otherPlayerGo.transform.localPosition = pos;
                    otherPlayerGo.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    otherPlayerGo.transform.localScale = Vector3.one;
                    otherPlayerGo.transform.localEulerAngles = Vector3.zero;
                    // Other players start tagged Monster; AddFriend retags its friends to Player.
                    otherPlayerGo.tag = "Monster";
                    otherPlayer = otherPlayerGo.AddComponent<OtherPlayerCharacter>();
                    otherPlayer.CharacterType = CharacterType.FRIEND_PLAYER;
                    otherPlayer.NickName = playerVo.name;
                    otherPlayer.Id = playerVo.id;
                    otherPlayer.DataVo = playerVo;
                    //其他玩家换武器
                    if (playerVo.gunBodyId != 0)
                    {
                        GoodsBasic weapon = GoodsListManage.Instance.getBasicGood(playerVo.gunBodyId);
                        otherPlayer.SwitchWeapon(weapon.subtype);
                    }
                    else
                    {
                        otherPlayer.SwitchWeapon(100);
                    }
                    if (!_playerDic.ContainsKey(playerVo.id))
                    {
                        _playerDic.Add(playerVo.id, otherPlayer);
                    }
                    else
                    {
                        _playerDic[playerVo.id] = otherPlayer;
                    }
                }
                else
                {
                    _playerDic[playerVo.id].transform.position = pos;
                }
            }
        }
        #endregion

        #region 玩家死亡,资源干掉死亡玩家，一般是要弹出提示
        /// <summary>
        /// 玩家死亡
        /// </summary>
        public override void OnPlayerDeath(int id)
        {
            // Only the main player's death ends the run, stops AI and opens the death UI. The base
            // handler runs for every id.
            if (id == RoleManager.Instance.roleBaseInfo.id)
            {
                isGameOver = true;
                StoAllAI(true);
                mControlPanelWindow.OnPlayerDeath();
            }
            base.OnPlayerDeath(id);
        }
        #endregion

        #region 执行监测出口
        /// <summary>
        /// The gate callback is cleared before moving on, so touching the door triggers one area
        /// change.
        /// </summary>
        private void OnCheckExit()
        {
            doorObj.GetComponent<ExitGateEffect>().OnHitExitGateDelegateEvent = null;
            this.OnGotoNextArea();
        }
        #endregion

        #region 是否允许进入下一区域
        /// <summary>
        /// CanNextArea is cleared before robots and drops are removed and the area counter
        /// advances.
        /// </summary>
        protected void OnGotoNextArea()
        {
            CanNextArea = false;
            //在切换场景之前清除robot.
            ClearRobot();
            //清除金币
            if (isCleanGold)
            {
                DropManager.Instance.Clean();
            }
            //当前区域第几个
            this._curAreaCount++;
            //当前区域
            this._curArea = this._curMapVO.GetAreaVO(_curAreaCount);
            // On maps of type 3 the player keeps its position between areas; on all other maps it
            // jumps to the new area's start.
            if (_curMapVO.type != 3)
            {
                _player.SetPosition(VectorUtils.String2Vet3(_curArea.playerPos));
            }
            MoveFriend();
            CameraFollow cameraFollow = cameraGo.GetComponent<CameraFollow>();
            Vector3 cameraOffset = VectorUtils.String2Vet3(this._curArea.cameraoffset);
            cameraFollow.SetPosition(cameraOffset);
            doorObj = GameObject.Find(_curArea.doorname);
            //当前区域当前轮次
            this._curMonsterTimes = 1;
            // Map type 1 shows the area tip, and map type 3 shows the challenge tip with %wave%
            // set to the area id. Other map types show no message.
            if (this._curMapVO.type == 1)
            { 
                this.ShowSceneMessage(LanguageManager.Instance.GetValueByKey("areaTip").Replace("%name%", this._curMapVO.name).Replace("%area%", this._curArea.id.ToString()));
            }
            else if (_curMapVO.type == 3)
            {
                this.ShowSceneMessage( LanguageManager.Instance.GetValueByKey("challengeTip").Replace("%name%", _curMapVO.name).Replace("%wave%", _curArea.id.ToString()));
            }
            // Loads wave 1 of the new area; MakeMonster is still hooked, so spawning resumes on
            // its own.
            GetNextWaveMonster();
            FightCalculate.killTime = Time.time;
        }
        #endregion

        #region 检测是否通关
        /// <summary>
        /// 检测下一步
        /// </summary>
        public virtual void CheckNextStep()
        {
            // Completion types are checked first. Type 1 finishes when the count reaches objId,
            // types 2 and 7 when it reaches objNum, and types 5 and 6 go to OnGameTimeEnd when
            // they reach objNum. curNum must be above 0, so a target of 0 never finishes at once.
            // Example: type 2 with objNum 10 finishes on the tenth matching kill.
            mControlPanelWindow.UPdateTaskTip();
            switch (this._mapCompleteTypeVO.type)
            {
                case 0:
                    break;
                case 1:
                    if (this._mapCompleteTypeVO.curNum > 0 && this._mapCompleteTypeVO.curNum >= this._mapCompleteTypeVO.objId)
                    {
                        this.OnFinishTask();
                        return;
                    }
                    break;
                case 2:
                    if (this._mapCompleteTypeVO.curNum > 0 && this._mapCompleteTypeVO.curNum >= this._mapCompleteTypeVO.objNum)
                    {
                        this.OnFinishTask();
                        return;
                    }
                    break;
                case 5:
                case 6:
                    if (this._mapCompleteTypeVO.curNum > 0 && this._mapCompleteTypeVO.curNum >= this._mapCompleteTypeVO.objNum)
                    {
                        OnGameTimeEnd();
                        return;
                    }
                    break;
                case 7:
                    if (this._mapCompleteTypeVO.curNum > 0 && this._mapCompleteTypeVO.curNum >= this._mapCompleteTypeVO.objNum)
                    {
                        mControlPanelWindow.UPdateTaskTip();
                        this.OnFinishTask();
                        return;
                    }
                    break;
            }
            // Area flow proceeds only when the current wave has nothing left to spawn, meaning
            // there is no entry or the entry's spawn count reached num.
            if (_curAreaMonsterVO == null || _curWaveMonsterCount >= _curAreaMonsterVO.num)
            {
                // All waves are spent (the next-wave number exceeds totalTimes) and no monster is
                // alive.
                if (this._curMonsterTimes > this._curArea.totalTimes && this._monsterDic.Count == 0)
                {
                    if (this._curAreaCount < this._curMapVO.areas.Count)
                    {
                        //npc是否已经送达--加这一段主要是针对queue类型的任务
                        if (mapCompleteTypeVO != null && mapCompleteTypeVO.type == 7) 
                        {
                            NPCVo nPCVo = null;
                            foreach (Character tempCharacter in _npcDic.Values)
                            {
                                nPCVo = (NPCVo)tempCharacter.DataVo;
                                if (nPCVo.type == 3 && tempCharacter.tr != null)
                                {
                                    return;
                                }
                            }
                        }
                        //当前区域的怪物都打完了
                        CanNextArea = true;
                        ShowExitGate();

                    }
                    else
                    {
                        //全完成
                        if (this._mapCompleteTypeVO.type != 3 && this._mapCompleteTypeVO.type != 4 && this._mapCompleteTypeVO.type != 7)
                        {
                            this.OnFinishTask();
                        }
                    }
                }
                else if (_curAreaMonsterVO == null || _monsterDic.Count <= _curAreaMonsterVO.leastMonster)
                {
                    GetNextWaveMonster();
                }
            }
        }

        /// <summary>
        /// 关卡时间已到或者活着指定数量NPC
        /// </summary>
        public override void OnGameTimeEnd()
        {
            // On completion type 7, every type 3 NPC still present is killed before the run is
            // marked failed.
            if (this._mapCompleteTypeVO.type == 7)
            {
                NPCVo nPCVo = null;
                foreach (Character tempCharacter in _npcDic.Values)
                {
                    nPCVo = (NPCVo)tempCharacter.DataVo;
                    if (nPCVo.type == 3 && tempCharacter.transform != null)
                    {
                        tempCharacter.OnDie();
                    }
                }
            }
            TaskFailed();
            base.OnGameTimeEnd();
        }

        /// <summary>
        /// Runs once per life. It freezes AI and input, stops the music and unhooks the spawn and
        /// arrow callbacks. Removing a new delegate instance works because C# delegates compare
        /// equal by target and method.
        /// </summary>
        private void TaskFailed()
        {
            if (!isGameOver)
            {
                isGameOver = true;
                StoAllAI(true);
                AudioManager.Instance.StopSound(mControlPanelWindow.gameObject);
                _player.LockPlayerInput(InputType.ALL);
                MainManager.Instance.OnFixedUpdateDelegateEvent -= new DelegateEvent(MakeMonster);
                MainManager.Instance.OnFixedUpdateDelegateEvent -= new DelegateEvent(ShowArrow);
                mControlPanelWindow.TaskFailed();
            }
        }
        #endregion

        #region 牛逼血条副本 任务完成
        /// <summary>
        /// 任务完成
        /// </summary>
        public override void OnFinishTask()
        {
            // Runs once per life. Remaining drops fly to the player over 0.5 seconds, and the HUD
            // is hidden instantly before the victory camera starts.
            if (!isGameOver)
            {
                isGameOver = true;
                StoAllAI(true);
                MainManager.Instance.OnFixedUpdateDelegateEvent -= new DelegateEvent(MakeMonster);
                MainManager.Instance.OnFixedUpdateDelegateEvent -= new DelegateEvent(ShowArrow);
                //开始飞金币
                Dictionary<int, GameObject> dropDic = DropManager.Instance.dropObjs;
                GameObject go = null;
                _player.LockPlayerInput(InputType.ALL);
                TweenAlpha.Begin(mJoystick.gameObject, 0f, 0);
                TweenAlpha.Begin(mControlPanelWindow.gameObject, 0, 0);
                foreach (int dropId in dropDic.Keys)
                {
                    go = dropDic[dropId];
                    if (go != null && _player != null)
                    {
                        iTween.MoveTo(go, _player.transform.position, 0.5f);
                    }
                }
                this.OnVictory();
            }
        }
        private void OnVictory()
        {
            // The camera follow script is taken from Camera.main and handed MoveCameraToPlayer.
            // SubmitFuben is queued for a 3.5-second delayed call.
            cameraFollow = Camera.main.GetComponent<CameraFollow>();
            cameraFollow.EffCameraDelegate = MoveCameraToPlayer;
            MainManager.Instance.OnDelayCallDelegateEvent += SubmitFuben;
            MainManager.Instance.DelayCall(3.5f);
        }
        private void MoveCameraToPlayer()
        {
            // The target is the player's x and z at height 1, and the camera aims for 7 units
            // along the player's forward and 2 units up. A player at (10, 0, 20) facing +z gives
            // target (10, 1, 20) and goal (10, 2, 27).
            Transform playerTr = _player.transform;
            targetPos.x = playerTr.position.x;
            targetPos.y = height;
            targetPos.z = playerTr.position.z;
            wantedPosition.x = targetPos.x + dis * playerTr.forward.x;
            wantedPosition.y = targetPos.y + height;
            wantedPosition.z = targetPos.z + dis * playerTr.forward.z;
            // SmoothDamp keeps its velocity in cameraVelocity between calls, taking about one
            // second to settle.
            cameraFollow.transform.position = Vector3.SmoothDamp(cameraFollow.transform.position, wantedPosition, ref cameraVelocity, 1f);
            if (targetPos != cameraFollow.transform.position)
            {
                Quaternion rotation = Quaternion.LookRotation(targetPos - cameraFollow.transform.position, Vector3.up);
                cameraFollow.transform.rotation = Quaternion.Slerp(cameraFollow.transform.rotation, rotation, Time.deltaTime * 10);
            }
            // Within 5 units of the goal, the victory animation, face and sound play once, guarded
            // by playerSound. The sound id is 1200 plus the career, so career 2 plays 1202.
            if (Vector3.Distance(wantedPosition, cameraFollow.transform.position) < 5f && !playerSound)
            {
                playerSound = true;
                _player.OnVictory();
                _player.GetComponent<PlayerFaceState>().OnVictory();
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1200 + RoleManager.Instance.roleBaseInfo.career), HUDManager.mRoot.gameObject);
            }
        }
        protected virtual void SubmitFuben()
        {
            // Unsubscribes itself so the delayed call submits once.
            AudioManager.Instance.StopSound(mControlPanelWindow.gameObject);
            MainManager.Instance.OnDelayCallDelegateEvent -= SubmitFuben;
            // The float casts avoid integer division: 300 of 1200 hp gives 0.25 instead of 0. The
            // ratio is scored against the map's star2 and star3 values.
            float bloodScale = (float)_player.DataVo.hp / (float)_player.DataVo.maxHp;
            FightCalculate.FightOver(bloodScale, this._curMapVO.star2, this._curMapVO.star3);
            FuBenEndTimerWin.Instance.Submit();
        }
        /// <summary>
        /// Multiplier applied to the player's local scale in AddMainPlayer.
        /// </summary>
        private float scale = 2f;
        private CameraFollow cameraFollow;
        /// <summary>
        /// These vectors and the velocity persist across MoveCameraToPlayer calls; height and dis
        /// set the victory camera's placement.
        /// </summary>
        private Vector3 targetPos = Vector3.zero;
        private Vector3 wantedPosition = Vector3.zero;
        private Vector3 cameraVelocity = Vector3.zero;
        private float height = 1f;
        private float dis = 7f;
        private bool playerSound = false;
        #endregion

        #region 获取下一波怪
        /// <summary>
        /// 获取下一波怪
        /// </summary>
        protected void GetNextWaveMonster()
        {
            // Does nothing without an area or once every wave has been fetched. With totalTimes 3,
            // calls load waves 1, 2 and 3, and a fourth call changes nothing.
            if (this._curArea == null)
            {
                return;
            }
            if (this._curMonsterTimes <= this._curArea.totalTimes)
            {
                _curWaveMonsterVOList = this._curArea.GetAreaMonsterByTime(this._curMonsterTimes);
                _curWaveNPCVOList = this._curArea.GetAreaNPCByTime(this._curMonsterTimes);
                // The wave's NPCs are spawned at once, while its monsters are left to MakeMonster.
                this.MakeNPC();
                //怪物是当前波
                _curWaveMonsterIndex = 0;
                //生成怪物个数和表个数有关系
                _curWaveMonsterCount = 0;
                // The wave starts at its first monster entry with a zero count, or with no entry
                // when the list is empty.
                _curAreaMonsterVO = (_curWaveMonsterVOList != null && _curWaveMonsterVOList.Count > 0) ? _curWaveMonsterVOList[_curWaveMonsterIndex] : null;
                // Resets the spawn timer, so the first monster waits the entry's inval.
                lastMakeMonsterTime = Time.time;
                this._curMonsterTimes++;
            }
        }
        /// <summary>
        /// 生成NPC
        /// </summary>
        private void MakeNPC()
        {
            // Each NPC entry becomes a spawn command routed through SceneManager. It is placed
            // around the entry's fixed point, or around the player when that point is zero.
            foreach (AreaMonsterVO areaMonsterVO in this._curWaveNPCVOList)
            {
                SCMD12007 cmd = new SCMD12007();
                cmd.c_typeId = areaMonsterVO.id;
                Vector3 pos = Vector3.zero;
                if (areaMonsterVO.vets != Vector3.zero)
                {
                    pos = GetRandomPos(areaMonsterVO.vets, areaMonsterVO.minDis, areaMonsterVO.maxDis);
                }
                else
                {
                    pos = GetRandomPos(_player.tr.position, areaMonsterVO.minDis, areaMonsterVO.maxDis);
                }

                // Casting to ushort drops the fraction, so 12.7 becomes 12.
                cmd.a_x = (ushort)pos.x;
                cmd.b_y = (ushort)pos.z;
                cmd.rotation = areaMonsterVO.rotation;
                SceneManager.Instance.OnAddNPC(cmd);
            }
        }
        /// <summary>
        /// 按当前波的配置生成怪物
        /// </summary>
        private void MakeMonster()
        {
            // Called every fixed update and spawns at most one monster per call.
            if (this._curAreaMonsterVO == null)
            {
                return;
            }
            //一波怪列表中的表的id不同,count控制表的数量，index控制表
            if (this._curWaveMonsterCount >= this._curAreaMonsterVO.num)
            {
                //count数量已经生成结束
                if (_curWaveMonsterIndex < _curWaveMonsterVOList.Count - 1)
                {
                    _curWaveMonsterIndex++;
                    _curAreaMonsterVO = _curWaveMonsterVOList[_curWaveMonsterIndex];
                    _curWaveMonsterCount = 0;
                }
            }
            else
            {
                //生成每一个怪的间隔
                if (Time.time  > (this.lastMakeMonsterTime + _curAreaMonsterVO.inval))
                {

                    SCMD12007 cmd = new SCMD12007();
                    cmd.c_typeId = _curAreaMonsterVO.id;
                    Vector3 pos = Vector3.zero;
                    if (_curAreaMonsterVO.vets != Vector3.zero)
                    {
                        pos = GetRandomPos(_curAreaMonsterVO.vets, _curAreaMonsterVO.minDis, _curAreaMonsterVO.maxDis);
                    }
                    else
                    {
                        pos = GetRandomPos(_player.tr.position, _curAreaMonsterVO.minDis, _curAreaMonsterVO.maxDis);
                    }
                    
                    cmd.a_x =(ushort)pos.x;
                    cmd.b_y =(ushort)pos.z;
                    // Spawn level is the entry level plus the difficulty bonus.
                    cmd.h_lev = (ushort)(_curAreaMonsterVO.level + addLevel);
                    SceneManager.Instance.OnAddMonster(cmd);
                    //生成一个怪物之后，count要自+1
                    this._curWaveMonsterCount++;
                    this.lastMakeMonsterTime = Time.time + _curAreaMonsterVO.delay;
                }
            }
            // The task tip is refreshed on every call, whether or not a monster spawned.
            mControlPanelWindow.UPdateTaskTip();
        }
        /// <summary>
        /// 获取一个随机的坐标点
        /// </summary>
        /// <returns></returns>
        private Vector3 GetRandomPos(Vector3 pos, float minRadius, float maxRadius)
        {
            // Picks a whole-degree heading from 0 to 359 and a distance between the two radii. A
            // 0.5-radius, 2-unit-tall capsule is cast that way against Monster, Player and
            // mapsystem. A hit returns one unit back from the hit point; no hit returns the full
            // offset. From (0, 0, 0) heading 90 at distance 4, the result is (4, 0, 0), or (2, y,
            // 0) for a hit at x = 3.
            Vector3 randPos = pos;
            Vector3 randomPos = Quaternion.Euler(0, (float)UnityEngine.Random.Range(0, 360), 0) * Vector3.forward;
            float randomDistant = UnityEngine.Random.Range(minRadius, maxRadius);
            randPos = pos;
            int layerMask = 1 << LayerMask.NameToLayer("Monster") | 1 << LayerMask.NameToLayer("Player")  | 1 << LayerMask.NameToLayer("mapsystem");
            RaycastHit hitInfo;
            if (Physics.CapsuleCast(pos, pos + Vector3.up * 2, 0.5f, randomPos, out hitInfo, randomDistant, layerMask))
            {
                randPos = hitInfo.point - randomPos;
            }
            else
            {
                randPos = pos + randomPos * randomDistant;
            }
            return randPos;
        }
        #endregion

        #region 监听动态事件
        /// <summary>
        /// 当怪物开始死亡回调
        /// </summary>
        /// <param name="id"></param>
        public override void OnMonsterBeginDeath(int id)
        {
            // The character moves from _monsterDic to _removeMonsterDic; a null entry is just
            // dropped. Adding the same id twice throws, so a corpse must be removed before its id
            // dies again.
            if (this._monsterDic.ContainsKey(id))
            {
                if (_monsterDic[id] != null)
                {
                    _removeMonsterDic.Add(id, _monsterDic[id]);
                }
                _monsterDic.Remove(id);
            }
            if (_player != null && _player.DataVo != null)
            {
                _player.DataVo.AddKillMstBuff();
            }
            // Completion type 1 counts every kill. Type 2 counts only kills whose mid equals
            // objId, which needs the character saved above.
            switch (this._mapCompleteTypeVO.type)
            {
                case 1:
                    this._mapCompleteTypeVO.curNum += 1;
                    break;
                case 2:
                    if (((MonsterVo)_removeMonsterDic[id].DataVo).mid == this._mapCompleteTypeVO.objId)
                    {
                        this._mapCompleteTypeVO.curNum += 1;
                    }
                    break;
            }
            this.CheckNextStep();
        }
        /// <summary>
        /// 当NPC开始死亡回调
        /// </summary>
        /// <param name="id"></param>
        public override void OnNPCBeginDeath(int id)
        {
        }

        /// <summary>
        /// NPC上消失处理--这里监听可否抓捕变化
        /// </summary>
        /// <param name="id"></param>
        public override void OnNPCDeath(int id)
        {
            // For completion types 5 and 6, an NPC whose mid equals objId adds one and rechecks
            // progress. For type 7, the check runs after the base handler.
            switch (this._mapCompleteTypeVO.type)
            {
                case 5:
                case 6:
                    NPCVo nPCVo = (NPCVo)_npcDic[id].DataVo;
                    if (this._mapCompleteTypeVO.objId == nPCVo.mid)
                    {
                        this._mapCompleteTypeVO.curNum += 1;
                        this.CheckNextStep();
                    }
                    break;
            }
            base.OnNPCDeath(id);
            if (this._mapCompleteTypeVO.type == 7)
            {
                this.CheckNextStep();
            }
        }
        /// <summary>
        /// 当怪物尸体消失
        /// </summary>
        /// <param name="id"></param>
        public override void OnRemoveMonster(int id)
        {
            // Corpses recorded at death are destroyed here; any other id goes to the base handler.
            if (_removeMonsterDic.ContainsKey(id))
            {
                if (_removeMonsterDic[id] != null)
                {
                    _removeMonsterDic[id].Destroy();
                }
                _removeMonsterDic.Remove(id);
            }
            else
            {
                base.OnRemoveMonster(id);
            }
        }
        /// <summary>
        /// 怪物死亡处理
        /// </summary>
        /// <param name="id"></param>
        public override void OnMonsterDeath(int id)
        {
            // Counts the death before the base handles it.
            this._skill_monster_num++;
            base.OnMonsterDeath(id);
        }
        #endregion

        /// <summary>
        /// 玩家升级时候调用
        /// </summary>
        /// <param name="oldLevel"></param>
        /// <param name="newLevel"></param>
        public override void OnPlayerLevelUp(int oldLevel, int newLevel)
        {
            // Opens the level-up window with both levels and an empty extra text.
            GameObject go = this.ShowWindow("PlayerLevelUpWin");
            PlayerLevelUpWin levelWin = go.GetComponent<PlayerLevelUpWin>();
            levelWin.ShowData(oldLevel, newLevel, string.Empty);
        }

        private void ClearRobot()
        {
            // Destroys every robot and empties the dictionary; OnGotoNextArea calls this before
            // moving areas.
            foreach (Character character in _robotDic.Values)
            {
                if (character != null)
                {
                    character.Destroy();
                }
            }
            _robotDic.Clear();
        }

        public override void CheckBuyCash()
        {
            // Opens the diamond gift pack shop window.
            ShopManager.Instance.ShowLiBaoWin(BralaVio.FightCorpse.Type.GoodsType.ZUANSHILIBAO, "ZuanShiLiBao");
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public override void Dispose()
        {
            // Unhooks the spawn, arrow and boss callbacks and drops scene references before the
            // base disposal.
            EffectManager.Instance.Clean();
            
            MainManager.Instance.OnFixedUpdateDelegateEvent -= new DelegateEvent(MakeMonster);
            MainManager.Instance.OnFixedUpdateDelegateEvent -= new DelegateEvent(ShowArrow);
            DelegateFuben.Instance.RemoveAppear(BossAppear);
            mControlPanelWindow = null;
            mJoystick = null;
            cameraGo = null;
            if (_curWaveMonsterVOList != null)
            {
                _curWaveMonsterVOList.Clear();
                _curWaveMonsterVOList = null;
            }
            _curAreaMonsterVO = null;
            mArrow = null;
            playerTr = null;
            mBossAppera = null;
            bossAppera = null;
            mBossEffectMask = null;
            boss = null;
            doorObj = null;
            base.Dispose();
        }
        /// <summary>
        /// Shared by ShowArrow's branches; each branch resets it before use.
        /// </summary>
        private float minDistance = 1000f;
        private Transform playerTr;

        /// <summary>
        /// BOSSD的出现，用于BOSS头顶上的UI显示
        /// </summary>
        /// <param name="b"></param>
        public virtual void BossAppear(bool b)
        {
            // Showing builds the boss panel only once, puts the player and the last other player
            // on the DH layer, and stops AI. Hiding destroys the panel, clears boss, restores
            // their layers and resumes AI.
            if (b && boss != null)
            {
                if (mBossAppera == null)
                {
                    mBossAppera = ShowWindow("BoosAppearPanel");
                    bossAppera = mBossAppera.GetComponent<BoosAppearPanel>();
                    bossAppera.Play(boss.name);
                    if (otherPlayer != null)
                    {
                        NGUITools.SetLayer(otherPlayer.gameObject, LayerMask.NameToLayer("DH"));
                    }
                    if (_player != null)
                    {
                        NGUITools.SetLayer(_player.gameObject, LayerMask.NameToLayer("DH"));
                    }
                    StoAllAI(true);
                }
            }
            else
            {
                if (bossAppera != null)
                {
                    GameObject.Destroy(mBossAppera);
                    mBossAppera = null;
                    boss = null;
                    if (otherPlayer != null)
                    {
                        NGUITools.SetLayer(otherPlayer.gameObject, LayerMask.NameToLayer("OtherPlayer"));
                    }
                    if (_player != null)
                    {
                        NGUITools.SetLayer(_player.gameObject, LayerMask.NameToLayer("Player"));
                    }
                    StoAllAI(false);
                }
            }
        }
        private GameObject mBossAppera;
        private BoosAppearPanel bossAppera;
        private MonsterVo boss;
        OtherPlayerCharacter otherPlayer;
        /// <summary>
        /// Showing locks input, fades the HUD out over 0.5 seconds and shows the mask. Hiding fades
        /// the HUD back, destroys the mask and unlocks input.
        /// </summary>
        public override void ShowBossEffect(bool isShow)
        {
            if (isShow)
            {
                _player.LockPlayerInput(InputType.ALL);
                TweenAlpha.Begin(mControlPanelWindow.gameObject, 0.5f, 0f);
                TweenAlpha.Begin(mJoystick.gameObject, 0.5f, 0);
                if (mBossEffectMask == null)
                {
                    mBossEffectMask = ShowWindow("BossEffectMask");
                }
                else
                {
                    mBossEffectMask.SetActive(true);
                }
            }
            else
            {
                TweenAlpha.Begin(mControlPanelWindow.gameObject, 0.5f, 1f);
                TweenAlpha.Begin(mJoystick.gameObject, 0.5f, 1);
                GameObject.Destroy(mBossEffectMask);
                mBossEffectMask = null;
                _player.UnLockPlayerInput(InputType.ALL);
            }
        }
        /// <summary>
        /// Level bonus chosen by difficulty in OnSceneLoaded.
        /// </summary>
        private int addLevel;
        /// <summary>
        /// Forwards auto-battle state to the control panel.
        /// </summary>
        public override void SetAutoFlight(bool isAuto)
        {
            mControlPanelWindow.SetAutoFlight(isAuto);
        }
        /// <summary>
        /// Sets one flag shared by every AI controller, so it pauses or resumes all of them
        /// together.
        /// </summary>
        public override void StoAllAI(bool isStop)
        {
            BaseAIController.isStop = isStop;
        }
    }
}
