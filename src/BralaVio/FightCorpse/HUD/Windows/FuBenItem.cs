/*
 * Shows a map tile within a city. SetData loads the thumbnail from "FuBen/" plus the map's
 * thumbnail name and fills the name, the energy cost and the best level. It also hides the second
 * row of star sprites. Clicking the tile opens FubenMsgPanel with the stored city and map.
 */
using System;
using UnityEngine;
using BrateLix.Scene.VO.map;
using BrateLix.Resources;
using BralaVio.FightCorpse.Common;
using BrateLix.HUD;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenItem : GameBehaviour
    {
        public UILabel labMp;
        public UITexture LBg;
        public UISprite LTitleBg;
        public UILabel LTitleTxt;
        public UILabel LBestTxt;

        public UISprite LStart1;
        public UISprite LStart2;
        public UISprite LStart3;

        public UISprite LStart11;
        public UISprite LStart22;
        public UISprite LStart33;

        private MapVO map;
        private CityVO cityvo;
        private FubenMsgPanel msgPanelCls;


        public override void OnAwake()
        {
            base.OnAwake();
            // Adds a new UIEventListener on awake, so clicks on the tile reach ClickHandler.
            this.gameObject.AddComponent<UIEventListener>().onClick = this.ClickHandler;
        }

        public void SetData(CityVO cityVO, MapVO vo)
        {
            this.cityvo = cityVO;
            this.map = vo;
            this.LBg.mainTexture = ResourcesManager.Instance.LoadTexture("FuBen/" + vo.thumbnail);
            this.LTitleTxt.text = vo.name;
            // Takes the localized "energy" text and replaces its %count% token with energy1, for
            // example 6.
            this.labMp.text = LanguageManager.Instance.GetValueByKey("energy").Replace("%count%", vo.energy1.ToString());

            this.LBestTxt.text = LanguageManager.Instance.GetValueByKey("bestlevel") + vo.bastLevel;

            this.LStart11.gameObject.SetActive(false);
            this.LStart22.gameObject.SetActive(false);
            this.LStart33.gameObject.SetActive(false);
        }

        /// <summary>
        /// Passes the city and map stored by the last SetData call, so SetData should run before
        /// the tile can be clicked.
        /// </summary>
        private void ClickHandler(GameObject go)
        {
                msgPanelCls = HUDManager.Instance.ShowWindow("FubenMsgPanel").GetComponent<FubenMsgPanel>();
                msgPanelCls.Show(cityvo, map);
        }
    }
}
