/*
 * Drives the main info bar. It shows the player's name, avatar and VIP mark, plus a row of value
 * slots (gold, cash, energy and others) whose types come from the front window's mTitleInfo, or
 * from this window's own list when no window is open. Full windows are pushed with SetWindowInfo
 * and popped by the back button through winList, which switches between the player view and the
 * window view. A TimerManager timer counts energy back up toward max_energy and rewrites the
 * energy slot each tick. RoleManager's update event redraws every slot and plays a change effect
 * that shows how much a value moved.
 */
using BralaVio.FightCorpse.Common;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene;
using BralaVio.FightCorpse.Config;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Buff;
using BrateLix.Scene.Task;
using BrateLix.Scene.Map;
using BralaVio.FightCorpse.Scene;
using Welrinex.GameBase.SDK;
using System;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Cash;
using BralaVio.FightCorpse.Utils;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Arena;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class MainInfoWindow : BaseWindow
    {
        #region Member values

        public GameObject[] ValueArr;
        public UILabel labName;
        public UIAnchor anchor;
        public GameObject playerInfo;
        public GameObject windInfo;
        public GameObject btnBack;
        public GameObject btnSetting;
        public Transform valueInfo;
        public UISprite tetAvatar;
        public UISprite spVip;

        /// <summary>
        /// Stack of open full windows, with the front one last; curWindow mirrors its top entry, or
        /// null when the stack is empty.
        /// </summary>
        private List<BaseWindow> winList = new List<BaseWindow>();
        private BaseWindow curWindow = null;
        private int tiredTimeId;//疲劳时间Id
        private DateTime tiredTime;//回满精力数值时间
        private DateTime beginTime;//倒数开始时间
        private Transform cashShopWindow;

        /// <summary>
        /// Index in ValueArr of the slot showing energy, or -1 when the current title list has no
        /// Power entry; ShowEnergyNum writes only when it is 0 or more.
        /// </summary>
        private int powerValueIndex = -1;
        #endregion
        public void ShowCashWindow()
        {
            OnClickAddCash(null);
        }

        public override void Initialize()
        {
            base.Initialize();

            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent += OnMainRoleInfoUpdate;
            // Avatar sprite name is the prefix plus the career number, e.g. career 3 gives
            // "seer_ztx_03".
            tetAvatar.spriteName = "seer_ztx_0" + RoleManager.Instance.roleBaseInfo.career;

            if (RoleManager.Instance.roleBaseInfo.isVip)
            {
                spVip.gameObject.SetActive(true);
            }
            else
            {
                spVip.gameObject.SetActive(false);
            }

            btnBack.AddComponent<UIEventListener>().onClick = OnBack;
            btnSetting.AddComponent<UIEventListener>().onClick = OnShowSetting;
            this.playerInfo.AddComponent<UIEventListener>().onClick = OnClickAvatar;

            // The collider makes the VIP icon receive clicks; its 150 by 50 box sets the clickable
            // area.
            BoxCollider boxCollider = VipIconGameObject.AddComponent<BoxCollider>();
            boxCollider.size = new Vector3(150, 50, 0);
            UIEventListener.Get(VipIconGameObject).onClick = OnVipClick;
            SetBGPosition();

            foreach (GameObject item in ValueArr)
            {
                GameObject btnAdd = item.transform.FindChild("btnAdd").gameObject;
                // Each slot's add button gets its listener here, before any refresh, because
                // OnMainRoleInfoUpdate only fetches that listener to set its onClick.
                btnAdd.AddComponent<UIEventListener>();
            }
            BackPosition.PlayReverse();
        }

        public override void OnStart()
        {
            base.OnStart();
            SetTitleInfo(curWindow);
            ShowEnergyNum();
            // The energy timer is created on every start but only started while energy is below
            // max; tiredTime marks when the next point is due, counted from now.
            tiredTimeId = TimerManager.Instance.Add(this.EnergyRestoreTime, 1, false);
            if (RoleManager.Instance.roleBaseInfo.energy < RoleManager.Instance.roleBaseInfo.max_energy)
            {
                tiredTime = System.DateTime.Now.AddSeconds(RoleManager.Instance.roleBaseInfo.energy_time);
                beginTime = System.DateTime.Now;
                TimerManager.Instance.Start(tiredTimeId);
                ShowEnergyNum();
            }
            ShowOnTop();
        }

        #region for Event
        private void OnMainRoleInfoUpdate()
        {
            GameObject go = null;
            GameObject btnAdd = null;
            int curIndex = 0;
            UILabel labValue;
            UISprite spBg = null;

            // Slots follow the front window's title list if one is open, otherwise this window's
            // own mTitleInfo. Entries beyond the number of ValueArr slots are skipped.
            List<TitleType> titlelist = this.mTitleInfo;

            if (curWindow != null)
            {
                titlelist = curWindow.mTitleInfo;
            }
            powerValueIndex = -1;

            tetAvatar.spriteName = "seer_ztx_0" + RoleManager.Instance.roleBaseInfo.career;

            foreach (TitleType titleId in titlelist)
            {
                if (curIndex < ValueArr.Length)
                {
                    go = ValueArr[curIndex];
                    btnAdd = go.transform.FindChild("btnAdd").gameObject;
                    spBg = go.GetComponent<UISprite>();
                    // A window with disableMainButton hides every add button; some cases below
                    // then hide or show it again for their own slot.
                    if (curWindow != null && curWindow.disableMainButton)
                    {
                        btnAdd.SetActive(false);
                    }
                    else
                    {
                        btnAdd.SetActive(true);
                    }
                    go.SetActive(true);
                    labValue = go.transform.FindChild("labValue").GetComponent<UILabel>();
                    labValue.fontSize = 20;
                    int getValue = 0;
                    ValueItem value;//显示获得多少
                    switch (titleId)
                    {
                        case TitleType.None:
                            go.SetActive(false);
                            break;
                        case TitleType.Gold:
                            {
                                spBg.spriteName = "gold";
                                // The change amount is the new value minus the number the label
                                // showed before, e.g. label "120" and gold 150 give 30. When the
                                // label is not a plain number, the change stays 0 and no effect
                                // plays.
                                if (IsNumberic(labValue.text))
                                {
                                    getValue = int.Parse(labValue.text);
                                    getValue = RoleManager.Instance.roleBaseInfo.gold - getValue;
                                }
                                labValue.text = RoleManager.Instance.roleBaseInfo.gold.ToString();
                                btnAdd.GetComponent<UIEventListener>().onClick = OnShowBuyGold;
                                break;
                            }
                        case TitleType.Cash:
                            {
                                spBg.spriteName = "cash";
                                if (IsNumberic(labValue.text))
                                {
                                    getValue = int.Parse(labValue.text);
                                    getValue = RoleManager.Instance.roleBaseInfo.cash - getValue;
                                }
                                labValue.text = RoleManager.Instance.roleBaseInfo.cash.ToString();
                                btnAdd.GetComponent<UIEventListener>().onClick = OnClickAddCash;
                                break;
                            }
                        case TitleType.Power:
                            {
                                spBg.spriteName = "energy";
                                // Energy text is built by ShowEnergyNum, which needs this index
                                // set first.
                                powerValueIndex = curIndex;
                                ShowEnergyNum();
                                btnAdd.GetComponent<UIEventListener>().onClick = OnShowSkopWin;
                                break;
                            }
                        case TitleType.Love:
                            {
                                spBg.spriteName = "love";
                                if (IsNumberic(labValue.text))
                                {
                                    getValue = int.Parse(labValue.text);
                                    getValue = RoleManager.Instance.roleBaseInfo.love - getValue;
                                }
                                labValue.text = RoleManager.Instance.roleBaseInfo.love.ToString();
                                btnAdd.SetActive(false);
                                break;
                            }
                        case TitleType.ArenaScore:
                            {
                                spBg.spriteName = "arenaicon01";
                                // Shows challenge count over the arena maximum; no change amount
                                // is worked out for this slot.
                                labValue.text = ArenaManager.Instance.challenge_num.ToString() + "/" + RoleManager.Instance.roleBaseInfo.arena_max_num.ToString();
                                btnAdd.SetActive(true);
                                btnAdd.GetComponent<UIEventListener>().onClick = OnShowSkopWin;

                                break;
                            }
                        case TitleType.Hounor:
                            {
                                spBg.spriteName = "honour";
                                if (IsNumberic(labValue.text))
                                {
                                    getValue = int.Parse(labValue.text);
                                    getValue = RoleManager.Instance.roleBaseInfo.honour - getValue;
                                }
                                labValue.text = RoleManager.Instance.roleBaseInfo.honour.ToString();
                                btnAdd.SetActive(false);
                                break;
                            }
                        case TitleType.FriendNum:
                            {
                                spBg.spriteName = "frisx01";
                                // Friend count is shown over a fixed 50, with no change effect.
                                labValue.text = FriendManager.Instance.friendList.Values.Count + "/50";
                                btnAdd.SetActive(false);
                                break;
                            }
                    }

                    // No change effect plays on the first fill after SetTitleInfo, so switching
                    // windows does not animate every value.
                    if (getValue != 0 && !isfirst)
                    {
                        value = go.GetComponent<ValueItem>();
                        value.ValueChangeEffct(getValue);
                    }
                    curIndex++;
                }
            }
            isfirst = false;
            labName.text = RoleManager.Instance.roleBaseInfo.name;

            if (RoleManager.Instance.roleBaseInfo.isVip)
            {
                this.spVip.gameObject.SetActive(true);
            }
            else
            {
                this.spVip.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// True from SetTitleInfo until the next refresh ends; it stops change effects on a fresh
        /// redraw.
        /// </summary>
        private bool isfirst = true;
        private bool IsNumberic(string oText)
        {
            try
            {
                // True only if Convert.ToInt32 parses the text; any exception gives false, e.g.
                // "12/20" or "abc".
                int var = Convert.ToInt32(oText);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void ShowEnergyNum()
        {
            string hourAndMinutes = string.Empty;
            if (RoleManager.Instance.roleBaseInfo.energy < RoleManager.Instance.roleBaseInfo.max_energy)
            {//如果没有满状态
                // The countdown to the next point is wrapped in NGUI colour markup: green text,
                // then [-] to close it.
                hourAndMinutes = " [33ff00]" + TimerUtils.GetIntervalTime(tiredTime, false, true, true) + "[-]";
            }
            if (powerValueIndex > -1)
            {
                // The slot reads energy/max and then the countdown, e.g. "8/20 [33ff00]…[-]", or
                // just "20/20" when full.
                hourAndMinutes = RoleManager.Instance.roleBaseInfo.energy.ToString() + "/" + RoleManager.Instance.roleBaseInfo.max_energy.ToString() + hourAndMinutes;
                SetValue(powerValueIndex, hourAndMinutes);
                if (hourAndMinutes != string.Empty)
                {
                    GameObject go = ValueArr[powerValueIndex];
                    UILabel labValue = go.transform.FindChild("labValue").GetComponent<UILabel>();
                    labValue.fontSize = 20;
                }
            }
        }

        private void EnergyRestoreTime()
        {
            if (RoleManager.Instance.roleBaseInfo.energy < RoleManager.Instance.roleBaseInfo.max_energy)
            {
                int maxSec;
                DateTime endTime = System.DateTime.Now;
                // Seconds since beginTime minus the energy_time that was left at that moment; a
                // positive result means at least one point has come since then.
                maxSec = (int)endTime.Subtract(beginTime).TotalSeconds;
                maxSec -= RoleManager.Instance.roleBaseInfo.energy_time;
                if (maxSec > 0)
                {
                    RoleManager.Instance.roleBaseInfo.energy++;
                    int sec;
                    // Each later point takes EnergyTime() * 60 seconds. For example, with 300 s
                    // per point and 650 s past the first point: one point for reaching it, 650 /
                    // 300 = 2 more by integer division, and a leftover of 650 % 300 = 50 s.
                    sec = maxSec % (MapManager.Instance.EnergyTime() * 60);
                    maxSec = Mathf.CeilToInt(maxSec / (MapManager.Instance.EnergyTime() * 60));
                    RoleManager.Instance.roleBaseInfo.energy += maxSec;
                    if (RoleManager.Instance.roleBaseInfo.energy < RoleManager.Instance.roleBaseInfo.max_energy)
                    {
                        // With those numbers, the next point is due in 300 − 50 = 250 s; the
                        // countdown restarts from now.
                        RoleManager.Instance.roleBaseInfo.energy_time = (MapManager.Instance.EnergyTime() * 60) - sec;
                        this.tiredTime = System.DateTime.Now.AddSeconds(RoleManager.Instance.roleBaseInfo.energy_time);
                        this.beginTime = System.DateTime.Now;
                    }
                    else
                    {
                        // Energy is capped at max_energy, and the timer stops because nothing is
                        // left to count.
                        RoleManager.Instance.roleBaseInfo.energy = RoleManager.Instance.roleBaseInfo.max_energy;
                        RoleManager.Instance.roleBaseInfo.energy_time = 0;
                        TimerManager.Instance.Stop(tiredTimeId);
                    }
                }
                ShowEnergyNum();

            }
            else
            {
                TimerManager.Instance.Stop(tiredTimeId);
            }
        }

        public override void OnClose(GameObject button)
        {
            TimerManager.Instance.Stop(tiredTimeId);
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= OnMainRoleInfoUpdate;
            // Clearing the stack without closing its windows leaves curWindow as it was.
            winList.Clear();//有可能关闭所有弹出窗口
            base.OnClose(button);
        }



        private void OnVipClick(GameObject go)
        {
            HomeScene homeScene = SceneManager.Instance.CurrentSence as HomeScene;
            homeScene.OnShowVIPWin();
        }
        private void OnBack(GameObject button)
        {
            // Pops and closes the front window, then brings the new top, if any, back to the front
            // with OnFront.
            if (winList.Count > 0)
            {
                winList[winList.Count - 1].Close();
                winList.RemoveAt(winList.Count - 1);
            }
            if (winList.Count > 0)
            {
                curWindow = winList[winList.Count - 1];
                if (curWindow != null)
                {
                    curWindow.OnFront();
                }
            }
            else
            {
                curWindow = null;
            }
            SetTitleInfo(curWindow);
            SetBGPosition();

            // When isInMap is set, back also hides this bar and clears the flag.
            if (SceneManager.Instance.isInMap)
            {
                this.gameObject.SetActive(false);
                SceneManager.Instance.isInMap = false;
            }
        }

        public void SetWindowInfo(BaseWindow win)
        {
            if (curWindow != null)
            {
                // The window being covered is told through OnBack before the new one is pushed.
                curWindow.OnBack();
            }
            win.isFullWin = true;
            winList.Add(win);
            NGUITools.BringForward(gameObject);

            curWindow = win;
            // The title is the localized text stored under the window's own name as key.
            win.mTitle = LanguageManager.Instance.GetValueByKey(win.name);
            SetTitleInfo(win);
            SetBGPosition();
            if (win != null)
            {
                win.OnFront();
                // The window is brought forward first and this bar after it, so the bar stays
                // drawn above the window.
                NGUITools.BringForward(win.gameObject);
                NGUITools.BringForward(gameObject);
            }
        }

        private void SetBGPosition()
        {
            this.anchor.side = UIAnchor.Side.TopRight;
            this.valueInfo.localPosition = new Vector3(-610f, 7f);
            // An empty stack shows the player info and settings button; any open window shows the
            // window info instead.
            if (winList.Count < 1)
            {
                windInfo.SetActive(false);
                playerInfo.SetActive(true);
                btnSetting.SetActive(true);
            }
            else
            {
                windInfo.SetActive(true);
                playerInfo.SetActive(false);
                btnSetting.SetActive(false);
            }
        }

        public void SetTitleInfo(BaseWindow win)
        {
            // Marks the next refresh as a fresh fill, so OnMainRoleInfoUpdate draws values without
            // change effects.
            isfirst = true;
            if (win != null)
            {
                if (win.labTtile != null)
                {
                    win.labTtile.text = win.mTitle;
                }
                NGUITools.BringForward(win.gameObject);
                NGUITools.BringForward(gameObject);

            }
            // All slots are hidden first; the refresh then shows only as many as the title list
            // uses, so slots from the last window do not stay visible.
            foreach (GameObject item in ValueArr)
            {
                item.SetActive(false);
            }
            OnMainRoleInfoUpdate();
        }

        public void SetValue(int index, string value)
        {
            // An index out of range, such as -1, is ignored.
            if (index > -1 && index < ValueArr.Length)
            {
                GameObject go = ValueArr[index];
                UILabel labValue = go.transform.FindChild("labValue").GetComponent<UILabel>();
                labValue.text = value;
            }
        }

        private void OnClickAvatar(GameObject button)
        {
        }
        private void OnShowSetting(GameObject button)
        {
            ShowWindow("SettingWindow");
        }

        #endregion
        #region 提示扣费
        public void OnClickAddCash(GameObject button)
        {
            HomeScene homeScene = SceneManager.Instance.CurrentSence as HomeScene;
            // The scene plays its position tween first; the coroutine then opens the top-up window
            // after a short delay.
            homeScene.PlayPosition(true);
            StartCoroutine(Stop(homeScene, 1));
        }

        //与体力相关
        private void OnShowSkopWin(GameObject button)
        {
            HomeScene homeScene = SceneManager.Instance.CurrentSence as HomeScene;
            homeScene.PlayPosition(true);
            StartCoroutine(Stop(homeScene, 2));
        }
        private void OnShowBuyGold(GameObject button)
        {
            ShopManager.Instance.ShowLiBaoWin(3, "JinBiLiBao");
        }

        private IEnumerator Stop(HomeScene homeScene, int index)
        {
            // Waits 0.1 s before opening; index 1 opens the top-up window, 2 the energy window
            // with argument 1, and 3 the gold gift shop.
            yield return new WaitForSeconds(0.1f);
            switch (index)
            {
                case 1:
                    homeScene.OnShowChongZhiWin();
                    break;
                case 2:
                    homeScene.OnShowSkopWin(1);
                    break;
                case 3:
                    ShopManager.Instance.ShowLiBaoWin(3, "JinBiLiBao");
                    break;
            }
        }
        #endregion
        #region 时间轴控制
        TweenPosition _infoPosition;
        TweenPosition _playerPosition;
        TweenPosition _backPosition;
        public TweenPosition InfoPosition
        {
            get
            {
                // The tween is looked up by path on first use and cached; the same lazy lookup is
                // used for the other two tweens and the VIP icon.
                if (_infoPosition == null)
                {
                    _infoPosition = this.transform.Find("Anchor/Container").GetComponent<TweenPosition>();
                }
                return _infoPosition;
            }
        }
        public TweenPosition PlayerPosition
        {
            get
            {
                if (_playerPosition == null)
                {
                    _playerPosition = this.transform.Find("Anchor_player/Container").GetComponent<TweenPosition>();
                }
                return _playerPosition;
            }
        }

        public TweenPosition BackPosition
        {
            get
            {
                if (_backPosition == null)
                {
                    _backPosition = this.transform.Find("Anchor_back/Container").GetComponent<TweenPosition>();
                }
                return _backPosition;
            }
        }
        public void HaltPosition(bool isPlay)
        {
            // True plays all three bar tweens forward, false plays them in reverse; Initialize
            // starts with only the back tween reversed.
            if (isPlay)
            {
                InfoPosition.PlayForward();
                PlayerPosition.PlayForward();
                BackPosition.PlayForward();
            }
            else
            {
                InfoPosition.PlayReverse();
                PlayerPosition.PlayReverse();
                BackPosition.PlayReverse();
            }
        }

        GameObject _vipIconGameObject;

        public GameObject VipIconGameObject
        {
            get
            {
                if (_vipIconGameObject == null)
                    _vipIconGameObject = this.transform.Find("Anchor_player/Container/Player/vip").gameObject;


                return _vipIconGameObject;
            }
        }

        #endregion
    }
}
