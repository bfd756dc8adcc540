/*
 * Drives the home screen's menu: it looks up named child buttons, gives each a localized caption
 * or a layout tweak, and routes their clicks to HomeScene methods that open the matching windows
 * and then call PlayPosition(true). It also runs the role picker for the scene's current career.
 * Prev and next move HomeScene's selection, and ShowRoleBuy then shows one of buy, equip or
 * upgrade based on whether that career is bought and whether it is the equipped one. Equipping
 * sends command 30018, and the reply comes back through the NetManager subscription that
 * Initialize adds and OnClose removes. Initialize must run before any other method, because it
 * builds every list and takes the scene reference.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using BralaVio.FightCorpse.Audio;
	using BralaVio.FightCorpse.Common;
	using BralaVio.FightCorpse.Scene;
	using BralaVio.FightCorpse.Utils;
	using BrateLix.HUD.Windows;
	using BrateLix.Net;
	using BrateLix.Net.Command;
	using BrateLix.Scene;
	using BrateLix.Scene.Characters;
	using BrateLix.Scene.Shop;
	using BralaVio.FightCorpse.Type;

	public class HomeInfoWnd : BaseWindow {

		/// <summary>
		/// 回调方法_信息红点提示
		/// </summary>
		[HideInInspector]
		public CheckNoticeEvent CheckNoticeEvent;

        /// <summary>
        /// 回调方法_移出或者移入位置动作
        /// </summary>
        public PlayPosAnimEnvet PlayPosAnimEnvet;

		/// <summary>
		/// 需要获取的GameObject
		/// </summary>
		private List<string> _findName;

		/// <summary>
		/// 存储GameObject.name的Transform组件
		/// </summary>
		private List<Transform> _transforms;

		/// <summary>
		/// 主场景实例
		/// </summary>
		private HomeScene _homeScene;

		/// <summary>
		/// 动作Pos
		/// </summary>
		private List<string> _posName;

		/// <summary>
		/// 动作集合
		/// </summary>
		private List<TweenPosition> _tweens;

		/// <summary>
		/// 效果组件名称
		/// </summary>
		private List<string> _effectName;

		/// <summary>
		/// 效果组件
		/// </summary>
		private List<Transform> _effecTransforms;

		/// <summary>
		/// 购买接口
		/// </summary>
		public GameObject btnBuy;

		/// <summary>
		/// 装备接口
		/// </summary>
		public GameObject btnEquip;

		/// <summary>
		/// 升级接口
		/// </summary>
		public GameObject btnUpgrade;

		/// <summary>
		/// 上一个
		/// </summary>
		public GameObject btnPrev;

		/// <summary>
		/// 下一个
		/// </summary>
		public GameObject btnNext;

        /// <summary>
        /// 活动接口
        /// </summary>
        public GameObject btnHuoDong;
        
        /// <summary>
        /// 打开窗口ID
        /// </summary>
        public int _openid;

		/// <summary>
		/// 初始化
		/// </summary>
		public override void Initialize()
		{
			if (null == _findName) {
				// _findName holds the child names this window looks for. SetOnClickInfo and
				// CheckNotice match transforms by these same strings, so a new menu button needs
				// its name here and a case there.
				_findName = new List<string>(){
					"Task","Friend","Skill","Weapon","Map","Vip","Shop",
					"Dialy","Mail","Challenge","Rank","Avatar",
					"XinShou","TongGuan","ZhanDui","ZhiZun","ZuanShi",
					"HuoDong"
				};
			}


			if (null == _transforms) {
				_transforms = new List<Transform>();
			}

			if (null == _posName) {
				// Names of the children whose TweenPosition components are gathered into _tweens
				// for PlayPosAnim.
				_posName = new List<string>(){
					"Bottom_Left","Left","Right","Botton_Right","Bottom"
				};
			}

			if (null == _tweens) {
				_tweens = new List<TweenPosition>();
			}

			if (null == _effectName) {
				_effectName = new List<string>(){
					"vipuiEffect","shangchengEffect"
				};
			}

			if (null == _effecTransforms) {
				_effecTransforms = new List<Transform>();
			}

			if (null == _homeScene) {
				// The cast expects the scene manager's current scene to be a HomeScene when the
				// window initializes; any other scene type makes the cast throw.
				_homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
			}

			// These calls receive the lists built above, and the loop below works on whatever
			// _transforms holds afterwards. The order is therefore list creation, then lookup,
			// then click wiring.
			GetModular.GetTransformInChild(transform, _findName, _transforms);
			GetModular.GetTweenPosFormInchild(transform, _posName, _tweens);

			if (_transforms.Any()) {
				// Each found button first gets its idle setup, a caption or the gift-pack layout
				// changes. It then shares one click handler that dispatches on the button's name.
				for (int i = 0; i < _transforms.Count; i++) {
					SetOnClickInfo(_transforms[i]);
					UIEventListener.Get(_transforms[i].gameObject).onClick = OnAllClick;
				}
			}

			// Defaults are assigned only when no handler is set yet, so a caller can supply either
			// callback before Initialize runs.
			if (this.CheckNoticeEvent == null) {
				this.CheckNoticeEvent = CheckNotice;
			}

            if (this.PlayPosAnimEnvet == null) {
                this.PlayPosAnimEnvet = PlayPosAnim;
            }

			if (null != _effecTransforms && _effecTransforms.Any()) {
				for (int i = 0, max = _effecTransforms.Count; i < max; i++) {
					SetEeffctRenderQueue(_effecTransforms[i].gameObject);
				}
			}

            // Buy, equip and upgrade start hidden; ShowRoleBuy later turns on the one that fits
            // the selected career.
            btnEquip.SetActive(false);
            btnUpgrade.SetActive(false);
            btnBuy.SetActive(false);
            btnBuy.AddComponent<UIEventListener>().onClick = BuyRole;
            btnEquip.AddComponent<UIEventListener>().onClick = EquipRole;
            btnUpgrade.AddComponent<UIEventListener>().onClick = UpGradeRole;
            btnPrev.AddComponent<UIEventListener>().onClick = ShowPrevRole;
            btnNext.AddComponent<UIEventListener>().onClick = ShowNextRole;

            //装备或者购买人物后的消息接收
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

            // HuoDong is hidden here, and its case in SetOnClickInfo does nothing beyond the
            // shared PlayPosition follow-up.
            btnHuoDong.SetActive(false);
        }

		/// <summary>
		/// 购买新手礼包
		/// </summary>
		public void OnBuyXinShouLiBao()
		{
			// Re-runs only the idle setup for every button, without touching the click handlers.
			// Once GamePrefsManager reports isBuyXinShou, this hides XinShou and moves TongGuan to
			// x = -170 and ZhanDui to x = -285.
			if (_transforms.Any())
			{
				for (int i = 0; i < _transforms.Count; i++)
				{
					SetOnClickInfo(_transforms[i]);
				}
			}
		}
        private void ShowNextRole(GameObject btn)
        {
            // The scene's selection must move first, because ShowRoleBuy reads
            // _homeScene.CurCareer to decide which role button to show.
            _homeScene.ShowNextRole();
            ShowRoleBuy(true);
        }

        private void ShowPrevRole(GameObject btn)
        {
            // Same order as ShowNextRole, stepping the other way.
            _homeScene.ShowPrevRole();
            ShowRoleBuy(true);
        }

        private void BuyRole(GameObject btn)
        {
            // Opens the buy window and hands it the selected career. SetOnClickInfo also calls
            // this with a null button when Map or Challenge needs a bought role.
            BuyRoleWindow buyRW= ShowWindow("BuyRoleWindow").GetComponent<BuyRoleWindow>();
            buyRW.curRole = _homeScene.CurCareer;
        }

        private void EquipRole(GameObject btn)
        {
            // Only sends the request; the alert and the button refresh wait for the 30018 reply in
            // OnReceiveServerData.
            CCMD30018 cmd = new CCMD30018();
            cmd.career = _homeScene.CurCareer;
            SendDataToServer(30018, cmd);
        }

        private void UpGradeRole(GameObject btn)
        {
            ShowWindow("UseDaoJuWin");
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="isFrom"></param>
        private void PlayPosAnim(bool isFrom)
        {
            // With no tweens found there is nothing to move. Otherwise true plays every tween
            // forward and false plays all of them in reverse, so the whole group moves together.
            if (!_tweens.Any())
            {
                return;
            }
            for (int i = 0, max = _tweens.Count; i < max; i++)
            {
                if (isFrom)
                {
                    _tweens[i].PlayForward();
                }
                else
                {
                    _tweens[i].PlayReverse();
                }
            }
        }

		/// <summary>
		/// 检查通知信息
		/// </summary>
		private void CheckNotice()
		{
			// A name with no matching transform is skipped. A matching button is expected to carry
			// a NoticeItem, whose isNotice flag is set from the NoticeManager check for that
			// feature. Only Task, Mail, Friend, Weapon and Skill get badges here.
			Transform trans = _transforms.FirstOrDefault(a => a.name == "Task");
			if (trans != null)
			{
				trans.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.CheckTaskNotice();
			}

			trans = _transforms.FirstOrDefault(a => a.name == "Mail");
			if (trans != null)
			{
				trans.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.CheckMailNotice();
			}

			trans = _transforms.FirstOrDefault(a => a.name == "Friend");
			if (trans != null)
			{
				trans.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.ChecFriendNotice();
			}


			trans = _transforms.FirstOrDefault(a => a.name == "Weapon");
			if (trans != null)
			{
				trans.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.CheckEquipUpGrade();
			}

			trans = _transforms.FirstOrDefault(a => a.name == "Skill");
			if (trans != null)
			{
				trans.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.CheckSkillUpGrade();
			}
        }

		/// <summary>
		/// 点击事件
		/// </summary>
		/// <param name="button">按钮</param>
		private void OnAllClick(GameObject button)
		{
			// Runs the click branch for the pressed button. A name with no case still reaches the
			// PlayPosition(true) call at the end.
			SetOnClickInfo(button.transform, true);
		}

		/// <summary>
		/// 设置打开窗口ID
		/// </summary>
		/// <param name="id"></param>
		public void setDelayOpenWin(int id)
		{
			// The id is kept in a field because Invoke calls delayOpenWin by name with no
			// arguments. The 0.01 s delay defers the opening past the current call.
			_openid = id;
			Invoke("delayOpenWin", 0.01f);
		}
        public void delayOpenWin()
        {
            // Ids 1 and 2 both open the strengthen window and 3 opens the skill window, each
            // followed by PlayPosition(true); any other id does nothing.
            switch (_openid)
            {
                case 1:
				case 2:
                    _homeScene.OnShowStrenWindow();
                    _homeScene.PlayPosition(true);
                    break;
                case 3:
                    _homeScene.OnShowSkillWindow();
                    _homeScene.PlayPosition(true);
                    break;
            }
        }

		/// <summary>
		/// 设置点击事件
		/// </summary>
		/// <param name="trans">点击按钮</param>
		/// <param name="isOnClick">点击标签</param>
		private void SetOnClickInfo(Transform trans, bool isOnClick = false)
		{
			// Two modes share one switch on the name. With isOnClick false it prepares the idle
			// button; with true it opens the matching window. Buttons whose idle branch is empty
			// keep the caption they already have.
			if (trans == null)
			{
				return;
			}

			string txt = string.Empty;
			switch (trans.name)
			{
				case "Task":
					if (!isOnClick)
					{
						txt = LanguageManager.Instance.GetValueByKey("LABLE_63");
					}
					else
					{
                        _homeScene.OnShowTaskWin();
					}
					break;
				case "Friend":
					if (!isOnClick)
					{
						txt = LanguageManager.Instance.GetValueByKey("HOME_TILE_FRIEND");
					}
					else
					{
						_homeScene.OnShowFriendWin();
					}
					break;
				case "Skill":
					if (!isOnClick)
					{
					}
					else
					{
						_homeScene.OnShowSkillWindow();
					}
					break;
				case "Weapon":
					if (!isOnClick)
					{
					}
					else
					{
						_homeScene.OnShowStrenWindow();
					}
					break;
				case "Map":
					if (!isOnClick)
					{
					}
					else
					{
						// Map and Challenge require the selected career to be bought. Otherwise
						// the player sees an alert, the buy window opens, and the early return
						// also skips PlayPosition at the end.
						if (!GamePrefsManager.Instance.isBuyRole(_homeScene.CurCareer))
						{
							AlertMessageTip(LanguageManager.Instance.GetValueByKey("PLEASE_BUY_ROLE"));
							BuyRole(null);
							return;
						}
						_homeScene.OnShowWorldMap();
					}
					break;
				case "Vip":
					if (!isOnClick)
					{
						txt = LanguageManager.Instance.GetValueByKey("BTN_VIP");
					}
					else
					{
						_homeScene.OnShowVIPWin();
					}
					break;
				case "Shop":
					if (!isOnClick)
					{
						txt = LanguageManager.Instance.GetValueByKey("LABLE_68");
					}
					else
					{
						_homeScene.OnShowSkopWin();
					}
					break;
				case "Dialy":
					if (!isOnClick)
					{
						txt = LanguageManager.Instance.GetValueByKey("LABLE_65");
					}
					else
					{
						_homeScene.OnShowDialyCheckWin();
					}
					break;
				case "Mail":
					if (!isOnClick)
					{
						txt = LanguageManager.Instance.GetValueByKey("LABLE_64");
					}
					else
					{
						_homeScene.OnShowMailWin();
					}
					break;
				case "Challenge":
					if (!isOnClick)
					{
						txt = LanguageManager.Instance.GetValueByKey("LABLE_67");
					}
					else
					{
						if (!GamePrefsManager.Instance.isBuyRole(_homeScene.CurCareer))
						{
							AlertMessageTip(LanguageManager.Instance.GetValueByKey("PLEASE_BUY_ROLE"));
							BuyRole(null);
							return;
						}
						_homeScene.OnShowChallengeWin();
					}
					break;
				case "Rank":
					if (!isOnClick)
					{
						txt = LanguageManager.Instance.GetValueByKey("RANK_BTN");
					}
					else
					{
						_homeScene.ShowFightRank();
					}
					break;
				case "Avatar":
					if (!isOnClick)
					{
						txt = LanguageManager.Instance.GetValueByKey("AVATAR_BTN");
					}
					else
					{
						_homeScene.OnShowAvatarWindow();
					}
					break;
				case "XinShou":
					if (!isOnClick)
					{
						// Idle setup for the gift-pack buttons: once the beginner pack is bought,
						// XinShou is hidden and the two cases below move their buttons to fixed x
						// positions.
						if(GamePrefsManager.Instance.isBuyXinShou)
						{
							trans.gameObject.SetActive(false);
						}
					}
					else
					{
						_homeScene.ShowXinShouWindow();
					}
					break;
				case "TongGuan":
					if (!isOnClick)
					{
						if (GamePrefsManager.Instance.isBuyXinShou)
						{
							Vector3 v = trans.localPosition;
							v.x = -170;
							trans.localPosition = v;
						}
					}
					else
					{
						_homeScene.ShowLBWindow(1);
					}
					break;
				case "ZhanDui":
					if (!isOnClick)
					{
						if (GamePrefsManager.Instance.isBuyXinShou)
						{
							Vector3 v = trans.localPosition;
							v.x = -285;
							trans.localPosition = v;
						}
					}
					else
					{
						_homeScene.ShowLBWindow(2);
					}
					break;
				case "ZhiZun":
					if (!isOnClick)
					{
					}
					else
					{
						_homeScene.ShowZhiZunWindow();
					}
					break;
				case "ZuanShi":
					if (!isOnClick)
					{
					}
					else
					{
						// The ZuanShi case opens its window through ShopManager instead of
						// HomeScene and sets isFromHome on it.
						LiBaoBaseWin win = ShopManager.Instance.ShowLiBaoWin(GoodsType.ZUANSHILIBAO,"ZuanShiLiBao");
						win.isFromHome = true;
                       
					}
					break;
				// HuoDong has no action of its own, but a click on it still reaches the
				// PlayPosition call below.
				case "HuoDong":
					break;

			}

			// Every click that did not return early plays PlayPosition(true). In idle mode the
			// caption is written only when a child named Label exists and txt was set.
			if (isOnClick)
			{
				_homeScene.PlayPosition(true);
			}
			else
			{
				Transform t = trans.FindChild("Label");
				if (t!= null && !string.IsNullOrEmpty(txt))
				{
					t.GetComponent<UILabel>().text = txt;
				}
			}
		}

        /// <summary>
        /// 设置角色进口
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowRoleBuy(bool isShow)
        {
            // Prev and next follow isShow; when hiding, buy, equip and upgrade keep their current
            // state. When showing, an unbought career gets Buy. A bought career equal to the
            // equipped role's career gets Upgrade with its notice flag, and any other bought
            // career gets Equip.
            btnPrev.SetActive(isShow);
            btnNext.SetActive(isShow);
            if (isShow)
            {
                if (!GamePrefsManager.Instance.isBuyRole(_homeScene.CurCareer))
                {
                    btnBuy.SetActive(true);
                    btnEquip.SetActive(false);
                    btnUpgrade.SetActive(false);
                }
                else
                {
                    btnBuy.SetActive(false);
                    if (_homeScene.CurCareer == RoleManager.Instance.roleBaseInfo.career)
                    {
                        btnEquip.SetActive(false);
                        btnUpgrade.SetActive(true);
                        btnUpgrade.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.CheckPlayerLevelUpNotice();
                    }
                    else
                    {
                        btnEquip.SetActive(true);
                        btnUpgrade.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// 接收服务器数据
        /// </summary>
        private void OnReceiveServerData(int cmd, BaseCommand data) {
            // Every server message reaches this handler while the window is subscribed, but only
            // three command ids act. After 30018 the role buttons are rebuilt with btnPrev's
            // current visibility, so a hidden picker stays hidden.
            switch (cmd)
            {
                case 30018:
                    AlertMessageTip(LanguageManager.Instance.GetValueByKey("CHANGE_ROLE_SUCCESS"));
                    ShowRoleBuy(btnPrev.activeInHierarchy);
                    AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1139), this.gameObject);
                    break;
                case 15019:
                case 30014:
                    // For 15019 and 30014 the upgrade badge is refreshed only while that button is
                    // visible.
                    if (btnUpgrade.activeInHierarchy) {
                         btnUpgrade.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.CheckPlayerLevelUpNotice();
                    }
                    break;
            }
        }

        public override void OnClose(GameObject button)
        {
            // Removes the handler added in Initialize, so server replies stop reaching this window
            // once it closes.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }

}
