/*
 * Singleton that lazily builds the UI root with a camera and a Windows panel, then instantiates
 * window prefabs under that panel. Root, panel and camera are static and shared. Modal windows are
 * also recorded in the current scene's modelWinList. One LoadingWin is created once and reused for
 * every network wait.
 */
using UnityEngine;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.HUD.Windows;

namespace BrateLix.HUD
{
    /// <summary>
    /// HUD 管理：UI 根节点、窗口的打开和等待提示
    /// </summary>
    public class HUDManager
    {
        private static readonly HUDManager _instance = new HUDManager();
        public static HUDManager Instance { get { return _instance; } }

        public static Transform mRoot;
        public static GameObject windowsPanel;
        public static Camera mHUDCamera;

        public GameObject mUIEffectCamera;
        public string LOADING_TEXT_DEFUALT;

        private LoadingWin loadingWin;

        /// <summary>
        /// UI 根节点随场景销毁，需要时重建
        /// </summary>
        private void CheckRoot()
        {
            // Unity treats a destroyed object as null here, so the root is rebuilt after a scene
            // unload.
            if (mRoot != null) return;
            GameObject root = new GameObject("UIRoot");
            root.AddComponent<UIRoot>();
            mRoot = root.transform;
            GameObject cameraGo = new GameObject("Camera");
            cameraGo.transform.parent = mRoot;
            mHUDCamera = cameraGo.AddComponent<Camera>();
            cameraGo.AddComponent<UICamera>();
            windowsPanel = new GameObject("Windows");
            windowsPanel.transform.parent = mRoot;
            windowsPanel.AddComponent<UIPanel>();
        }

        /// <summary>
        /// 打开窗口
        /// </summary>
        public GameObject ShowWindow(string name)
        {
            CheckRoot();
            GameObject go = ResourcesManager.Instance.InstantiateGameObject(ResourcesManager.HUD_Prefab_Path + "/" + name);
            // Local position and scale are reset after reparenting, which keeps the world
            // transform, so the window sits at the panel origin at unit scale.
            go.transform.parent = windowsPanel.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            return go;
        }

        /// <summary>
        /// 打开模态窗口
        /// </summary>
        public GameObject ShowModelWindow(string name)
        {
            GameObject go = ShowWindow(name);
            // With no current scene the window still opens but is not tracked.
            if (SceneManager.Instance.CurrentSence != null)
            {
                SceneManager.Instance.CurrentSence.modelWinList.Add(go);
            }
            return go;
        }

        /// <summary>
        /// 网络等待提示
        /// </summary>
        public void ShowLoading(bool isShow)
        {
            if (isShow)
            {
                if (loadingWin == null)
                {
                    loadingWin = ShowWindow("LoadingWin").GetComponent<LoadingWin>();
                    // The title is set only when the window is first created.
                    loadingWin.title.text = LOADING_TEXT_DEFUALT;
                }
                loadingWin.gameObject.SetActive(true);
                loadingWin.Show();
            }
            else if (loadingWin != null)
            {
                // Hiding before any show does nothing.
                loadingWin.Close();
            }
        }
    }
}
