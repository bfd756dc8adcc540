/*
 * Runs the home hub scene: on load it sets up the camera, shows the two persistent HUD windows,
 * hooks finger events, builds a model for the player's career and one for every other career, then
 * picks what to open first from the arena, challenge and scene return flags. A press on a
 * "mapsystem" layer object highlights it, and lifting the same finger dispatches on the object's
 * name to a window-opening method. The opened window is kept in winTran; while it is set, touches
 * are ignored, and the close handler that HideBack wires up clears it again. Dispose removes the
 * finger handlers and destroys the title objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.DataAccess;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.Arena;
using BrateLix.Scene.Challenge;
using BrateLix.Scene.Helper;
using BrateLix.Scene.Shop;
using BrateLix.Utils;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO.Soul;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.VO.Funciton;
using BralaVio.FightCorpse.VO.Gun;
using BralaVio.FightCorpse.VO.Passive;
using BralaVio.FightCorpse.VO.Role;
using BralaVio.FightCorpse.VO.Skill;
using BralaVio.FightCorpse.VO.Task;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BralaVio.FightCorpse.HUD.Hint;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Mission.Instance;
using BralaVio.FightCorpse.Level;

namespace BralaVio.FightCorpse.Scene
{
    public class HomeScene : BrateLix.Scene.GameScene
    {
      
        /// <summary>
        /// The window currently opened from this scene. While it is non-null the finger handlers
        /// return at once, so scene objects can't be clicked through it. OnWinCloseEvent sets it
        /// back to null.
        /// </summary>
        private Transform winTran = null;

        public HomeInfoWnd _homeInfoWnd;

        private MainInfoWindow mainInfoWindow;
        /// <summary>
        /// Keyed title objects. CheckEquipUpGrade updates only the keys that are present, and
        /// Dispose destroys every entry.
        /// </summary>
        public Dictionary<string, HomeObjectTitle> titleList = new Dictionary<string, HomeObjectTitle>();


        //model
        private GameObject clickObject = null;
        /// <summary>
        /// Index of the finger that pressed clickObject. OnFingerUp acts only when this same finger
        /// is lifted.
        /// </summary>
        private int fingerId;
        /// <summary>
        /// Starting camera pose, used when the camera prefab is created and again by ResetCamera.
        /// </summary>
        private Vector3 cameraPos = new Vector3(0, 0.3f, 3.028f);
        private Vector3 cameraRot = new Vector3(-4.846802f, 180, 0);
        /// <summary>
        /// Scale of clickObject before the press enlarged it, restored on release or drag.
        /// </summary>
        private Vector3 clickObjectScale;
        /// <summary>
        /// The tweens use half of this, so highlighting takes 0.1 seconds.
        /// </summary>
        private const float showTimeIntval = 0.2f;
        private BaseWindow baseWindow = null;
        /// <summary>
        /// Window id requested by the previous scene. OnSceneLoaded copies it and zeroes the
        /// manager's value so the request is used only once.
        /// </summary>
        private int _openId = 0;

        private bool isLockObjectButton = false;

        /// <summary>
        /// Model of the player's own career; ShowOtherRole also stores it in roleList under that
        /// career.
        /// </summary>
        private GameObject palyerGo;
        private int _curCareer;
        /// <summary>
        /// Career number mapped to its model. ShowRole keeps only the entry for _curCareer active.
        /// </summary>
        private Dictionary<int, GameObject> roleList = new Dictionary<int, GameObject>();

        /// <summary>
        /// Set only when OnSceneLoaded had to create the camera itself; otherwise ResetCamera and
        /// ChangeCamera do nothing.
        /// </summary>
        private Transform cameraTrans = null;
        public Transform GetCamera
        {
            get { return cameraTrans; }
        }

        public int CurCareer { get { return _curCareer; } }

        public override void OnSceneLoaded()
        {
            // Read and clear the request before anything else, so a later load of this scene
            // doesn't reopen the same window.
            _openId = SceneManager.Instance.openId;
            SceneManager.Instance.openId = 0;
            _sceneType = (int)EnumNavMenu.Home;
            Global.Coefficient.Instance.MapResId = "h";

            if (Camera.main == null)
            {
                cameraTrans = ResourcesManager.Instance.InstantiateGameObject("Prefab/HomeCamera", cameraPos, cameraRot, Vector3.one).transform;

            }

            // Both windows must exist before SetNotice, OpenWindow, ShowRole and PlayPosition run,
            // because those call into them.
            mainInfoWindow = ShowWindow("MainInfoWindow").GetComponent<MainInfoWindow>();

            _homeInfoWnd = ShowWindow("HomeInfoWnd").GetComponent<HomeInfoWnd>();


            base.OnSceneLoaded();

            Audio.AudioManager.Instance.PlaySound(Audio.SoundsManager.Instance.GetAudioVoById(1007), mainInfoWindow.gameObject);

            //触摸屏
            Input.multiTouchEnabled = true;
            // These three handlers are removed in Dispose; keep the two lists matched when adding
            // gestures.
            FingerGestures.OnFingerDown += OnFingerDown;
            FingerGestures.OnFingerUp += OnFingerUp;
            FingerGestures.OnFingerMoveBegin += OnFingerMoveBegin;

            RoleManager.Instance.ResetPlayerData();
            SceneManager.Instance.sceneLoadingRandBG = true;

            SetFunctionOpen();

            LoadPref();
            // ShowPlayer must run before ShowOtherRole, which adds palyerGo to roleList.
            ShowPlayer();
            SetNotice();
            iTween.CameraFadeAdd(); //初始化淡入淡出
            iTween.CameraFadeTo(0, 1);


            OpenWindow();


            if (NoticeManager.Instance.CheckEquipUpGrade() || NoticeManager.Instance.CheckSkillUpGrade())
            {
                MoveTo("daojuxiangzi");
            }

            // The return windows are tried only when no function-open effect is playing, no window
            // was requested and step "8" isn't pending. Arena comes first, then challenge, then a
            // scene return without death, else the gift path. The OnShowLiBao subscription is
            // added after each show call, because HideBack inside that call assigns OnCloseEvent
            // with "=" and would replace an earlier "+=".
            if (!OpenFunctionManager.Instance.ShowFunctionOpenEffect() && _openId == 0)
            {
                string[] steps = new string[] { "8" };
                if (!NewStepManager.Instance.CheckNewStep(steps))
                {
                    if (ArenaManager.Instance.isBack)
                    {
                        ArenaManager.Instance.isBack = false;
                        OnShowArenaWin();
                        this.winTran.GetComponent<BaseWindow>().OnCloseEvent += OnShowLiBao;
                    }
                    else if (ChallengeManager.Instance.isBack)
                    {
                        ChallengeManager.Instance.isBack = false;
                        OnShowChallengeWin();
                        this.winTran.GetComponent<BaseWindow>().OnCloseEvent += OnShowLiBao;
                        PlayPosition(true);
                    }
                    else if (SceneManager.Instance.isBack && !SceneManager.Instance.isDeath)
                    {
                        OnShowWorldMap();
                        this.winTran.GetComponent<BaseWindow>().OnCloseEvent += OnShowLiBao;
                        PlayPosition(true);
                    }
                    else
                    {
                        OnShowLiBao();
                    }
                }
            }

            ShowOtherRole();

        }

        private void ShowOtherRole()
        {
            // Dictionary.Add throws on a duplicate key, so each job value in AllRoles must be
            // unique and differ from the player's career.
            roleList.Add(RoleManager.Instance.roleBaseInfo.career, palyerGo);
            foreach (RoleVO roleVO in RoleBasicConfig.Instance.AllRoles)
            {
                if (roleVO.job != RoleManager.Instance.roleBaseInfo.career)
                {
                    roleList.Add(roleVO.job, CreeateOtherRole(roleVO.job));
                }
            }

            _curCareer = RoleManager.Instance.roleBaseInfo.career;
            if (GamePrefsManager.Instance.isFirstLogin == false)
            {
                if (GamePrefsManager.Instance.isBuyRole(2) == false)
                {
                    // Random.Range with ints returns 0 to 99, so "> 50" passes for 51 to 99, a 49
                    // in 100 chance. Career 2 is offered first; career 3 is considered only once 2
                    // has been bought.
                    if (UnityEngine.Random.Range(0, 100) > 50)
                    {
                        _curCareer = 2;
                    }
                }
                else if (GamePrefsManager.Instance.isBuyRole(3) == false)
                {
                    if (UnityEngine.Random.Range(0, 100) > 50)
                    {
                        _curCareer = 3;
                    }

                }
            }
            else
            {
                // On first login the displayed career stays the player's own, and the flag is
                // saved so the random offer can happen on later logins.
                Debug.Log("isFirstLogin");
                GamePrefsManager.Instance.SaveFirstLogin();
            }

           

            ShowRole();
        }

        public void ShowNextRole()
        {
            // Treats careers as 1 to N where N is the number of models. With three models, career
            // 3 stays at 3 and is shown again.
            if (_curCareer < roleList.Keys.Count)
            {
                _curCareer += 1;
            }

            ShowRole();
            // The sound id is offset by the career, for example career 2 gives 1192. The roleList
            // lookup needs a model stored under _curCareer.
            Audio.AudioManager.Instance.PlaySound(Audio.SoundsManager.Instance.GetAudioVoById(1190 + _curCareer), roleList[ _curCareer]);
        }

        public void ShowPrevRole()
        {
            // Lower bound of the career range is 1.
            if (_curCareer > 1)
            {
                _curCareer -= 1;
            }

            ShowRole();
            Audio.AudioManager.Instance.PlaySound(Audio.SoundsManager.Instance.GetAudioVoById(1190 + _curCareer), roleList[ _curCareer]);
        }

        /// <summary>
        /// Activates only the model for _curCareer and hides the rest. moveType is set again each
        /// time, because the model may have been inactive, and the buy panel is refreshed for the
        /// newly shown career.
        /// </summary>
        public void ShowRole() 
        {
            foreach (var key in roleList.Keys)
            {
                if (key == _curCareer)
                {
                    roleList[key].SetActive(true);
                    
                    Animator animator = roleList[key].GetComponent<Animator>();
                    if (animator != null)
                    {
                        animator.SetInteger("moveType", 10);
                    }
                }
                else
                {
                    roleList[key].SetActive(false);
                }
            }
            _homeInfoWnd.ShowRoleBuy(true);
        }

        public void BuyRoleSuccess() 
        {
            _homeInfoWnd.ShowRoleBuy(true);
        }

        /// <summary>
        /// Builds a model for another career wearing the player's current cloth and gun. It is set
        /// up like ShowPlayer: scale 1.3, a capsule collider if the prefab has none, a drag
        /// component and a face-state component tagged with this career.
        /// </summary>
        private GameObject CreeateOtherRole(int career)
        {
            RoleVO vo = RoleBasicConfig.Instance.GetBasicRoleById(career);
            vo.bodyUp.basicId = RoleManager.Instance.roleBaseInfo.Cloth;
            vo.bodyUp.loadBasic();
            vo.weapon.basicId = RoleManager.Instance.roleBaseInfo.gunBodyId;
            vo.weapon.gunBodyId = RoleManager.Instance.roleBaseInfo.gunBodyId;
            vo.weapon.loadBasic();
            GameObject role = Utils.RoleUtils.CreateRole(vo, null);
            role.transform.localPosition = Vector3.zero;
            role.transform.localRotation = Quaternion.Euler(Vector3.zero);
            role.transform.localScale = Vector3.one*1.3f;
            CapsuleCollider capsuleCollider = role.GetComponent<CapsuleCollider>();
            // The collider is added only when missing, so a prefab's own collider keeps its
            // settings.
            if (capsuleCollider == null)
            {
                capsuleCollider = role.AddComponent<CapsuleCollider>();
                capsuleCollider.radius = 1.5f;
                capsuleCollider.center = new Vector3(0f, 0.5f, 0f);
                capsuleCollider.height = 1.5f;
            }

            role.AddComponent<PlayerDrag>();
            Animator animator = role.GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetInteger("moveType", 10);
            }

            role.AddComponent<State.PlayerFaceState>().career = career;
            return role;
        }

        private void LoadPref()
        {
        }

        /// <summary>
        /// Creates the player's own model from the career's config entry, with the equipped cloth
        /// and gun applied before CreateRole.
        /// </summary>
        private void ShowPlayer()
        {
            RoleVO vo = RoleBasicConfig.Instance.GetBasicRoleById(RoleManager.Instance.roleBaseInfo.career);
            vo.bodyUp.basicId = RoleManager.Instance.roleBaseInfo.Cloth;
            vo.bodyUp.loadBasic();
            vo.weapon.basicId = RoleManager.Instance.roleBaseInfo.gunBodyId;
            vo.weapon.gunBodyId = RoleManager.Instance.roleBaseInfo.gunBodyId;
            vo.weapon.loadBasic();
            palyerGo = Utils.RoleUtils.CreateRole(vo,null);
            palyerGo.transform.localPosition = Vector3.zero;
            palyerGo.transform.localRotation = Quaternion.Euler(Vector3.zero);
            palyerGo.transform.localScale = Vector3.one*1.3f;
            CapsuleCollider capsuleCollider = palyerGo.GetComponent<CapsuleCollider>();
            if (capsuleCollider == null)
            {
                capsuleCollider = palyerGo.AddComponent<CapsuleCollider>();
                capsuleCollider.radius = 1.5f;
                capsuleCollider.center = new Vector3(0f, 0.5f, 0f);
                capsuleCollider.height = 1.5f;
            }
            
            palyerGo.AddComponent<PlayerDrag>();
            Animator animator = palyerGo.GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetInteger("moveType", 10);
            }

            palyerGo.AddComponent<State.PlayerFaceState>().career = RoleManager.Instance.roleBaseInfo.career;
        }
        /// <summary>
        /// Rebuilds the player model with a different gun, passing the existing palyerGo to
        /// CreateRole. Scale is set to Vector3.one here, not 1.3, and no collider, drag or face
        /// component is added.
        /// </summary>
        public void ChangePlayer(int gunBodyId)
        {
            RoleVO vo = RoleBasicConfig.Instance.GetBasicRoleById(RoleManager.Instance.roleBaseInfo.career);
            vo.bodyUp.basicId = RoleManager.Instance.roleBaseInfo.Cloth;
            vo.bodyUp.loadBasic();
            vo.weapon.basicId = gunBodyId;
            vo.weapon.gunBodyId = gunBodyId;
            vo.weapon.loadBasic();
            palyerGo = Utils.RoleUtils.CreateRole(vo,palyerGo);
            palyerGo.transform.localPosition = Vector3.zero;
            palyerGo.transform.localRotation = Quaternion.Euler(Vector3.zero);
            palyerGo.transform.localScale = Vector3.one;
           
            Animator animator = palyerGo.GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetInteger("moveType", 10);
            }
        }

        public void SetFunctionOpen()
        {
        }


        private void ShowTitle()
        {
        }

        private void SetScenceObjectTitle(GameObject parent, string objName, string title)
        {
        }

        /// <summary>
        /// Runs whatever notice check HomeInfoWnd has registered; with none registered it does
        /// nothing.
        /// </summary>
        public void SetNotice()
        {
            if (_homeInfoWnd.CheckNoticeEvent != null)
            {
                _homeInfoWnd.CheckNoticeEvent.Invoke();
            }
        }

        public void MainInfoSetValue(int index, string value)
        {
            mainInfoWindow.SetValue(index, value);
        }

        public override void LockHomeObjectButton(bool isLock)
        {
            this.isLockObjectButton = isLock;
        }




        /// <summary>
        /// Ignored while a window is open or object buttons are locked. The Vector2 becomes a
        /// Vector3 with z = 0, and a position of exactly (0,0) is taken as no input.
        /// </summary>
        private void OnFingerDown(int fingerIndex, Vector2 fingerPos)
        {
            if (winTran != null || isLockObjectButton)
            {
                return;
            }

            Vector3 tpos = fingerPos;
            if (tpos != Vector3.zero)
            {
                // Every camera except the main one is checked for a "GUI" layer hit first, so a
                // touch on UI never also presses a scene object behind it.
                Camera[] cs = Camera.allCameras;
                foreach (Camera c in cs)
                {
                    if (c.transform == Camera.main.transform)
                    {
                        continue;
                    }
                    Ray ray1 = c.ScreenPointToRay(tpos);
                    RaycastHit hitInfo1;
                    int mask1 = 1 << LayerMask.NameToLayer("GUI");
                    if (Physics.Raycast(ray1, out hitInfo1, float.PositiveInfinity, mask1))
                    {
                        return;
                    }
                }

                Camera camera = Camera.main;
                Ray ray = camera.ScreenPointToRay(tpos);

                RaycastHit hitInfo;
                int mask = 1 << LayerMask.NameToLayer("mapsystem");
                // Only objects on the "mapsystem" layer react. A hit is tinted red and scaled by
                // 1.1 over 0.1 seconds, for example (1,1,1) becomes (1.1,1.1,1.1), and its
                // original scale is saved for the release.
                if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, mask))
                {
                    clickObject = hitInfo.transform.gameObject;
                    fingerId = fingerIndex;
                    TweenColor.Begin(clickObject, showTimeIntval / 2, Color.red);
                    clickObjectScale = clickObject.transform.localScale;
                    BralaVio.FightCorpse.Audio.AudioManager.Instance.PlaySound(Audio.SoundsManager.Instance.GetAudioVoById(1113), clickObject);
                    TweenScale.Begin(clickObject, showTimeIntval/2, clickObjectScale*1.1f);
                }
            }
        }

        private void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
        {
            if (winTran != null || isLockObjectButton)
            {
                return;
            }

            // Only the finger that started the press can complete it. The tint and scale snap back
            // with duration 0 before dispatch, and clickObject is cleared afterwards so the next
            // press starts fresh.
            if (fingerId == fingerIndex && clickObject != null)
            {
                if (winTran != null)
                {
                    return;
                }
                TweenColor.Begin(clickObject, 0, Color.white);
                TweenScale.Begin(clickObject, 0, clickObjectScale);
                OnClickObject(clickObject);
                clickObject = null;
            }
        }

        /// <summary>
        /// A drag by any finger cancels the pending press and eases the object back over 0.1
        /// seconds, so dragging never opens a window.
        /// </summary>
        private void OnFingerMoveBegin(int fingerIndex, Vector2 fingerPos)
        {
            if (clickObject != null)
            {
                TweenColor.Begin(clickObject, showTimeIntval/2, Color.white);
                TweenScale.Begin(clickObject, showTimeIntval / 2, clickObjectScale);
                clickObject = null;
            }
        }

        public override void RemoveSceneEventListent()
        {
            base.RemoveSceneEventListent();
        }

        #region Model点击Block

        /// <summary>
        /// Dispatch is by exact GameObject name. Unknown names do nothing, and two names share the
        /// polish window.
        /// </summary>
        public void OnClickObject(GameObject obj)
        {
            baseWindow = null;
            switch (obj.name)
            {
                case "ditu01": OnShowWorldMap(); break;
                case "shadai01": AlertMessageTip(LanguageManager.Instance.GetValueByKey("WAITTING_FUNCTION")); break;
                case "shubao01": OnShowBagBgWindow(); break;
                case "zuozi02": OnShowBetWindow(); break;
                case "zuozi01":
                case "gongzuotai01": OnShowEquipPolishWindow(); break;
                case "jiazi01": OnShowMaterialWindow(); break;
                case "wangge01": OnShowWeaponWindow(); break;
                case "qiangba": OnShowSkillWindow(); break;
                case "beizi01": OnShowFriendWindow(); break;
                case "daojuxiangzi": OnShowStrenWindow(); break;
                case "yifugui01": OnShowTuJianWin(); break;
                default: break;
            }
        }

        /// <summary>
        /// Only the weapon, polish and map ids are passed on for delayed opening; 0 and every other
        /// id do nothing.
        /// </summary>
        private void OpenWindow()
        {
            switch (_openId)
            {
                case (int)EnumNavMenu.Weapon:
                case (int)EnumNavMenu.Polish:
                case (int)EnumNavMenu.Map:
                    _homeInfoWnd.setDelayOpenWin(_openId);
                    break;
            }
        }
        
        /// <summary>
        /// Lets outside code register its own window as the open one, using the full-screen path so
        /// MainInfoWindow is told about it.
        /// </summary>
        public void SetFullScreenWindow(Transform win)
        {
            winTran = win;
            HideBack();
        }

        private void HideBack()
        {
            HideBack(true);
        }

        /// <summary>
        /// The window's BaseWindow is found through its WindowType component. Its close and show
        /// handlers are assigned, replacing earlier ones, and only full-screen windows are passed
        /// to MainInfoWindow.SetWindowInfo.
        /// </summary>
        private void HideBack(bool isFullScreen)
        {
            if (winTran != null)
            {
                baseWindow = winTran.GetComponent<WindowType>().windowType;
                baseWindow.OnCloseEvent = OnWinCloseEvent;
                baseWindow.OnShowEvent = OnWinShowEvent;
                if (isFullScreen)
                {
                    mainInfoWindow.SetWindowInfo(baseWindow);
                }
            }
        }

        void OnWinShowEvent ()
        {
        }

        /// <summary>
        /// Refreshes notices, removes the closed window, then clears winTran so scene touches work
        /// again.
        /// </summary>
        void OnWinCloseEvent()
        {
            SetNotice();
            if (winTran != null)
            {
                DelWinWin(winTran.gameObject);
            }
            winTran = null;
        }
        #endregion


        public void OnFunctionOpenEffectEnd()
        {
            SetFunctionOpen();
        }

        public void ShowMainInfoWindow(bool isShow)
        {
            if (isShow)
            {
                // Brought forward before it is activated, so it shows above windows opened while
                // it was hidden.
                NGUITools.BringForward(mainInfoWindow.gameObject);
            }
            mainInfoWindow.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// Looks up the unlock entry for the menu id. When locked, it puts the required level into
        /// the localized text in place of "#" (for example level 12 turns "#" into "12"), shows it
        /// and returns false.
        /// </summary>
        private bool CheckCanOpen(int id)
        {
            FuncitonLockVO vo = OpenFunctionManager.Instance.GetFuncitonLockVO(id);
            if (!vo.isOpen)
            {
                string str = LanguageManager.Instance.GetValueByKey("OPEN_LEVEL");
                str = str.Replace("#", vo.level.ToString());
                AlertMessageTip(str);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 显示世界地图
        /// </summary>
        public void OnShowWorldMap()
        {
            if (CheckCanOpen((int)EnumNavMenu.Map))
            {
                winTran = ShowWindow("WorldMap").transform;
                HideBack(false);
            }
        }

        /// <summary>
        /// Switches the displayed model back to the player's own career before opening the bag
        /// window; that window needs an EnhancelScrollView component.
        /// </summary>
        public void OnShowStrenWindow()
        {
            if (CheckCanOpen((int)EnumNavMenu.Strengthen))
            {
                _curCareer = RoleManager.Instance.roleBaseInfo.career;
                ShowRole();
                winTran = ShowWindow("BagBgWindow").transform;
                winTran.GetComponent<EnhancelScrollView>().OnPlayTweenPosition(true);
                HideBack(false);
            }
        }

        public void OnShowBagBgWindow()
        {
            OnShowBagBgWindow(0);
        }

        /// <summary>
        /// The type argument is ignored; every call opens the same window.
        /// </summary>
        public void OnShowBagBgWindow(int type)
        {
            OnShowStrenWindow();
        }

        public void OnShowAvatarWindow()
        {
            winTran = ShowWindow("ChangeAvatarWindow").transform;
            HideBack(false);
        }

        public void OnShowBetWindow()
        {
            if (CheckCanOpen((int)EnumNavMenu.Tower))
            {
                winTran = ShowWindow("BetWindow").transform;
                HideBack();
            }
        }

        public void OnShowEquipPolishWindow()
        {
            if (CheckCanOpen((int)EnumNavMenu.Polish))
            {
                winTran = ShowWindow("EquipPolishWindow").transform;
                HideBack();
            }
        }

        public void OnShowMaterialWindow()
        {
            if (CheckCanOpen((int)EnumNavMenu.Smelt))
            {
                winTran = ShowWindow("MaterialWindow").transform;
                HideBack();
            }
        }

        public void OnShowWeaponWindow()
        {
            if (CheckCanOpen((int)EnumNavMenu.Weapon))
            {
                winTran = ShowWindow("WeaponWindow").transform;
                HideBack();
            }
        }

        public void OnShowSkillWindow()
        {
            if (CheckCanOpen((int)EnumNavMenu.Skill))
            {
                winTran = ShowWindow("SkillWindow").transform;
                HideBack(false);
            }
        }

        public void OnShowFriendWindow()
        {
            if (CheckCanOpen((int)EnumNavMenu.Friend))
            {
                winTran = ShowWindow("FriendWindow").transform;
                HideBack(false);
            }
        }

        public void ShowXinShouWindow()
        {
            LiBaoBaseWin winTran = ShopManager.Instance.ShowLiBaoWin(1, "XinShowLiBao");
            winTran.isFromHome = true;
            HideBack(false);
        }

        /// <summary>
        /// Opens the window through the current scene from SceneManager and hands it a drop built
        /// from id 10014 with 30 as the second argument.
        /// </summary>
        public void ShowZhiZunWindow()
        {
            int zhizunId = 10014;
            DropVO zhizunDropVO = DropUtils.GetDropVO(zhizunId, 30);
            winTran = SceneManager.Instance.CurrentSence.ShowWindow("DOverZJ").transform;
            DOverZJ dOver = winTran.GetComponent<DOverZJ>();
            dOver.DropItem = zhizunDropVO;
            HideBack(false);
        }

        /// <summary>
        /// Type 1 selects one drop window and id, any other value the other. The item ids of the
        /// drop are collected, a local drop record is made from them, and its key is stored on the
        /// drop as text before the window is shown.
        /// </summary>
        public void ShowLBWindow(int type)
        {
            int id =0; 
            if (type == 1)
            {
                winTran = ShowWindow("DropJinXi").transform;
                id =10002;
            }
            else
            {
                winTran = ShowWindow("DropHaoHua").transform;
                id =10003;
            }
            if (winTran != null)
            {
                DropVO vo = DropUtils.GetDropVO(id);
                DropBoxWindow win = winTran.GetComponent<DropBoxWindow>();
                List<int> dropData = new List<int>();
                foreach (var item in vo.items)
                {
                    dropData.Add(item.id);
                }
                vo.serverKey = BrateLix.Local.LocalManager.Instance.MakeLocalDrop(id, dropData).ToString();
                win.isFromHome = true;
                win.Show(vo);
                HideBack(false);
            }
        }

        public void ShowFightRank()
        {
            winTran = ShowWindow("FightRankWindow").transform;
            HideBack(false);
        }

        public void OnShowChatWin()
        {
            winTran = ShowWindow("ChatWindow").transform;
            HideBack();
        }

        public void OnShowSkopWin()
        {
            OnShowSkopWin(1);
        }

        public void OnShowSkopWin(int startIndex)
        {
            // Returns early when a ShopWindow is already active in the hierarchy, so the shop
            // isn't opened twice; otherwise the requested tab index is set on the new window.
            foreach (var key in _winDic.Keys)
            {
                GameObject window = _winDic[key];
                if (window != null && window.transform != null && window.activeInHierarchy)
                {
                    if (key == "ShopWindow")
                    {
                        return;
                    }
                }
            }
            winTran = ShowWindow("ShopWindow").transform;
            winTran.GetComponent<ShopWindow>().startIndex = startIndex;
            HideBack(false);
        }

        public void OnShowChongZhiWin()
        {
            winTran = ShowWindow("CashShopWindow").transform;
            HideBack(false);
        }

        public void OnShowArenaWin()
        {
            winTran = ShowWindow("ArenaWindow").transform;
            HideBack();
        }

        public void OnShowChallengeWin()
        {
            winTran = ShowWindow("ChallengeWindow").transform;
            HideBack(false);
        }

        public void OnShowMailWin()
        {
            winTran = ShowWindow("MailWindow").transform;
            HideBack(false);
        }

        public void OnShowDialyCheckWin()
        {
            winTran = ShowWindow("DialyCheckWindow").transform;
            HideBack(false);
        }


        public void OnShowFriendWin()
        {
            winTran = ShowWindow("FriendWindow").transform;
            HideBack(false);
        }

        public void OnShowTaskWin()
        {
            winTran = ShowWindow("TaskWindow").transform;
            HideBack(false);
        }
        public void OnShowTuJianWin()
        {
            winTran = ShowWindow("TuJianWindow").transform;
            HideBack();
        }

        /// <summary>
        /// Unlike the other openers, this one leaves winTran unchanged, so scene touches stay
        /// active and no close handler is wired.
        /// </summary>
        public void OnShowVIPWin()
        {
            ShowWindow("VipWindow");
        }

        public void OnShowVIPDailyCheckWin()
        {
            // The daily check window opens only when the manager reports that it should be shown.
            if (DialyCheckManager.Instance.CheckShowDialyCheckWin())
            {
                OnShowDialyCheckWin();
            }
        }

        public void OnCheckShowVIPWin()
        {
          
        }


        /// <summary>
        /// Forwards with both flags true, so VIP and daily check are both allowed.
        /// </summary>
        public void OnShowLiBao()
        {
            OnShowLiBao(true,true);
        }

        public override void OnShowLiBao(bool isShowVip,bool isShowDialyCheck)
        {
        }

     

        #region move type

        /// <summary>
        /// GameObject.Find returns only active objects, and null when no match is found.
        /// </summary>
        public GameObject MoveTo(string name)
        {
            return GameObject.Find(name);
        }

        #endregion



        /// <summary>
        /// Removes the handlers added in OnSceneLoaded, then destroys each title that still exists
        /// before the base cleanup.
        /// </summary>
        public override void Dispose()
        {
            FingerGestures.OnFingerDown -= OnFingerDown;
            FingerGestures.OnFingerUp -= OnFingerUp;
            FingerGestures.OnFingerMoveBegin -= OnFingerMoveBegin;
            foreach (HomeObjectTitle objectTitle in titleList.Values)
            {
                if (objectTitle != null && objectTitle.transform != null)
                {
                    UnityEngine.Object.Destroy(objectTitle.gameObject);
                }
            }
            base.Dispose();
        }

        public override void OnPlayerLevelUp(int oldLevel, int newLevel)
        {
            // Passes an empty string as the third argument to ShowData.
            PlayerLevelUpWin win = ShowWindow("PlayerLevelUpWin").GetComponent<PlayerLevelUpWin>();
            win.ShowData(oldLevel, newLevel, string.Empty);
        }


        public override void CheckBuyCash()
        {
            ShopManager.Instance.ShowLiBaoWin(BralaVio.FightCorpse.Type.GoodsType.ZUANSHILIBAO, "ZuanShiLiBao");
        }

        public override void CheckBuyGold()
        {
            ShopManager.Instance.ShowLiBaoWin(3, "JinBiLiBao");
        }

        /// <summary>
        /// Each update of the main role refreshes the upgrade notice flags on the strengthen and
        /// skill titles.
        /// </summary>
        public override void OnMainRoleInfoUpdate()
        {
            CheckEquipUpGrade();
        }

        private void CheckEquipUpGrade()
        {
            if (titleList.ContainsKey("HOME_TILE_STREN"))
            {
                HomeObjectTitle objectTitle = titleList["HOME_TILE_STREN"];
                objectTitle.isNotice = NoticeManager.Instance.CheckEquipUpGrade();
            }

            if (titleList.ContainsKey("HOME_TILE_SKILL"))
            {
                HomeObjectTitle objectTitle = titleList["HOME_TILE_SKILL"];
                objectTitle.isNotice = NoticeManager.Instance.CheckSkillUpGrade();
            }
        }

        /// <summary>
        /// Applies the same play flag to both persistent windows.
        /// </summary>
        public void PlayPosition(bool isPlay)
        {
            mainInfoWindow.HaltPosition(isPlay);
            _homeInfoWnd.PlayPosAnimEnvet(isPlay);
        }

        /// <summary>
        /// Restores the pose used when the camera was created; nothing changes if the scene didn't
        /// create it.
        /// </summary>
        public void ResetCamera() 
        {
            if (cameraTrans != null)
            {
                cameraTrans.localPosition = cameraPos;
                cameraTrans.localRotation = Quaternion.Euler(cameraRot);
            }
        }

        /// <summary>
        /// Moves only the position; the rotation set earlier is kept.
        /// </summary>
        public void ChangeCamera() 
        {
            if (cameraTrans != null)
            {
                cameraTrans.localPosition = new Vector3(-0.21f, 0.4f, 2.6f);
            }
        }
    }
}
