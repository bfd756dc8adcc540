/*
 * Loading overlay. It translates its Label child before base setup, then adds a faint mask at
 * alpha 0.1. Show reveals the title after 0.5 seconds and ignores repeat calls until OnClose,
 * which hides the window instead of destroying it.
 */
using UnityEngine;
using BrateLix.Scene;
namespace BrateLix.HUD.Windows
{
    public class LoadingWin : BaseWindow
    {
        public UILabel title;
        public UnityEngine.Transform LoadingIcon;
        bool isLoading;
        public LoadingWin()
        {
            // Set in the constructor so the flag is already true when base OnAwake builds the
            // screen-sized collider.
            isModle = true;
        }
        public override void OnAwake()
        {
            //翻译
            transform.FindChild("Label").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_16");
            base.OnAwake();
            // Base OnAwake already adds a mask when isMask is true; this one is an extra instance
            // kept in a local, not in the bgmask field.
            GameObject bgmask = InstantiateHUDObject("bgmask");
            bgmask.transform.parent = this.transform;
            bgmask.transform.localPosition = Vector3.zero;
            bgmask.transform.localScale = Vector3.one;
            bgmask.layer = gameObject.layer;
            UISprite sprite = bgmask.GetComponent<UISprite>();
            sprite.depth = -10;
            sprite.alpha = 0.1f;
        }


        public void Show()
        {
            // The flag blocks repeat Shows until OnClose clears it, so the 0.5 s title delay is
            // not restarted.
            if (!isLoading)
            {
                title.gameObject.SetActive(false);
                CancelInvoke("OnShow");
                Invoke("OnShow", 0.5f);
                isLoading = true;
            }
          
        }

        void OnShow()
        {
            NGUITools.BringForward(gameObject);
            title.gameObject.SetActive(true);
        }
        /// <summary>
        /// Does not call the base: OnCloseEvent is not fired and the object is deactivated, not
        /// destroyed, so it can be shown again.
        /// </summary>
        public override void OnClose(GameObject button)
        {
            CancelInvoke("OnShow");
            gameObject.SetActive(false);
            isLoading = false;
        }
    }

}
