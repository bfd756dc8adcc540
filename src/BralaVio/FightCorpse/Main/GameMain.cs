/*
 * Handles game startup and scene switching on top of MainManager. OnInitialize sets the frame
 * rate, loading text, HTTP command endpoint and weapon manager before the base initialisation
 * runs. It then starts in StartSence and either shows the opening window or loads that scene at
 * once. InitData loads the config managers in a coroutine, roughly one per frame, reports progress
 * and raises OnDataInited when it is done. A scene change picks a scene object, stores its id and
 * triggers LoadSence through Unity's SendMessage; Escape opens an exit window, and Logout goes
 * back to the start scene.
 */
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using BralaVio.FightCorpse.Scene;
using BrateLix.Scene;
using BrateLix.HUD;
using BralaVio.FightCorpse.HUD;
using BrateLix.Scene.VO;
using BrateLix.Scene.Map;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.NetWork;
using BralaVio.FightCorpse.Net.Controller.MapIndexs;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Configs;
using Resources = BralaVio.FightCorpse.Assets.Resources;
using UnityEngine;
using BrateLix.Scene.Skill;
using BrateLix.Scene.Task;
using BrateLix.Scene.Monster;
using BralaVio.FightCorpse.Components;
using BralaVio.FightCorpse.Global;
using BralaVio.FightCorpse.HUD.Style;
using BralaVio.FightCorpse.Material;
using BralaVio.FightCorpse.UI.Sound;
using BralaVio.FightCorpse.UI.MusiceDuck;
using BralaVio.FightCorpse.WIN;
using BrateLix.Scene.Shop;
using BralaVio.FightCorpse.Scene.OpenFunction;

namespace BralaVio.FightCorpse.Main
{
    public class GameMain : MainManager
    {
        public override void OnInitialize()
        {
            Application.targetFrameRate = 30;
            HUDManager.Instance.LOADING_TEXT_DEFUALT = "正在加载...";

            NetworkEngine.HTTP_CMD_URL = "http://api.game.example/";

            // Assigned before base.OnInitialize, so the weapon manager already exists while the
            // base initialisation runs.
            SceneManager.Instance.WeaponManager = new BralaVio.FightCorpse.Scene.Weapon.NWeaponManager();
            base.OnInitialize();


            CurentSence = new StartSence();
            SceneManager.Instance.CurrentSence = CurentSence;

            // When the isOpenGame flag is set, the opening window is shown instead of loading the
            // start scene directly.
            if (GamePrefsManager.Instance.isOpenGame)
                HUDManager.Instance.ShowWindow("OpenGameWindow");
            else
            {
                SceneManager.Instance.CurrentSence.OnSceneLoaded();
            }

        }

        public override void InitData()
        {
            // The flag is set only at the end of DoInitData. Once loading has finished, later
            // calls only raise OnDataInited again, at once. A call made while the coroutine is
            // still running starts another coroutine.
            if (!_isInitData)
            {
                StartCoroutine(DoInitData());
            }
            else
            {
                if (OnDataInited != null)
                    OnDataInited();
            }
        }

        public IEnumerator DoInitData()
        {
            // Each yield return 0 waits one frame, spreading the manager loads over many frames so
            // the loading bar can redraw. Progress is reported only at 0, 10, 50 and 100.
            SceneManager.Instance.LoadingSenceProgres(LanguageManager.Instance.GetValueByKey("InitData"), 0);
            yield return 0;
            SceneManager.Instance.LoadingSenceProgres(LanguageManager.Instance.GetValueByKey("InitData"), 10);
            GoodsListManage.Instance.InitData();
            SceneManager.Instance.LoadingSenceProgres(LanguageManager.Instance.GetValueByKey("InitData"), 50);
            yield return 0;

            WordFilter.Instance.InitData();
            yield return 0;
            ActHitManager.Instance.InitData();
            yield return 0;
            DropManager.Instance.InitData();
            yield return 0;
            EquipManager.Instance.InitData();
            yield return 0;
            SociatyManager.Instance.InitData();
            yield return 0;
            BuffEffectManager.Instance.InitData();
            yield return 0;
            BetGoodsConfig.Instance.InitData();
            yield return 0;
            RoleBasicConfig.Instance.InitData();
            yield return 0;
            Coefficient.Instance.InitData();
            yield return 0;
            OpenFunctionManager.Instance.InitData();
            yield return 0;
            MapManager.Instance.InitData();
            yield return 0;
            SkillManager.Instance.InitData();
            yield return 0;
            NewStepManager.Instance.InitData();
            yield return 0;
            TaskManager.Instance.InitData();
            yield return 0;
            MonsterManager.Instance.InitData();
            yield return 0;
            yield return 0;
            NPCManager.Instance.InitData();
            yield return 0;
            SoundsManager.Instance.InitData();
            yield return 0;
            Type2SkillIdManager.Instance.InitData();
            yield return 0;
            DialyCheckManager.Instance.InitData();
            yield return 0;
            ShopManager.Instance.InitData();
            SceneManager.Instance.LoadingSenceProgres(LanguageManager.Instance.GetValueByKey("InitData"), 100);
            yield return 0;

            // Data is marked as loaded before listeners are told, so a listener that calls
            // InitData again takes the immediate branch and does not reload.
            _isInitData = true;
            if (OnDataInited != null)
                OnDataInited();
            // Waits one more frame after the callback; Unity treats a yielded int like any other
            // non-null value.
            yield return 1;
        }

        public override void ShowCreateRoleScene()
        {
            SceneInfoVo vo = null;
            // Fixed scene id for role creation, registered on demand with resource id createrole;
            // the ContainsKey check stops repeated calls from adding the entry twice.
            int sceneId = 100002;
            vo = new SceneInfoVo();
            vo.id = sceneId;
            vo.resId = "createrole";
            if (!SceneManager.Instance.senceDic.ContainsKey(vo.id))
                SceneManager.Instance.senceDic.Add(vo.id, vo);
            CurentSence = new CreateRoleScene();
            SceneManager.Instance.CurSceneInfoVo = vo;
            CurentSenceId = sceneId;
            // Unity's SendMessage calls a method named LoadSence on this GameObject's components,
            // so CurentSence and CurentSenceId must be set before it.
            SendMessage("LoadSence");
        }

        public override void OnEntedSence(int senceId, int type)
        {
            // Maps the type code to a scene class: -1 start, 5 new step, 0 home, 2 arena, 3
            // challenge. Any other code, such as 1 or 4, gets NGameSence.
            switch (type)
            {
                case -1:
                    CurentSence = new StartSence();
                    break;
                case 5:
                    CurentSence = new NewStepScene();
                    break;
                case 0:
                    CurentSence = new HomeScene();
                    break;
                case 2:
                    CurentSence = new ArenaScene();
                    break;
                case 3:
                    CurentSence = new ChallengeScene();
                    break;
                default:
                    CurentSence = new NGameSence();
                    break;
            }
            CurentSenceId = senceId;
            SendMessage("LoadSence");
        }

        private Transform exitGameWindow;
        public override void OnUpdate()
        {
            base.OnUpdate();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The window reference is cached so repeated Escape presses open only one window.
                // Unity's overloaded == treats a destroyed object as null, so once the window is
                // destroyed Escape can open it again.
                if (exitGameWindow == null)
                    exitGameWindow = SceneManager.Instance.CurrentSence.ShowWindow("ExitGameWindow").transform;
            }
        }
        //退出
        public override void Logout()
        {
            // A fresh scene info with resId login replaces the current one; type -1 with id 0 then
            // selects StartSence.
            SceneManager.Instance.CurSceneInfoVo = new SceneInfoVo();
            SceneManager.Instance.CurSceneInfoVo.resId = "login";
            OnEntedSence(0, -1);
        }
    }
}
