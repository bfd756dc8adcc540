/*
 * Builds a horizontally paged map of cities and keeps a row of page toggles and a focus highlight
 * in step with the scroll position. OnAwake creates one city item and one page toggle for each
 * city with a positive id, so the two lists share the same index, and it counts opened cities to
 * choose a starting page. Each stop of the scroll comes through onStoppedMoving, whether it
 * follows a drag, the prev or next button, or the first spring. That method works out the page
 * from the x position at 800 units per page, lights its toggle and places the highlight. A city
 * item can open the dungeon window only while that highlight is active.
 */
using BrateLix.Scene.Map;
using UnityEngine;
using System.Collections.Generic;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Global;
using BrateLix.Scene;
using BrateLix.HUD.Windows;
using GameFramework;
using BrateLix.Scene.Characters;
using BrateLix.FargmentSystem;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.HUD.Components;
using BralaVio.FightCorpse.Main;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Message;
using BralaVio.FightCorpse.WIN;
using MessageGateway;
using BralaVio.FightCorpse.UI;

namespace BralaVio.FightCorpse.HUD.Windows {
    public class WorldMap:BaseWindow {

        public UIScrollView cityScroll;// 滚动内容
        public UITable cityItemContent;
        public UITable pageItemContent;
        private List<CityItem> cityItemArr;
        private List<UIToggle> pageItemArr;

        public GameObject btnPrev;
        public GameObject btnNext;

        /// <summary>
        /// Number of opened cities counted in OnAwake; ResetCityScroll springs to page prevCityId -
        /// 1.
        /// </summary>
        private int prevCityId;
        /// <summary>
        /// Page index last computed by onStoppedMoving; it indexes both cityItemArr and
        /// pageItemArr.
        /// </summary>
        private int curIndex;

        /// <summary>
        /// Toggle that is currently lit, kept so it can be switched off before another is lit or
        /// when a drag starts.
        /// </summary>
        private UIToggle prePageItem;

		public GameObject focuceffect;

        private int curSelModel = 1;
        
        public override void OnAwake() {
            base.OnAwake();

			SetEeffctRenderQueue(focuceffect);
			focuceffect.SetActive(false);

            cityScroll.onDragStarted += new UIScrollView.OnDragNotification(this.onDragStarted);
            cityScroll.onStoppedMoving += new UIScrollView.OnDragNotification(this.onStoppedMoving);

            btnPrev.AddComponent<UIEventListener>().onClick = OnPrev;
            btnNext.AddComponent<UIEventListener>().onClick = OnNext;


            cityItemArr = new List<CityItem>();
            pageItemArr = new List<UIToggle>();


            foreach (CityVO city in MapManager.Instance.CityDic.Values) {
                if (city.id > 0) {

                    // Adding one column per city keeps every city item in a single row.
                    cityItemContent.columns += 1;

                    Transform itemTran = InstantiateHUDObject("CityItem").transform;
                    itemTran.parent = cityItemContent.transform;
                    itemTran.localPosition = Vector3.zero;
                    itemTran.localScale = Vector3.one;

                    CityItem cityItem = itemTran.GetComponent<CityItem>();
                    cityItem.OnOpenFuBen = new OpenFuBenDelegateEvent(this.OnOpenFuBen);
                    cityItem.SetData(city);
                    cityItemArr.Add(cityItem);

                    itemTran = InstantiateHUDObject("pageItem").transform;
                    itemTran.parent = pageItemContent.transform;
                    itemTran.localPosition = Vector3.zero;
                    itemTran.localScale = Vector3.one;

                    pageItemArr.Add(itemTran.GetComponent<UIToggle>());

                    if (city.isOpened) {
                        prevCityId += 1;
                    }
                    
                }           
            }

            pageItemContent.repositionNow = true;
            cityItemContent.repositionNow = true;

            SceneManager.Instance.CurFubenLevel = curSelModel;
            // With at least one opened city the scroll springs to it after 0.1 seconds; OnClose
            // cancels this pending call if the window closes first.
            if(prevCityId > 0){
                Invoke("ResetCityScroll",0.1f);
            }else{
                cityScroll.ResetPosition();
            }
                        
        }
        
        private void onStoppedMoving() {
            if (pageItemArr == null) return;
            // The page index comes from the scroll offset: ceil x, divide by 800, take the
            // absolute value and floor it. For x = -1650 that gives -1650, -2.06, 2.06 and page 2;
            // for x = -799.6 it gives page 0.
            curIndex = Mathf.FloorToInt(Mathf.Abs(Mathf.CeilToInt(cityScroll.transform.localPosition.x) / 800f));

            if (prePageItem != null) {
                prePageItem.value = false;
            }

            if (curIndex > -1 && curIndex < pageItemArr.Count) {

                prePageItem = pageItemArr[curIndex];
                prePageItem.value = true;
            }
            

            // The highlight follows the last open entry of the city on this page; an index outside
            // the list, or no such entry, hides it.
            FuBenListItem fubenItem = (curIndex > -1 && curIndex < cityItemArr.Count) ? cityItemArr[curIndex].GetlLastOpen() : null;
            if (fubenItem != null) {

				focuceffect.transform.position = fubenItem.transform.position;
				focuceffect.SetActive(true);
			}
			else {

				focuceffect.SetActive(false);
			}

			
        }
        private void onDragStarted() {
            
            // Clears the lit toggle and hides the highlight until onStoppedMoving sets them again,
            // so OnOpenFuBen does nothing while the scroll moves.
            if (prePageItem != null) {
                prePageItem.value = false;
            }

			focuceffect.SetActive(false);
        }

        private void ResetCityScroll() {
            // Example: with 3 opened cities the target x is -1600, which is page 2; onFinished
            // reruns the page logic once the spring settles.
            SpringPanel panel = SpringPanel.Begin(cityScroll.gameObject, new Vector3((prevCityId - 1) * -800, 0, 0), 10f);
            panel.onFinished = onStoppedMoving;
        }

        private void OnPrev(GameObject btn) {
            int temp = Mathf.FloorToInt(Mathf.Abs(Mathf.CeilToInt(cityScroll.transform.localPosition.x) / 800f));

            // Moves back only when not already on page 0, clearing the toggle and highlight first
            // as a drag would.
            if (temp > 0) {
                onDragStarted();

                SpringPanel panel = SpringPanel.Begin(cityScroll.gameObject, new Vector3((temp - 1) * -800, 0, 0), 10f);
                panel.onFinished = onStoppedMoving;
            }

        }
        private void OnNext(GameObject btn) {
            int temp = Mathf.FloorToInt(Mathf.Abs(Mathf.CeilToInt(cityScroll.transform.localPosition.x) / 800f));

            // Stops at the last page, pageItemArr.Count - 1.
            if (temp < pageItemArr.Count - 1) {
                onDragStarted();

                SpringPanel panel = SpringPanel.Begin(cityScroll.gameObject, new Vector3((temp + 1) * -800, 0, 0), 10f);
                panel.onFinished = onStoppedMoving;
            }
        }

        public void OnOpenFuBen(CityVO cityVO, MapVO mapVO) {
			// Acts only while the highlight is shown, so a click during a drag or on a page
			// without an open entry does nothing. The highlight stays hidden while the dungeon
			// window is open, and FuBenWindowClose shows it again.
			if(focuceffect.activeInHierarchy){
				FuBenWindow win = SceneManager.Instance.CurrentSence.ShowWindow("FuBenWindow").transform.GetComponent<FuBenWindow>();
				win.SetData(cityVO.id);
				win.ClickFuBenListItem(mapVO);
				win.OnCloseEvent += FuBenWindowClose;
				focuceffect.SetActive(false);
			}
        }


        void FuBenWindowClose() {
			focuceffect.SetActive(true);
        }

        public override void OnClose(GameObject button)
        {
            ((HomeScene)SceneManager.Instance.CurrentSence).PlayPosition(false);
            CancelInvoke("ResetCityScroll");
            base.OnClose(button);
        }
    }
}
