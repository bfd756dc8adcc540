/*
 * Shows information about one campaign map: its name and description, an icon for its shown drop,
 * and an icon for each listed monster. Show fills everything from the city and map it is given and
 * keeps both for the buttons. btnInit closes the panel and requests entry into that map, and
 * btnClose only closes. OnClose always calls DelegateFuben.RunClose after the base close.
 */
using UnityEngine;
using BralaVio.FightCorpse.Manager;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Monster;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.Map;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene.State;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FubenMsgPanel : BrateLix.HUD.Windows.BaseWindow
    {
        public UILabel labTitle;//战役名称
        public UILabel labMp;
        public UILabel labMsg;
        public GameObject btnInit;
        public GameObject btnClose;
        public GameObject btnClean;
        public Transform boxMonster;
        public UITexture imgDrop;

        private MapVO _map;
        private CityVO _cityVO;
        private DropVO _drop;

        private string[] msts;
        private MonsterVo mstVO;
        private GameObject mstObj;
        private Transform mstTrans;
        private string mst = string.Empty;
        /// <summary>
        /// Shared position reused for every monster icon; only x changes per icon.
        /// </summary>
        private Vector3 pos = new Vector3(-390, -90, 0);


        #region 初始化
        void Awake()
        {
            this.transform.FindChild("labTitle").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_167");
            this.transform.FindChild("btnInit/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_168");
            this.transform.FindChild("labDrop").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_169");
            this.transform.FindChild("btnClean/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_170");

            btnInit.AddComponent<UIEventListener>().onClick = ClickHandler;
            btnClean.AddComponent<UIEventListener>().onClick = ClickHandler;
            btnClose.AddComponent<UIEventListener>().onClick = ClickHandler;
        }
        #endregion

        public void Show(CityVO cityVO, MapVO vo)
        {
            _cityVO = cityVO;
            _map = vo;
            labTitle.text = _map.name;
            labMp.text = "20/100";
            labMsg.text = _map.msg;
            _drop = DropManager.Instance.GetDropVOById(_map.dropid);

            if (_drop != null)
            {
                // Only items flagged isshow 1 count, and each known one overwrites imgDrop, so the
                // last such item's icon is the one shown.
                foreach (ItemVO item in _drop.items)
                {
                    if (item.isshow == 1)
                    {
                        GoodsBasic goodsItem = GoodsListManage.Instance.getBasicGood(item.goods_id);
                        if (goodsItem != null)
                        {
                            imgDrop.mainTexture = goodsItem.goodsIcon();
                        }
                    }
                }

            }

            // showMonster is a comma-separated list of monster ids. An empty or non-numeric entry
            // makes int.Parse throw. Unknown ids are skipped but still use their slot; for
            // example, "3,99,7" with 99 unknown places 3 at x -390 and 7 at x -150.
            msts = _map.showMonster.Split(',');
            for (int i = 0; i < msts.Length; i++)
            {
                mst = msts[i];
                mstVO = MonsterManager.Instance.GetMonsterVo(int.Parse(mst));
                if (mstVO != null)
                {
                    mstObj = ResourcesManager.Instance.InstantiateHUDObject("FuBenMstItem");
                    mstTrans = mstObj.transform;
                    mstTrans.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadTexture("mstIcon/" + mstVO.icon);
                    mstTrans.parent = boxMonster;
                    mstTrans.localScale = Vector3.one;
                    // Slot i sits at x = -390 + i*120, on a fixed y of -90.
                    pos.x = -390 + i * 120;
                    mstTrans.localPosition = pos;
                }
            }
        }

        public override void OnClose(GameObject button)
        {
            base.OnClose(button);

            // Runs after the base close for every close path, including the button handler below.
            DelegateFuben.Instance.RunClose();
        }

        private void ClickHandler(GameObject go)
        {
            // Closing runs first, which already calls RunClose once, then entry into the stored
            // city and map is requested and RunClose is called again.
            if (go.name == "btnInit")
            {
                OnClose(go);
                SceneManager.Instance.RequestEnterScence(_cityVO.id, _map.id);
                DelegateFuben.Instance.RunClose();
            }
            else if (go.name == "btnClose")
            {
                OnClose(go);
            }
        }

    }
}
