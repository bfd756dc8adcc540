/*
 * Shows one city's campaign maps, lets the player pick a difficulty mode and a map, and starts the
 * fight. OnAwake wires the buttons and the start callbacks of both child panels and subscribes to
 * server data, and SetData must run before the mode, award or start handlers because they all read
 * cityVo. Picking a map fills fuBenDetail and fuBenOther and slides them into place. Their start
 * callback comes back to OnStarFuBen, which either opens friend selection or enters the map, first
 * asking the server for fighter data (command 30015) when friends were chosen. Every server reply
 * is also forwarded to both panels until OnClose unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.VO.map;
using BrateLix.HUD.Windows;
using BrateLix.LocalData;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Map;
using BrateLix.Scene.Monster;
using BrateLix.Net;
using BrateLix.Resources;
using BrateLix.Audio;
using BrateLix.Utils;
using BrateLix.Scene.Friend;
using BrateLix.Scene.VO;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Network.Command;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.VO.Chat;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 战役窗口
    /// </summary>
    public class FuBenWindow : BaseWindow
    {
        /// <summary>
        /// 上一次出战副本
        /// </summary>
        public static string LAST_FIGHT_CITY = "LAST_FIGHT_CITY";

        public UILabel titleTxt;

        public FuBenDetail fuBenDetail;//出战界面
        public FuBenOther fuBenOther;//提供协助界面
        public GameObject mapList;//地图列表

        public UIScrollView FubenListScrollView;

        public UIButton btnModel;//切换模式
        public UIButton btnAward;//宝物200X显示

        private CityVO cityVo;
        private List<FuBenListItem> fuBenListItemList;

        /// <summary>
        /// Set in OnStarFuBen and read later in StartFight, possibly only after the 30015 reply
        /// arrives, so it carries the chosen map across that round trip.
        /// </summary>
        private int selMapId;//选择出战的MAP_ID

        /// <summary>
        /// Starts at 1. It is passed to the detail panel and the mode window, and saved when a
        /// fight starts.
        /// </summary>
        public int selModel = 1;//选中的模式

        public override void OnAwake()//重写Awake
        {
            // These paths must match the prefab hierarchy, because FindChild returns null for a
            // missing path and the GetComponent call on it then throws.
            this.transform.FindChild("Anchor_Left/MapList/top/btnAward/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_39");
            this.transform.FindChild("Anchor_Left/MapInfo/Power/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_40");
            this.transform.FindChild("Anchor_Left/MapInfo/Monster/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_41");
            this.transform.FindChild("Anchor_Left/MapInfo/Dorp/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_42");
            this.transform.FindChild("Anchor_Left/MapInfo/btnStart/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_43");

            btnModel.gameObject.AddComponent<UIEventListener>().onClick = OnSelModel;
            btnAward.gameObject.AddComponent<UIEventListener>().onClick = OnShowFuBenAward;

            fuBenDetail.OnStarFuBenDelegateEvent = OnStarFuBen;
            fuBenOther.OnStarFuBenDelegateEvent = OnStarFuBen;

            // Parks the assist panel two screen widths to the right, off-screen, until a map click
            // tweens it to x 235.
            fuBenOther.transform.localPosition = new Vector3(2 * Screen.width, 0, 0);
            fuBenListItemList = new List<FuBenListItem>();

            base.OnAwake();

            // This subscription is removed only in OnClose, so the handler stays attached if the
            // window goes away by another route.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

        }

        public void SetData(int city_id)
        {
            fuBenDetail.gameObject.SetActive(false);
            fuBenDetail.mapList = mapList;

            cityVo = MapManager.Instance.GetCityVOById(city_id);
        }

        private void OnSelModel(GameObject item)
        {
            FuBenModelWindow content = ShowWindow("FuBenModelWindow").GetComponent<FuBenModelWindow>();
            content.OnSelFuBenModel = OnSelFuBenModel;
            content.SetData(cityVo.passLevel, selModel);
        }

        public void ClickFuBenListItem(MapVO vo)
        {
            // Both panels get the same map. The detail panel snaps with a zero-length tween to x
            // -235, while the assist panel slides over 0.3 seconds to x 235.
            fuBenDetail.SetData(vo, selModel);
            fuBenOther.mapVO = vo;

            fuBenDetail.gameObject.SetActive(true);

            TweenPosition.Begin(fuBenDetail.gameObject, 0f, new Vector3(-235, 0, 0));
            TweenPosition.Begin(fuBenOther.gameObject, 0.3f, new Vector3(235, 0, 0));
        }

        /// <summary>
        /// 选择模式回调
        /// </summary>
        private void OnSelFuBenModel(int modle)
        {
            // The chained assignment also stores the mode as the scene manager's current level, so
            // the scene sees the same choice.
            selModel = SceneManager.Instance.CurFubenLevel = modle;
            // The parameter is reused to build the label key "LABEL" + (15 + mode); for example,
            // mode 2 reads key "LABEL17".
            modle = 15 + selModel;
            btnModel.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL" + modle);

            // Every list item switches to the new mode, and only the first is also clicked, which
            // reopens the detail panel for it. With an empty list, nothing is selected.
            int i = 0;
            foreach (FuBenListItem item in fuBenListItemList)
            {
                item.OnChangeModel(selModel);
                if (i == 0)
                {
                    ClickFuBenListItem(item.mapVO);
                }
                i++;
            }
            FubenListScrollView.ResetPosition();
        }

        /// <summary>
        /// 显示副本宝箱
        /// </summary>
        private void OnShowFuBenAward(GameObject go)
        {
            FuBenAwardWindow content = ShowWindow("FuBenAwardWindow").GetComponent<FuBenAwardWindow>();
            content.SetData(cityVo);
        }

        /// <summary>
        /// 出战副本
        /// </summary>
        /// <param name="step">0:选择好友 1:出战副本</param>
        public void OnStarFuBen(int mapId, int step)
        {
            // Step 0 slides the assist panel into place and opens friend selection. Chosen friends
            // go to fuBenOther.OSelFriend, and closing the friend window also closes this window.
            if (step == 0)
            {
                TweenPosition.Begin(fuBenOther.gameObject, 0.3f, new Vector3(235, 0, 0));

                SelectFriendWindow content = SceneManager.Instance.CurrentSence.ShowWindow("SelectFriendWindow").GetComponent<SelectFriendWindow>();
                content.OnCloseEvent = OSelFriendClose;
                content.OnSelectFriendDelegateEvent = fuBenOther.OSelFriend;
            }
            else if (step == 1)
            {
                selMapId = mapId;
                // With friends chosen, StartFight is deferred until the 30015 reply stores their
                // data; without friends, the fight starts at once.
                if (fuBenOther.friendVOList.Count > 0)
                {
                    CCMD30015 getFightersInfoCommand = new CCMD30015();
                    getFightersInfoCommand.friendList = fuBenOther.friendVOList;
                    SendDataToServer(30015, getFightersInfoCommand);
                }
                else
                {
                    StartFight();
                }
            }
        }

        private void StartFight()
        {
            // The city id is saved as the last fought city and the mode is saved under slot 0
            // before entry is requested.
            LocalDataManager.Instance.SaveValue(LAST_FIGHT_CITY, cityVo.id);
            LocalDataManager.Instance.SaveFuBenModel(0, selModel);

            SceneManager.Instance.RequestEnterScence(cityVo.id, selMapId);
        }


        private void OSelFriendClose()
        {
            Close();
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 30003:
                    // Reply 30003 refreshes the red-dot notice flag on the award button for this
                    // city.
                    btnAward.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.ChecFubenNotice(cityVo);
                    break;
                case 30015:
                    // The returned player list is stored as the fight friends before the scene is
                    // entered.
                    FriendManager.Instance.FightFriends = ((SCMD30015)data).playerList;
                    StartFight();
                    break;
            }
            // Each command, handled above or not, is passed on to both panels.
            fuBenOther.OnReceiveServerData(cmd, data);
            fuBenDetail.OnReceiveServerData(cmd, data);
        }

        public override void OnClose(GameObject button)
        {
            // Unsubscribes before the base close, so no reply reaches this window afterwards.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }

    }
}
