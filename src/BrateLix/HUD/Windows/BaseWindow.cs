/*
 * Base HUD window that each screen in this set extends. OnAwake links a WindowType back to the
 * window, adds Gold, Cash and Power to mTitleInfo and calls the Initialize hook. It then wires the
 * close button, points child anchors at the HUD camera, and either sizes a blocking collider for
 * isModle windows or disables it. OnStart runs a two-stage entry tween picked by
 * ShowAnimationType, chained by Invoke from OnShowSecondAnimation to OnShowAnimationEnd. Helper
 * methods pass message boxes, tips and network sends on to scene and manager singletons. OnClose
 * either shrinks the window toward hiddenTr first or fires OnCloseEvent and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using Phantom;
using BrateLix;
using BrateLix.Scene;
using BrateLix.Resources;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Maps;
using BrateLix.Local.DB;
using BralaVio.FightCorpse.Module;
using BralaVio.FightCorpse.Modle.api;
namespace BrateLix.HUD.Windows
{
    /// <summary>
    /// 所有窗口的基类
    /// </summary>
    public class BaseWindow  : GameBehaviour
    {
        #region public var

        //模块窗口
        public bool isModle = false;
     

        //全屏窗口
        public bool isFullWin = false;
        //窗口标题
        public UILabel labTtile;
        //是否显示动画
        public ShowAnimationType ShowAnimationType;
        //关闭按钮
        public Transform closeBtn;
        /// <summary>
        /// 回调事件类型
        /// </summary>
        public DelegateEvent OnShowEvent;
        /// <summary>
        /// OnClose invokes this handler once and then sets it to null, so a handler attached for
        /// one close never fires on a later one.
        /// </summary>
        public DelegateEvent OnCloseEvent;
        public DelegateEvent OnOKEvent;
        #endregion

        #region protect var 

        //窗口面板
        protected Transform transForm;
        //屏蔽层
        protected BoxCollider maskBoxCollider;
        //是否显示动画结束
        protected bool IsShowAnimationEnd = false;
        #endregion

        //设置隐藏窗口的标签
        [HideInInspector]
        public string mTitle;
        //是否禁用主界菜单
        public bool disableMainButton;

        /// <summary>
        /// OnAwake adds Gold, Cash and Power to whatever this list already holds.
        /// </summary>
        [HideInInspector]
        public List<TitleType> mTitleInfo = new List<TitleType>();

        /// <summary>
        /// OnAwake takes this from HUDManager. AddUIEffect parents effects under the window only
        /// while it is non-null, and OnClose clears it.
        /// </summary>
        protected GameObject uIEffectCamera;
        //模块窗口显示阴影
        protected GameObject bgmask;
        /// <summary>
        /// Read only when isModle is true; OnAwake creates the bgmask child only when both flags
        /// are set.
        /// </summary>
        public bool isMask = true;

        /// <summary>
        /// Target z for every position tween in OnStart and OnShowSecondAnimation, so each entry
        /// animation ends at this depth.
        /// </summary>
        public float ZDepth;

        #region MonoBehaviour 函数

        /// <summary>
        /// Order matters: Initialize runs after transForm and mTitleInfo are set but before
        /// close-button wiring, anchor setup and collider or mask creation, so overrides cannot use
        /// maskBoxCollider or bgmask yet.
        /// </summary>
        public override void OnAwake()
        {
            //得到UI特效渲染相机
            uIEffectCamera = HUDManager.Instance.mUIEffectCamera;
            //判断是否有对窗口类型的类进行挂接
            WindowType tmp = GetComponent<WindowType>();
            // The back-reference component is added only when the object has none, so a prefab
            // that already carries a WindowType keeps its own.
            if (tmp == null)
            {
                WindowType windowType = gameObject.AddComponent<WindowType>();
                windowType.windowType = this;
            }
            mTitleInfo.Add(TitleType.Gold);
            mTitleInfo.Add(TitleType.Cash);
            mTitleInfo.Add(TitleType.Power);

            transForm = this.transform;

            Initialize();

            if (closeBtn != null)
            {
                // Adds a new UIEventListener, so a click calls OnClose with the button. isDispose
                // keeps whatever value it already has.
                closeBtn.gameObject.AddComponent<UIEventListener>().onClick = OnClose;
            }

            //找到Anchor，设置所使用的相机
            Transform tf = gameObject.transform;
            // Only direct children are scanned; anchors nested deeper keep their existing
            // uiCamera.
            int len = tf.childCount;
            for (int i = 0; i < len; i++)
            {
                Transform child = tf.GetChild(i);
                UIAnchor an = child.GetComponent<UIAnchor>();
                if (an != null)
                {
                    an.uiCamera = HUDManager.mHUDCamera;
                }
            }
            // A root BoxCollider exists from here on; non-isModle windows keep it, but disabled,
            // in the else branch below.
            maskBoxCollider = gameObject.GetComponent<BoxCollider>();
            if (maskBoxCollider == null)
            {
                maskBoxCollider = gameObject.AddComponent<BoxCollider>();
            }
            if (isModle)
            {
                if (isMask)
                {
                    // Mask prefab is placed at the window origin with unit scale and the window's
                    // layer. Depth -10 puts its sprite below widgets with higher depth.
                    bgmask = InstantiateHUDObject("bgmask");
                    bgmask.transform.parent = this.transform;
                    bgmask.transform.localPosition = Vector3.zero;
                    bgmask.transform.localScale = Vector3.one;
                    bgmask.layer = gameObject.layer;
                    UISprite sprite = bgmask.GetComponent<UISprite>();
                    sprite.depth = -10;
                }
                // Uses the monitor's current resolution in pixels: at 1920x1080 the collider
                // becomes 1920 by 1080 units with zero depth, centred on the window.
                float width, height;
                width = Screen.currentResolution.width;
                height = Screen.currentResolution.height;

                maskBoxCollider.size = new Vector3(width, height, 0);
                NGUITools.BringForward(gameObject);
            }
            else
            {
                maskBoxCollider.enabled = false;
            }

        }
        /// <summary>
        /// 设置窗口在最上层
        /// </summary>
        public void ShowOnTop()
        {
            // Changes only local z, to -300; x and y are kept.
            Vector3 pos = transform.localPosition;
            pos.z = -300;
            transform.localPosition = pos;
        }
        /// <summary>
        /// 显示窗口
        /// </summary>
        public GameObject ShowWindow(string name)
        {
          // Delegates to the current scene, so a scene must be loaded when this is called.
          return  SceneManager.Instance.CurrentSence.ShowWindow(name);

        }
        /// <summary>
        /// 实例化HUD对象
        /// </summary>
        /// <param name="name"></param>
        public GameObject InstantiateHUDObject(string name)
        {
         // Builds the prefab path as HUD_Prefab_Path + "/" + name; "bgmask" resolves to
         // HUD_Prefab_Path/bgmask.
         return   MainManager.Instance.ResourcesManager.InstantiateGameObject(ResourcesManager.HUD_Prefab_Path + "/" + name);
        }

        /// <summary>清空列表</summary>
        internal static void Clear(UITable table)
        {
            // Walks from the last child down so the GetChild indexes stay valid. Each child is
            // detached first because Destroy only takes effect later in the frame, and detaching
            // removes it from the table right away.
            for (int i = table.transform.childCount - 1; i >= 0; i--)
            {
                GameObject old = table.transform.GetChild(i).gameObject;
                old.transform.parent = null;
                Destroy(old);
            }
        }

        public override void OnStart()
        {  
            // Default first-stage length. tween is the 10-unit overshoot past centre that the
            // second stage settles back from.
            float animTime = 0.2f;
            int tween = 10;
            //修改成翻译后的文字
            if(labTtile!=null)
            {
                // The GameObject's name is the translation key, so the title depends on how the
                // window object is named.
                labTtile.text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey(name);
            }

            Vector3 pos;
            switch (ShowAnimationType)
            {
                // The window starts one screen width to the left and tweens to x=+10. On a
                // 1280-wide screen it goes from x=-1280 to 10, then OnShowSecondAnimation brings
                // it to 0.
                case ShowAnimationType.LEFT_RIGHT:
                    pos = transform.localPosition;
                    pos.x = -Screen.width;
                    transform.localPosition = pos;
                    TweenPosition.Begin(gameObject, animTime, new Vector3(tween, 0, ZDepth));
                    break;
                case ShowAnimationType.RIGHT_LEFT:
                    pos = transform.localPosition;
                    pos.x = Screen.width;
                    transform.localPosition = pos;
                    TweenPosition.Begin(gameObject, animTime, new Vector3(-tween,0, ZDepth));

                    break;
                // The window starts one screen height up and takes 0.3 s to reach y=-10; the
                // second stage returns it to y=0 in 0.1 s.
                case ShowAnimationType.DOWN_SHOW:
                    pos = transform.localPosition;
                    pos.y = Screen.height;
                    transform.localPosition = pos;
                    animTime = 0.3f;
                    TweenPosition.Begin(gameObject, animTime, new Vector3(0, -tween, ZDepth));
                    break;
                // The mirror of DOWN_SHOW: the window starts one screen height down, reaches y=+10
                // in 0.2 s, then settles at 0.
                case ShowAnimationType.UP_SHOW:
                    pos = transform.localPosition;
                    pos.y = -Screen.height;
                    transform.localPosition = pos;
                    animTime = 0.2f;
                    TweenPosition.Begin(gameObject, animTime, new Vector3(0, tween,  ZDepth));

                    break;
                case ShowAnimationType.ALPHA_SHOW:
                    // The zero-duration alpha tween makes the window transparent at once and the
                    // position snaps to (0,0,ZDepth); the fade to 1 then takes 0.2 s.
                    TweenAlpha.Begin(gameObject, 0f, 0f);
                    TweenPosition.Begin(gameObject, 0f, new Vector3(0, 0,  ZDepth));
                    TweenAlpha.Begin(gameObject, animTime, 1f);
                    break;
                case ShowAnimationType.SCALE_SHOW:
                    // The window grows from 0.1 to 1.1 scale in 0.2 s; the second stage shrinks it
                    // to 1 in 0.16 s.
                    transform.localScale = Vector3.one * 0.1f;
                    animTime = 0.2f;
                    TweenPosition.Begin(gameObject, 0f, new Vector3(0, 0,  ZDepth));
                    TweenScale.Begin(gameObject, animTime, Vector3.one * 1.1f);

                    break;
                default:
                    break;
            }
            // The second stage is scheduled after the first stage's length: 0.2 s, or 0.3 s for
            // DOWN_SHOW. With NONE the window is marked finished at once. Invoke looks the method
            // up by its string name, so OnShowSecondAnimation must keep that name.
            if (ShowAnimationType != ShowAnimationType.NONE)
            {
                Invoke("OnShowSecondAnimation", animTime);
            }
            else
            {
                OnShowAnimationEnd();
            }
            // Fires as soon as the animation is scheduled, before it finishes; IsShowAnimationEnd
            // is still false at this point.
            if (OnShowEvent != null)
            {
                OnShowEvent();
            }

            // Runs after every show, including windows whose isModle flag is false.
            SceneManager.Instance.CurrentSence.SetWinModel();

        }
        /// <summary>
        /// 第二段动画
        /// </summary>
        public virtual void OnShowSecondAnimation()
        {
            // The time until IsShowAnimationEnd is the first-stage length plus 0.2 s. LEFT_RIGHT
            // takes 0.2 + 0.2 = 0.4 s; DOWN_SHOW takes 0.3 + 0.2 = 0.5 s, even though its second
            // tween lasts only 0.1 s.
            float animTime = 0.2f;
            switch (ShowAnimationType)
            {
                case ShowAnimationType.LEFT_RIGHT:
                    TweenPosition.Begin(gameObject, animTime, new Vector3(0, 0,  ZDepth));
                    break;
                case ShowAnimationType.RIGHT_LEFT:
                    TweenPosition.Begin(gameObject, animTime, new Vector3(0, 0,  ZDepth));

                    break;
                case ShowAnimationType.DOWN_SHOW:
                    TweenPosition.Begin(gameObject, 0.1f, new Vector3(0, 0,  ZDepth));
                    break;
                case ShowAnimationType.UP_SHOW:
                    TweenPosition.Begin(gameObject, 0.1f, new Vector3(0, 0,  ZDepth));

                    break;
                case ShowAnimationType.ALPHA_SHOW:
                    TweenAlpha.Begin(gameObject, animTime, 1f);
                    break;
                case ShowAnimationType.SCALE_SHOW:
                    // 0.2 × 0.8 = 0.16 s, so the scale settles before the 0.2 s end callback.
                    TweenScale.Begin(gameObject, animTime * 0.8f, Vector3.one * 1f);
                    break;
                default:
                    break;
            }
            // Runs for every ShowAnimationType that reaches this method, whichever case matched.
            Invoke("OnShowAnimationEnd", animTime);
        }

        /// <summary>
        /// 动画播放完成
        /// </summary>
        public virtual void OnShowAnimationEnd()
        {
            // Nothing in this class sets the flag back to false.
            this.IsShowAnimationEnd = true;
        }

        #endregion

        #region protect function 

        /// <summary>
        /// 初始化函数
        /// 由子类实现
        /// </summary>
        public virtual void Initialize()
        {

        }
        #region 弹出消息框

        /// <summary>
        /// 快捷播放提示框
        /// </summary>
        /// <param name="msg"></param>
        public void AlertMessageBox(string msg)
        {
            // Each AlertMessageBox overload ends in the four-argument version, defaulting the type
            // to OK and the callback to null.
            AlertMessageBox(AlertMessageType.OK, msg);
        }
        /// <summary>
        /// 显示提示框
        /// </summary>
        /// <param name="msg"></param>
        public void AlertMessageBox(string msg, DelegateEvent onOKEvent)
        {
            AlertMessageBox(AlertMessageType.OK, msg, onOKEvent);
        }
        /// <summary>
        /// 显示提示框
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        public void AlertMessageBox(AlertMessageType type, string msg)
        {
            AlertMessageBox(type, msg, null);
        }
        /// <summary>
        /// 显示提示框
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        /// <param name="onOKEvent"></param>
        public void AlertMessageBox(AlertMessageType type, string msg, DelegateEvent onOKEvent)
        {
            SceneManager.Instance.CurrentSence.AlertMessageBox(type, msg, onOKEvent);
        }

        /// <summary>
        /// 显示提示
        /// </summary>
        /// <param name="msg"></param>
        public void AlertMessageTip(string msg)
        {
            // Shows a self-removing floating tip instead of a dialog box.
            FontTipsManager.Instance.ShowTip(msg);
        }
        /// <summary>
        /// 显示确认
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="onOKEvent"></param>
        public void AlertConfirm(string msg, DelegateEvent onOKEvent)
        {
            // The same box with an OKAndCancel type; onOKEvent is passed through.
            AlertMessageBox(AlertMessageType.OKAndCancel, msg, onOKEvent);
        }
        #endregion
        /// <summary>
        /// 发送数据给服务器
        /// </summary>
        public void SendDataToServer(ushort cmd)
        {
            // Sends the command with a null payload.
            SendDataToServer(cmd, null);
        }
        /// <summary>
        /// 发送数据给服务器
        /// </summary>
        /// <param name="cmd"></param>
        public void SendDataToServer(ushort cmd, BaseCommand data)
        {
            NetManager.Instance.SendData(cmd, data);
        }
        /// <summary>
        /// 当窗口前一步覆盖着窗口 返回当前窗口
        /// </summary>
        public virtual void OnBack()
        {
            // Hides the window without destroying it, so OnFront can show it again with its state
            // intact.
            gameObject.SetActive(false);
        }
        /// <summary>
        /// 当后面的窗口关闭 激活当前窗口
        /// </summary>
        public virtual void OnFront()
        {
            // Reactivates the window. If a mask exists, its sprite switches to "mainbg" at full
            // alpha.
            gameObject.SetActive(true);
            if (bgmask != null)
            {
                UISprite spr = bgmask.GetComponent<UISprite>();
                spr.spriteName = "mainbg";
                spr.alpha = 1;
            }
            
        }
        //添加UIEffect
        public virtual GameObject AddUIEffect(string name)
        {
            // The effect is spawned at the origin, then moved to the UI effect layer on the root
            // and on every child.
            GameObject effectGo = ResourcesManager.Instance.InstantiateEffect(name, Vector3.zero);
            NGUITools.SetLayer(effectGo, BralaVio.FightCorpse.HUD.Windows.LayerType.LayerUIEffect);
            NGUITools.SetChildLayer(effectGo.transform, BralaVio.FightCorpse.HUD.Windows.LayerType.LayerUIEffect);
            // The effect becomes a child of this window only when an effect camera was found;
            // otherwise it stays where it was created, and the zero localPosition below is
            // relative to that parent.
            if (uIEffectCamera != null)
            {
                effectGo.transform.parent = transform;
            }
            // The effect is scaled up 360 times, presumably so it shows at the size of the UI's
            // units.
            effectGo.transform.localScale = Vector3.one * 360f;
            effectGo.transform.localPosition = Vector3.zero;

            //该UIEffect是否有强制渲染
            SetEeffctRenderQueue(effectGo);
            return effectGo;

        }
        /// <summary>
        /// 设置特效的renderQueue
        /// </summary>
        /// <param name="effectGo">Effect go.</param>
        protected void SetEeffctRenderQueue(GameObject effectGo)
        {
            // Covers renderers on the effect and all its children.
            Renderer[] rendererArr = effectGo.GetComponentsInChildren<Renderer>();
            foreach (Renderer item in rendererArr)
            {
                if (item.sharedMaterial != null)
                {
                    // Writing to sharedMaterial changes the material asset itself, so every
                    // renderer that shares it also gets queue 9999.
                    item.sharedMaterial.renderQueue = 9999;
                }
            }
        }
        /// <summary>
        /// 初始化Tab 
        /// </summary>
        /// <param name="tabArr"></param>
        public void InitTab(GameObject[] tabArr)
        {
            // Default tab size is 150 by 45.
            InitTab(tabArr, 150, 45);
        }
        /// <summary>
        /// 初始化Tab 
        /// </summary>
        /// <param name="tabArr"></param>
        public void InitTab(GameObject[] tabArr, int tabWidth, int tabHeight)
        {
            //初始化Tab
            GameObject go;
            UISprite sprite = null;
            for (int i = 0; i < tabArr.Length; i++)
            {
                go = tabArr[i];
                // Each tab must have children named "selbg" and "Background", or Find returns null
                // and the next line throws. Background is drawn 2 units shorter than selbg.
                sprite = go.transform.Find("selbg").GetComponent<UISprite>();
                sprite.width = tabWidth;
                sprite.height = tabHeight;

                sprite = go.transform.Find("Background").GetComponent<UISprite>();
                sprite.width = tabWidth;
                sprite.height = tabHeight - 2;

                // Tabs sit in a row with a 1-unit gap at y=1. At the default width, tab i=2 is at
                // x = 2 × 151 = 302.
                go.transform.localPosition = new Vector3(i * (tabWidth + 1), 1, 0);
                // Each tab gets a new listener that routes clicks to OnTabClick, which subclasses
                // override.
                go.AddComponent<UIEventListener>().onClick = OnTabClick;
            }
        }
        /// <summary>
        /// 点击Tab的代码
        /// </summary>
        /// <param name="button"></param>
        public virtual void OnTabClick(GameObject button)
        {

        }

        /// <summary>
        /// 设置直接删除
        /// </summary>
        bool isDispose = false;

        #endregion

        #region close 

        /// <summary>
        /// 默认不删除
        /// </summary>

        public void Close()
        {
            // Closes without disposing, so isModle windows are also taken off the scene's
            // modelWinList.
            Close(false);
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="isDispose">是否销毁</param>
        public void Close(bool isDispose)
        {
            // Stored before OnClose because OnClose reads the field, not a parameter.
            this.isDispose = isDispose;
            OnClose(null);
        }
        /// <summary>
        /// 界面关闭回调
        /// </summary>
        /// <param name="button"></param>
        public virtual void OnClose(GameObject button)
        {
            //判断是否需要隐藏
            if(hiddenTr!=null)
            {
                // When a hidden target is set, only the shrink-and-move runs now. The real close
                // comes later through HideClose, which calls Close() and so sets isDispose back to
                // false.
                MoveHiddenToGo();
                return;
            }

            if (OnCloseEvent != null)
            {
                OnCloseEvent();
            }
            // Cleared after invoking so the handler cannot run twice.
            OnCloseEvent = null;
            if (gameObject != null && gameObject.transform != null)
            {
                // Pushes the window back in NGUI depth before it is destroyed.
                NGUITools.PushBack(gameObject);
                // For isModle windows closed without disposal, the window is removed from the
                // scene's modelWinList and SetWinModel runs again.
                if (!isDispose && isModle)
                {
                    SceneManager.Instance.CurrentSence.modelWinList.Remove(gameObject);
                    SceneManager.Instance.CurrentSence.SetWinModel();
                }
                // Destroyed through ResourcesManager in both cases; isDispose only decides the
                // modelWinList step above.
                ResourcesManager.Instance.DestoryGameObject(gameObject);
                uIEffectCamera = null;
            }
        }

        #endregion

        #region close to hidden
        //窗口最小化功能
        /// <summary>
        /// 关闭到要隐藏的位置
        /// </summary>
        public Transform hiddenTr=null;
        /// <summary>
        /// The window shrinks to 0.05 scale over 0.3 s, then moves linearly to hiddenTr's world
        /// position over 0.2 s after a 0.3 s delay, so the move ends at 0.5 s. HideClose follows at
        /// 0.6 s. hiddenTr is cleared now so that later OnClose takes the normal path.
        /// </summary>
        public virtual void MoveHiddenToGo()
        {
            TweenScale.Begin(gameObject, 0.3f, Vector3.one * 0.05f);
              iTween.MoveTo(gameObject, iTween.Hash("position", hiddenTr.position, "time", 0.2f, "delay", 0.3f, "easetype", iTween.EaseType.linear));
            Invoke("HideClose", 0.6f);
            hiddenTr = null;
        }
        /// <summary>
        /// Called through Invoke by name from MoveHiddenToGo.
        /// </summary>
        void HideClose()
        {
            Close();
        }
        #endregion
    }
}
