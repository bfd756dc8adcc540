/*
 * Runs as the single persistent Unity component that boots and drives the game's manager
 * singletons. Awake registers the instance, keeps the object across scene loads and hands it to
 * FrameRefreshManager. Start initializes the resource, network, game, language and sound managers
 * in that order, then registers the object with the pay and platform managers. Each frame it runs
 * FrameRefreshManager before raising the update delegate, forwards focus changes as back-home or
 * come-back events, and tears the managers down on quit.
 */
using UnityEngine;

using Welrinex.GameBase.SDK;

using BrateLix.Core;
using BrateLix.LocalData;
using BrateLix.Net;
using BrateLix.Resources;
using BrateLix.Scene;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Platform;

using SDK.Pay;

public class MainManager : MonoBehaviour
{
    private static MainManager instance;
    public static MainManager Instance { get { return instance; } }

    /// <summary>
    /// These references are taken from the singletons when the component is created, and the
    /// properties below return those same objects.
    /// </summary>
    private readonly LocalDataManager dataBaseManager = LocalDataManager.Instance;
    private readonly NetManager networkManager = NetManager.Instance;
    private readonly ResourcesManager resourcesManager = ResourcesManager.Instance;
    private readonly GameManager _gameManager = GameManager.Instance;
    private readonly NotificationCenter notificationCenter = NotificationCenter.Instance;

    /// <summary>
    /// Instance is set here rather than in Start so other scripts can reach it from their own
    /// Start. The app also keeps running when unfocused, and the screen never dims.
    /// </summary>
    private void Awake()
    {
        Application.runInBackground = true;
        instance = this;
        DontDestroyOnLoad(this);

        FrameRefreshManager.Instance.MainMonoScript = this;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private void Start()
    {
        OnInitialize();

        PayManager.Instance.Add(this.gameObject);
        PlatformManager.Instance.Add(this.gameObject);
    }
    
	// Update is called once per frame
	private void Update ()
    {
        // FrameRefreshManager runs each frame before the subscribers of OnUpdateDelegateEvent are
        // called.
        FrameRefreshManager.Instance.RunUpdate();
        OnUpdate();
	}

    private void FixedUpdate()
    {
        OnFixedUpdate();
    }

    private void OnApplicationQuit()
    {
        OnDispose();
    }

    /// <summary>
    /// Losing focus raises the back-home event and regaining it raises the come-back event.
    /// OnApplicationPause does nothing, so focus is the only backgrounding hook used here.
    /// </summary>
    private void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            OnGameComeBack();
        }
        else
        {
            OnGameBackHome();
        }
    }

    private void OnApplicationPause(bool isPause)
    {

    }

    #region public members
    public bool isInitData
    {
        get { return _isInitData; }
        set { _isInitData = value; }
    }

    public LocalDataManager DataBaseManager { get { return dataBaseManager; } }
    public NetManager NetworkEngine { get { return networkManager; } }
    public ResourcesManager ResourcesManager { get { return resourcesManager; } }
    public NotificationCenter NotificationCenter { get { return notificationCenter; } }

    public int CurentSenceId
    {
        get { return curentSenceId; }
        set { curentSenceId = value; }
    }

    public GameScene CurentSence
    {
        get { return currentSence; }
        set { currentSence = value; }
    }

    public GameState gameState
    {
        get { return _gameState; }
        set { _gameState = value; }
    }

    public DelegateEvent OnUpdateDelegateEvent;
    public DelegateEvent OnFixedUpdateDelegateEvent;
    public DelegateEvent OnGameStartDelegateEvent;

    public DelegateEvent OnDataInited;
    public DelegateEvent OnDelayCallDelegateEvent;
    public DelegateEvent OnGameBackHomeDelegateEvent;
    public DelegateEvent OnGameComeBackDelegateEvent;

    public GAME_MODEL gameModel;
    #endregion

    #region private members
    protected bool _isInitData;
    private int curentSenceId;
    private GameState _gameState;
    private GameScene currentSence; //当前所在的场景
    #endregion

    #region service methods

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void OnInitialize()
    {
        resourcesManager.Initialize();

        networkManager.Initialize();

        _gameManager.Initialize();

        LanguageManager.Instance.InitData();

        SoundsManager.Instance.InitData();
    }

    public virtual void OnUpdate()
    {
        if (OnUpdateDelegateEvent != null) OnUpdateDelegateEvent();
    }

    public virtual void OnFixedUpdate()
    {
        if (OnFixedUpdateDelegateEvent != null) OnFixedUpdateDelegateEvent();
    }

    /// <summary>
    /// Only the network, game and resource managers are uninitialized, in that order; the language
    /// and sound managers set up in OnInitialize are left as they are. OnDisconnect takes this same
    /// path.
    /// </summary>
    public virtual void OnDispose()
    {
        networkManager.UnInitialize();

        _gameManager.UnInitialize();

        resourcesManager.UnInitialize();

        Destroy(this); //销毁main manager组件
        Destroy(gameObject);
    }

    public virtual void OnDisconnect()
    {
        OnDispose();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public virtual void InitData()
    {

    }

    public virtual void ShowLoginScene()
    {
    }

    public virtual void ShowCreateRoleScene()
    {
    }

    /// <summary>
    /// The coroutine runs on this component, which survives scene loads, so it keeps running while
    /// the scene changes.
    /// </summary>
    public virtual void LoadSence()
    {
        //加载场景
        StartCoroutine(SceneManager.Instance.LoadSence(currentSence));
    }

    public virtual void Logout()
    {

    }

    public virtual void OnEntedSence(int senceId, int type)
    {

    }

    /// <summary>
    /// With timeScale at 0, Unity stops calling FixedUpdate, so OnFixedUpdateDelegateEvent
    /// subscribers are not called until ResumeGame sets the scale back to 1.
    /// </summary>
    public void PauseGame()
    {
        Time.timeScale = 0.0f;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// The callback is looked up by its name, so renaming OnDelayCall breaks the delayed call
    /// without a compile error.
    /// </summary>
    public void DelayCall(float delay)
    {
        Invoke("OnDelayCall", delay);
    }

    /// <summary>
    /// Subscribers run once and the delegate is then cleared. If DelayCall was called twice, the
    /// first timer runs every subscriber and the second finds nothing to run.
    /// </summary>
    private void OnDelayCall()
    {
        if (OnDelayCallDelegateEvent != null)
        {
            OnDelayCallDelegateEvent();
            OnDelayCallDelegateEvent = null;
        }
    }

    private void OnGameBackHome()
    {
        if (OnGameBackHomeDelegateEvent != null)
        {
            OnGameBackHomeDelegateEvent();
        }
    }

    private void OnGameComeBack()
    {
        if (OnGameComeBackDelegateEvent != null)
        {
            OnGameComeBackDelegateEvent();
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public virtual void ExitGame()
    {
        Application.Quit();
    }
    #endregion
}
