/*
 * Shows one entry in the map list for one difficulty: the map name, its lock state, and the stars
 * earned. SetData works out isOpened and isPass from that difficulty's status field, shows the
 * earned stars when the map is passed, and binds a click only when the map is open. A click hands
 * mapVO to OnClickFuBenListItem. OnChangeModel redraws the same map for another difficulty.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.VO.map;



namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenListItem : MonoBehaviour
    {
        public UILabel labName;
        public UILabel labLock;
        public UILabel labClose;
        public UISprite spLock;
        public UITexture bg;
        public GameObject[] Stars;

        [HideInInspector]
        public MapVO mapVO;

        [HideInInspector]
        public ClickFuBenListItemDelegateEvent OnClickFuBenListItem;

        [HideInInspector]
        public bool isOpened;

        [HideInInspector]
        public bool isPass;

        void Awake()
        {
            // The lock label is set once, here; SetData only shows or hides spLock.
            labLock.text = LanguageManager.Instance.GetValueByKey("LABLE_211");
        }

        /// <summary>
        /// Reuses the stored mapVO, so SetData must have run at least once before this.
        /// </summary>
        public void OnChangeModel(int model)
        {
            SetData(mapVO, model);
        }

        public void SetData(MapVO vO, int model)
        {
            mapVO = vO;

            labName.text = vO.name;
            foreach (GameObject item in Stars)
            {
                item.SetActive(false);
            }

            // Both flags are reset before each redraw, so switching difficulty does not carry over
            // the old state. A model that matches no case leaves the entry locked.
            isOpened = false;
            isPass = false;
            // A status above 0 means open, and above 1 means passed. For example, status 2 is open
            // and passed, 1 is open only, and 0 is locked.
            switch (model)
            {
                case FuBenManager.EASY:
                    if (vO.status_1 > 0) isOpened = true;
                    if (vO.status_1 > 1) isPass = true;
                    break;
                case FuBenManager.NORMAL:
                    if (vO.status_2 > 0) isOpened = true;
                    if (vO.status_2 > 1) isPass = true;
                    break;
                case FuBenManager.HELL:
                    if (vO.status_3 > 0) isOpened = true;
                    if (vO.status_3 > 1) isPass = true;
                    break;
            }

            // Reuses an existing listener, so repeated SetData calls do not stack components.
            UIEventListener listener = base.GetComponent<UIEventListener>();
            if (listener == null)
            {
                listener = base.gameObject.AddComponent<UIEventListener>();
            }
            if (isOpened)
            {
                if (isPass)
                {
                    int stars = 0;
                    switch (model)
                    {
                        case FuBenManager.EASY:
                            stars = mapVO.star_1;
                            break;
                        case FuBenManager.NORMAL:
                            stars = mapVO.star_2;
                            break;
                        case FuBenManager.HELL:
                            stars = mapVO.star_3;
                            break;
                    }

                    // Stars beyond the number of sprites are ignored. For example, star_2 = 5 with
                    // 3 sprites shows all three.
                    for (int i = 0; i < stars; i++)
                    {
                        if (i < Stars.Length)
                        {
                            Stars[i].SetActive(true);
                        }
                    }
                }
                labClose.gameObject.SetActive(false);
                spLock.gameObject.SetActive(false);
                listener.onClick = OnClickItem;
            }
            else
            {
                spLock.gameObject.SetActive(true);
                // Clearing onClick makes a locked entry ignore taps.
                listener.onClick = null;
            }
        }

        private void OnClickItem(GameObject item)
        {
            if (OnClickFuBenListItem != null)
            {
                OnClickFuBenListItem(mapVO);
            }
        }
    }
}
