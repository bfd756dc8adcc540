/*
 * A scroll-view card shows either one piece of equipment (the BagWeapon panel with stats, stars,
 * skill icon and buy, upgrade and equip buttons) or one or two stage goods (the BagItem1 and
 * BagItem2 panels, each with a buy button). Child widgets are found by path under the card's
 * transform the first time a property is read, then kept in the matching private field. Awake
 * caches the transform, the background sprite and its tint, and the role info. The owner then
 * positions the card with UpdateScrollViewItems and SetSelectColor and fills it with SetEquipInfo
 * or SetStageInfo. Those two methods store the goods in _basics, which the click handlers read
 * later to send buy or equip commands or to open StrengthenWindow.
 */
using BrateLix.Scene.Shop;
using BrateLix.Scene.Shop.Vo;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using BralaVio.FightCorpse.VO.Passing;
using BrateLix.HUD.Windows;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Map;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.HUD;
using BrateLix.Scene.VO.Skill;

/// <summary>
/// Derives from BaseWindow, which supplies the AlertMessageTip and SendDataToServer calls used by
/// the click handlers.
/// </summary>
public class EnhanceItem : BaseWindow
{
    #region private 属性

    /// <summary>
    /// Cached in Awake so UpdateScrollViewItems can move and scale the card without looking up the
    /// transform each time.
    /// </summary>
    private Transform mTrs;
    /// <summary>
    /// The card's own background sprite; SetSelectColor changes its tint and hides or shows it.
    /// </summary>
    private UISprite mTexture;

    /// <summary>
    /// Set only when SetEquipInfo receives a non-null value, so a later call with null keeps the
    /// earlier one; SetInfo draws nothing while this is still null.
    /// </summary>
    private GoodsInfo _playerGoodsInfo;
    /// <summary>
    /// The player's owned copy of the shown equipment; null means the goods are not owned, and
    /// SetEquipInfo then takes the buy path.
    /// </summary>
    private GoodsInfo _info;
    /// <summary>
    /// Set by SetInfo for owned goods; EquipUp reads its level and passes it to StrengthenWindow,
    /// so the upgrade button depends on SetInfo having run for owned goods.
    /// </summary>
    private EquipVO _evo;
    private PlayerBaseVo _roleInfo;
    /// <summary>
    /// The sprite's starting tint, captured in Awake and restored whenever the card is not
    /// centered.
    /// </summary>
    private Color _color;
    private MyFbVo _myFbVo;
    /// <summary>
    /// True after SetEquipInfo and false after SetStageInfo; SetSelectColor uses it to decide
    /// whether a centered card keeps its background.
    /// </summary>
    private bool _isEquip;

    #region Equip

    private GameObject _btnBuyGameObject;
    private GameObject _btnBuyGoldIconGameObject;
    private GameObject _btnBuyCashIconGameObject;
    private UILabel _btnBuyLablel;

    private GameObject _btnUpGameObject;

    private GameObject _btnEquipGameObject;

    private UITexture _skillTexture;

    private UITexture _equipTexture;

    private UILabel _infoName;
    private UILabel _infoLevel;
    private UILabel _infoLabel1;
    private UILabel _infoLabel2;
    private UILabel _infoLabel3;
    private UILabel _infoLabel4;
    private UILabel _infoLabel5;
    private UILabel _infoLabel6;
    private UILabel _infoLabel7;

    private BoxCollider _equipCollider;
    private UILabel _equipStateNameLabel;

    #endregion

    #region stage

    private UILabel _infoName1Label;
    private UILabel _infoName2Label;
    private UITexture _icon1Texture;
    private UITexture _icon2Texture;
    private UILabel _infoMsg1Label;
    private UILabel _infoMsg2Label;
    private UILabel _labHas1Label;
    private UILabel _labHas2Label;

    private GameObject _stageBtnBuy1GameObject;
    private GameObject _stageBtnBuy2GameObject;
    private UILabel _stageGold1Label;
    private UILabel _stageGold2Label;
    private GameObject _stageGold1GameObject;
    private GameObject _stageGold2GameObject;
    private GameObject _stageCash1GameObject;
    private GameObject _stageCash2GameObject;

    #endregion

    private GameObject _bagWeaponGameObject;
    private GameObject _bagItem1GameObject;
    private GameObject _bagItem2GameObject;

    private GameObject _skillIconGameObject;
    private GameObject _skillTipsGameObject;
    private GameObject _skillClickBackGameObject;
    private UILabel _skillNameLabel;
    private UILabel _skillDesLabel;

    private GameObject _lockGameObject;

    #endregion

    #region 装备界面
    /// <summary>
    /// 购买
    /// </summary>
    public GameObject BtnBuyGameObject
    {
        get
        {
            // Transform.Find returns null for a missing path, so a wrong child name throws on the
            // first read of the property rather than in Awake.
            return _btnBuyGameObject ?? (_btnBuyGameObject = transform.Find("BagWeapon/btnBuy").gameObject);
        }
    }
    /// <summary>
    /// 金币
    /// </summary>
    public GameObject BtnBuyGoldIconGameObject
    {
        get
        {
            return _btnBuyGoldIconGameObject ?? (_btnBuyGoldIconGameObject = transform.Find("BagWeapon/btnBuy/gold").gameObject);
        }
    }
    /// <summary>
    /// 现金
    /// </summary>
    public GameObject BtnBuyCashIconGameObject
    {
        get
        {
            return _btnBuyCashIconGameObject ?? (_btnBuyCashIconGameObject = transform.Find("BagWeapon/btnBuy/cash").gameObject);
        }
    }
    /// <summary>
    /// 价格
    /// </summary>
    public UILabel BtnBuyLablel
    {
        get
        {
            return _btnBuyLablel ?? (_btnBuyLablel = transform.Find("BagWeapon/btnBuy/cost").GetComponent<UILabel>());
        }
    }
    /// <summary>
    /// 升级
    /// </summary>
    public GameObject BtnUpGameObject
    {
        get
        {
            return _btnUpGameObject ?? (_btnUpGameObject = transform.Find("BagWeapon/btnUp").gameObject);
        }
    }
    /// <summary>
    /// 装备
    /// </summary>
    public GameObject BtnEquipGameObject
    {
        get
        {
            return _btnEquipGameObject ?? (_btnEquipGameObject = transform.Find("BagWeapon/btnEquip").gameObject);
        }
    }
    /// <summary>
    /// 技能
    /// </summary>
    public UITexture SkillTexture
    {
        // Reads the same child, BagWeapon/skillIcon, as SkillIconGameObject: this one is its
        // texture and the other is its click target.
        get { return _skillTexture ?? (_skillTexture = transform.Find("BagWeapon/skillIcon").GetComponent<UITexture>()); }
    }
    /// <summary>
    /// 装备
    /// </summary>
    public UITexture EquipTexture
    {
        get { return _equipTexture ?? (_equipTexture = transform.Find("BagWeapon/gunIcon").GetComponent<UITexture>()); }
    }

    public UILabel InfoName
    {
        get { return _infoName ?? (_infoName = transform.Find("BagWeapon/infoName").GetComponent<UILabel>()); }
    }

    public UILabel InfoLevel
    {
        get { return _infoLevel ?? (_infoLevel = transform.Find("BagWeapon/infoLevel").GetComponent<UILabel>()); }
    }

    public UILabel InfoLabel1
    {
        get { return _infoLabel1 ?? (_infoLabel1 = transform.Find("BagWeapon/infoLab1").GetComponent<UILabel>()); }
    }

    public UILabel InfoLabel2
    {
        get { return _infoLabel2 ?? (_infoLabel2 = transform.Find("BagWeapon/infoLab2").GetComponent<UILabel>()); }
    }

    public UILabel InfoLabel3
    {
        get { return _infoLabel3 ?? (_infoLabel3 = transform.Find("BagWeapon/infoLab3").GetComponent<UILabel>()); }
    }

    public UILabel InfoLabel4
    {
        get { return _infoLabel4 ?? (_infoLabel4 = transform.Find("BagWeapon/infoLab4").GetComponent<UILabel>()); }
    }

    public UILabel InfoLabel5
    {
        get { return _infoLabel5 ?? (_infoLabel5 = transform.Find("BagWeapon/infoLab5").GetComponent<UILabel>()); }
    }

    public UILabel InfoLabel6
    {
        get { return _infoLabel6 ?? (_infoLabel6 = transform.Find("BagWeapon/infoLab6").GetComponent<UILabel>()); }
    }

    public UILabel InfoLabel7
    {
        get { return _infoLabel7 ?? (_infoLabel7 = transform.Find("BagWeapon/infoLab7").GetComponent<UILabel>()); }
    }

    public BoxCollider EquipCollider
    {
        // The equip button's collider; turning it off blocks clicks on the button while it stays
        // visible.
        get { return _equipCollider ?? (_equipCollider = BtnEquipGameObject.GetComponent<BoxCollider>()); }
    }

    /// <summary>
    /// 装备状态
    /// </summary>
    public UILabel EquipStatenameLabel
    {
        // Takes the first UILabel found on the equip button or its children.
        get { return _equipStateNameLabel ?? (_equipStateNameLabel = BtnEquipGameObject.GetComponentInChildren<UILabel>()); }
    }
    #endregion

    #region 物品界面
    /// <summary>
    /// 名字1
    /// </summary>
    public UILabel InfoName1Label
    {
        get { return _infoName1Label ?? (_infoName1Label = transform.Find("BagItem1/infoName").GetComponent<UILabel>()); }
    }
    /// <summary>
    /// 名字2
    /// </summary>
    public UILabel InfoName2Label
    {
        get { return _infoName2Label ?? (_infoName2Label = transform.Find("BagItem2/infoName").GetComponent<UILabel>()); }
    }
    /// <summary>
    /// 图标1
    /// </summary>
    public UITexture Icon1Texture
    {
        get { return _icon1Texture ?? (_icon1Texture = transform.Find("BagItem1/icon").GetComponent<UITexture>()); }
    }
    /// <summary>
    /// 图标2
    /// </summary>
    public UITexture Icon2Texture
    {
        get { return _icon2Texture ?? (_icon2Texture = transform.Find("BagItem2/icon").GetComponent<UITexture>()); }
    }
    /// <summary>
    /// 介绍1
    /// </summary>
    public UILabel InfoMsg1Label
    {
        get { return _infoMsg1Label ?? (_infoMsg1Label = transform.Find("BagItem1/infoMsg").GetComponent<UILabel>()); }
    }
    /// <summary>
    /// 介绍2
    /// </summary>
    public UILabel InfoMsg2Label
    {
        get { return _infoMsg2Label ?? (_infoMsg2Label = transform.Find("BagItem2/infoMsg").GetComponent<UILabel>()); }
    }
    /// <summary>
    /// 拥有1
    /// </summary>
    public UILabel LabHas1Label
    {
        get { return _labHas1Label ?? (_labHas1Label = transform.Find("BagItem1/labHas").GetComponent<UILabel>()); }
    }
    /// <summary>
    /// 拥有2
    /// </summary>
    public UILabel LabHas2Label
    {
        get { return _labHas2Label ?? (_labHas2Label = transform.Find("BagItem2/labHas").GetComponent<UILabel>()); }
    }
    /// <summary>
    /// 购买1按钮
    /// </summary>
    public GameObject StageBtnBuy1GameObject
    {
        get { return _stageBtnBuy1GameObject ?? (_stageBtnBuy1GameObject = transform.Find("BagItem1/btnBuy").gameObject); }
    }
    /// <summary>
    /// 购买2按钮
    /// </summary>
    public GameObject StageBtnBuy2GameObject
    {
        get { return _stageBtnBuy2GameObject ?? (_stageBtnBuy2GameObject = transform.Find("BagItem2/btnBuy").gameObject); }
    }

    public UILabel StageGold1Label
    {
        get { return _stageGold1Label ?? (_stageGold1Label = transform.Find("BagItem1/btnBuy/cost").GetComponent<UILabel>()); }
    }
    public UILabel StageGold2Label
    {
        get { return _stageGold2Label ?? (_stageGold2Label = transform.Find("BagItem2/btnBuy/cost").GetComponent<UILabel>()); }
    }

    /// <summary>
    /// 购买1需要的金币
    /// </summary>
    public GameObject StageGold1GameObject
    {
        // The gold and cash icons are looked up under each buy button, so reading them also
        // resolves and caches that button.
        get { return _stageGold1GameObject ?? (_stageGold1GameObject = StageBtnBuy1GameObject.transform.Find("gold").gameObject); }
    }
    /// <summary>
    /// 购买2需要的金币
    /// </summary>
    public GameObject StageGold2GameObject
    {
        get { return _stageGold2GameObject ?? (_stageGold2GameObject = StageBtnBuy2GameObject.transform.Find("gold").gameObject); }
    }

    /// <summary>
    /// 购买1需要的现金
    /// </summary>
    public GameObject StageCash1GameObject
    {
        get { return _stageCash1GameObject ?? (_stageCash1GameObject = StageBtnBuy1GameObject.transform.Find("cash").gameObject); }
    }
    /// <summary>
    /// 购买2需要的现金
    /// </summary>
    public GameObject StageCash2GameObject
    {
        get { return _stageCash2GameObject ?? (_stageCash2GameObject = StageBtnBuy2GameObject.transform.Find("cash").gameObject); }
    }

    public GameObject BagWeaponGameObject
    {
        get { return _bagWeaponGameObject ?? (_bagWeaponGameObject = transform.Find("BagWeapon").gameObject); }
    }

    public GameObject BagItem1GameObject
    {
        get { return _bagItem1GameObject ?? (_bagItem1GameObject = transform.Find("BagItem1").gameObject); }
    }

    public GameObject BagItem2GameObject
    {
        get { return _bagItem2GameObject ?? (_bagItem2GameObject = transform.Find("BagItem2").gameObject); }
    }
    #endregion

    public GameObject SkillIconGameObject
    {
        get { return _skillIconGameObject ?? (_skillIconGameObject = transform.Find("BagWeapon/skillIcon").gameObject); }
    }

    public GameObject SkillTipsGameObject
    {
        get { return _skillTipsGameObject ?? (_skillTipsGameObject = transform.Find("BagWeapon/SkillBg").gameObject); }
    }
    
    public GameObject SkillClickBackGameObject
    {
        // ClickBack sits four levels above this card, outside it, so it relies on the card being
        // nested at exactly that depth.
        get { return _skillClickBackGameObject ?? (_skillClickBackGameObject = transform.parent.parent.parent.parent.Find("ClickBack").gameObject); }
    }


    public UILabel SkillNameLabel
    {
        // Reads the field rather than the SkillTipsGameObject property, so that property must have
        // been read first; OnSkillInfoClick does this when it activates the tips panel just before
        // setting the name.
        get { return _skillNameLabel ?? (_skillNameLabel = _skillTipsGameObject.transform.Find("SkillName").GetComponent<UILabel>()); }
    }

    public UILabel SkillDesLabel
    {
        get { return _skillDesLabel ?? (_skillDesLabel = _skillTipsGameObject.transform.Find("SkillDes").GetComponent<UILabel>()); }
    }

    public GameObject LockGameObject
    {
        get
        {
            // Overlay shown on the weapon panel when buying needs a map that has not been passed.
            return _lockGameObject ?? (_lockGameObject = transform.Find("BagWeapon/Lock").gameObject);
        }
    }

    /// <summary>
    /// Star objects assigned from outside the class; SetInfo switches on the first _evo.star of
    /// them, so the array must be at least as long as the highest star count.
    /// </summary>
    public GameObject[] StarAll;

    private void Awake()
    {
        mTrs = transform;
        mTexture = GetComponent<UISprite>();
        _color = mTexture.color;
        // Every star starts hidden; SetInfo only ever switches stars on.
        for (var i = 0; i < StarAll.Length; i++)
        {
            StarAll[i].SetActive(false);
        }

        // Read once; SetStageInfo refuses to draw while this is null.
        _roleInfo = RoleManager.Instance.roleBaseInfo;

        if (_myFbVo == null)
        {
            _myFbVo = MyFbConfig.Instance.GetOrderByDesFirst();
        }

        LockGameObject.SetActive(false);

    }

    /// <summary>
    /// Reused vectors; only x and y (and the x/y scale) are overwritten, so z stays 1 for both
    /// position and scale.
    /// </summary>
    private Vector3 _targetPos = Vector3.one;
    private Vector3 _targetScale = Vector3.one;
    private List<GoodsBasic> _basics = new List<GoodsBasic>();

    public int ScrollViewItemIndex;


    /// <summary>
    /// 在右侧
    /// </summary>
    public bool InRightArea;
    /// <summary>
    /// 更新ScrollViewItems
    /// </summary>
    /// <param name="xValue"></param>
    /// <param name="yValue"></param>
    /// <param name="scaleValue"></param>
    public void UpdateScrollViewItems(float xValue, float yValue, float scaleValue)
    {
        // For example, UpdateScrollViewItems(120, 0, 0.8f) places the card at local (120, 0, 1)
        // with scale (0.8, 0.8, 1).
        _targetPos.x = xValue;
        _targetPos.y = yValue;
        _targetScale.x = _targetScale.y = scaleValue;
        mTrs.localPosition = _targetPos;
        mTrs.localScale = _targetScale;
    }

    public void SetSelectColor(bool isCenter)
    {
        // A centered card is drawn opaque white; any other card returns to the tint saved in
        // Awake.
        mTexture.color = !isCenter ? _color : new Color(1f, 1f, 1f, 1f);

        // A centered stage card hides its background sprite, while an equipment card keeps it in
        // both states.
        if (isCenter && !_isEquip)
        {
            mTexture.enabled = false;
        }
        else
        {
            mTexture.enabled = true;
        }
    }

    public void SetIsDisplay(bool isEquip,bool isStage)
    {
        // The two item panels share one flag, so SetStageInfo may hide BagItem2 again when it gets
        // only one goods entry.
        BagWeaponGameObject.SetActive(isEquip);
        BagItem1GameObject.SetActive(isStage);
        BagItem2GameObject.SetActive(isStage);
    }

    void OnSkillInfoClick(GameObject go)
    {

        // Maps the first goods entry's subtype to a skill id and then to a skill VO. The handler
        // is attached only in SetEquipInfo, after _basics holds an element, so index 0 exists.
        var skillVo = BrateLix.Scene.Skill.SkillManager.Instance.GetSkillVOByTypeId(BralaVio.FightCorpse.Common.Type2SkillIdManager.Instance.GetSkillIdByType(_basics[0].subtype));
        if (skillVo == null)
        {
            return;
        }
        SkillTipsGameObject.SetActive(true);
        SkillNameLabel.text = skillVo.name;
        // The description comes from the skill's level 1 entry and is blank when there is none.
        var level = skillVo.getLevelVo(1);
        SkillDesLabel.text = level != null ? level.deatil : string.Empty;
        SkillClickBackGameObject.SetActive(true);
        // The full-screen ClickBack catches the next click anywhere and closes the tips panel
        // together with itself.
        UIEventListener.Get(SkillClickBackGameObject).onClick = OnSkillCloseClick;
    }

    void OnSkillCloseClick(GameObject go)
    {
        SkillTipsGameObject.SetActive(false);
        SkillClickBackGameObject.SetActive(false);
    }

    public void SetEquipInfo(GoodsBasic goodsBasic, GoodsInfo playerGoodsInfo)
    {
        // Null goods leave the card hidden or still showing its previous content.
        if (goodsBasic == null)
        {
            return;
        }
        gameObject.SetActive(true);
        // EquipUp's refresh callback passes null here, so the stored player goods info survives
        // re-rendering.
        if (playerGoodsInfo != null)
        {
            _playerGoodsInfo = playerGoodsInfo;
        }
        _isEquip = true;
        _basics = new List<GoodsBasic> { goodsBasic };
        InfoName.text = goodsBasic.goods_name;
        EquipTexture.mainTexture = goodsBasic.goodsIcon();
       

        // When no skill VO is found, the skill texture keeps whatever the card showed before.
        var skillVo = BrateLix.Scene.Skill.SkillManager.Instance.GetSkillVOByTypeId(BralaVio.FightCorpse.Common.Type2SkillIdManager.Instance.GetSkillIdByType(goodsBasic.subtype));
        if (skillVo != null)
        {
            SkillTexture.mainTexture = ResourcesManager.Instance.LoadSkillIcon(skillVo.icon);
        }

        UIEventListener.Get(SkillIconGameObject).onClick = OnSkillInfoClick;

        // All three buttons and the lock are hidden first, and each branch below shows only what
        // applies, so reused cards do not keep stale buttons.
        BtnEquipGameObject.SetActive(false);
        BtnUpGameObject.SetActive(false);
        BtnBuyGameObject.SetActive(false);

        LockGameObject.SetActive(false);

        BtnUpGameObject.GetComponent<NoticeItem>().isNotice = false;

        // Looks up an owned copy by goods id; the result picks between the buy path and the owned
        // path.
        _info = GoodsListManage.Instance.getOneTypeGoods(goodsBasic.goods_id);

        // Not owned: price and currency come from the shop entry. Without a shop entry the method
        // returns with every button hidden and no stats drawn.
        if (_info == null)
        {
            var vo = ShopManager.Instance.GetShopGoodsVO(_basics[0].goods_id);
            if (vo == null)
            {
                return;
            }
            BtnBuyLablel.text = vo.price.ToString();

            SetInfo(null, goodsBasic);

            // The cash icon appears for shop type 2 and the gold icon for type 3; any other type
            // shows neither.
            BtnBuyCashIconGameObject.SetActive(vo.type == 2);
            BtnBuyGoldIconGameObject.SetActive(vo.type == 3);

            BtnEquipGameObject.SetActive(false);
            BtnUpGameObject.SetActive(false);
            BtnBuyGameObject.SetActive(true);

            // The lock applies only when both cityid and mapid are positive and the map is known
            // and not passed. The buy button is then disabled and the method returns before
            // EquipBuy is attached.
            if (vo.cityid > 0 && vo.mapid > 0)
            {
                var mapVo = MapManager.Instance.GeMapVOById(vo.cityid, vo.mapid);
                if (mapVo != null && !mapVo.isPass)
                {
                    LockGameObject.SetActive(true);
                    UIEventListener.Get(BtnBuyGameObject).onClick = null;
                    BtnBuyGameObject.GetComponent<UIButton>().enabled = false;
                    BtnBuyGameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
                    return;
                }
            }

            UIEventListener.Get(BtnBuyGameObject).onClick = EquipBuy;
        }
        else
        {
            // Owned: equip and upgrade buttons replace the buy button.
            BtnEquipGameObject.SetActive(true);
            BtnUpGameObject.SetActive(true);
            BtnUpGameObject.GetComponent<NoticeItem>().isNotice = false;
            BtnBuyGameObject.SetActive(false);

            // Equipped goods get a disabled equip button with its collider off, and only then can
            // the upgrade button show a notice, checked by the owned copy's id.
            if (GoodsListManage.Instance.isEquiped(_info.goods_id))
            {
                EquipCollider.enabled = false;
                EquipStatenameLabel.text = "已 装 备";
                EquipCollider.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);

                BtnUpGameObject.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.CheckEquipUpGrade(_info.id);
            }
            else
            {
                // Not yet equipped: the button is enabled again and wired to Equipment, undoing
                // any disabled state left from an earlier render.
                EquipCollider.enabled = true;
                EquipStatenameLabel.text = "装  备";
                EquipCollider.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                UIEventListener.Get(BtnEquipGameObject).onClick = Equipment;
            }

            // Draws the owned stats, which also sets _evo for EquipUp.
            SetInfo(_info, null);
            LockGameObject.SetActive(false);

            UIEventListener.Get(BtnUpGameObject).onClick = EquipUp;
        }
    }

    public void SetStageInfo(List<GoodsBasic> goodsBasics)
    {
        // An empty list or missing role info returns without showing the card; a null list would
        // throw in Any().
        if (!goodsBasics.Any() || _roleInfo == null)
        {
            return;
        }
        gameObject.SetActive(true);
        _isEquip = false;
        _basics = goodsBasics;

        // Only the first two entries are drawn; any extra entries stay in _basics but are never
        // shown.
        if (goodsBasics.Count < 2)
        {
            SetStageInfo(goodsBasics[0], null);
        }
        else
        {
            SetStageInfo(goodsBasics[0], goodsBasics[1]);
        }
    }

    public void CheckNotice()
    {
        
    }

    /// <summary>
    /// Draws weapon stats either from an owned copy (real level and stars) or from base goods data
    /// (level fixed at "1" plus the intro text). Nothing is drawn until _playerGoodsInfo has been
    /// set. InfoLabel7 is written only on the base-data path.
    /// </summary>
    private void SetInfo(GoodsInfo goodsInfo, GoodsBasic goodsBasic)
    {
        if (_playerGoodsInfo == null)
        {
            return;
        }
        if (goodsInfo != null)
        {
            _evo = BralaVio.FightCorpse.Common.EquipManager.Instance.GetEquipByGoodsInfo(goodsInfo);
           

            InfoLevel.text = goodsInfo.level.ToString();
            InfoLabel1.text = goodsInfo.attack.ToString();
            InfoLabel2.text = goodsInfo.hit.ToString();
            InfoLabel3.text = goodsInfo.crit.ToString();
           
            InfoLabel4.text = goodsInfo.penetration.ToString();
           
            InfoLabel5.text = goodsInfo.bullet_num.ToString();
            InfoLabel6.text = goodsInfo.crit_hurt.ToString();

            // For example, an item with star 3 activates StarAll[0], [1] and [2].
            for (var i = 0; i < _evo.star; i++)
            {
                StarAll[i].SetActive(true);
            }
        }
        else if (goodsBasic != null)
        {
            InfoLevel.text = "1";
            InfoLabel1.text = goodsBasic.baseAttack.ToString();
            InfoLabel2.text = goodsBasic.maxHit.ToString();
            InfoLabel3.text = goodsBasic.crit.ToString();
            
            InfoLabel4.text = goodsBasic.penetration.ToString();

           
            InfoLabel5.text = goodsBasic.BKBullet.ToString();
            InfoLabel6.text = goodsBasic.crit_hurt.ToString();
          
            InfoLabel7.text = goodsBasic.intro.ToString();
        }
    }


    /// <summary>
    /// Joins two numbers with "-" when the second is smaller and with "+" otherwise: (5, 3) gives
    /// "5-3", and both (3, 5) and (4, 4) give "3+5" and "4+4".
    /// </summary>
    private string GetMaxMin(int value1, int value2)
    {
        return value2 < value1 ? value1 + "-" + value2 : value1 + "+" + value2;
    }

    private void EquipBuy(GameObject go)
    {
        // Ownership is checked again at click time, since the inventory may have changed after the
        // card was drawn.
        var goods = GoodsListManage.Instance.getOneTypeGoods(_basics[0].goods_id);
        if (goods != null)
        {
            AlertMessageTip("已经购买过来");
            return;
        }

        var vo = ShopManager.Instance.GetShopGoodsVO(_basics[0].goods_id);
        if (vo == null)
        {
            return;
        }

        // Unlike SetEquipInfo, this looks up the map even when cityid or mapid is zero; a null
        // result lets the purchase go ahead.
        var mapVo = MapManager.Instance.GeMapVOById(vo.cityid, vo.mapid);

        if (mapVo!=null && !mapVo.isPass)
        {
            AlertMessageTip("需要通关" + mapVo.name + "才能购买");
            return;
        }

        // Command 15019 carries the shop entry's type and id; the stage buy buttons send the same
        // command.
        var cId = 15019;
        var cmd = new CCMD15019();
        cmd.type = vo.type;
        cmd.id = vo.id;


        SendDataToServer((ushort)cId, cmd);
    }

    private void EquipUp(GameObject go)
    {
        // Stops at EquipManager.MAX_STRAN_LEVEL before opening the window. This reads _evo, which
        // is set only when SetInfo ran for owned goods.
        if (_evo.level >= EquipManager.MAX_STRAN_LEVEL)
        {
            AlertMessageTip("已经达到最大等级！");
            return;
        }

        var go1 = HUDManager.Instance.ShowWindow("StrengthenWindow");
        var strengthenWindow = go1.GetComponent<StrengthenWindow>();
        strengthenWindow.ShowEquipInfo(_evo);

        // After strengthening, the window's callback redraws this card with the returned goods and
        // a null player info, so the earlier _playerGoodsInfo is kept.
        strengthenWindow.AddEvent(goodsBasic => SetEquipInfo(goodsBasic, null));
    }
    //装备
    private void Equipment(GameObject go)
    {
        // Command 15030 sends the owned copy's id in gid with equip set to 1, and it is only wired
        // up while the goods are owned and not equipped.
        var cId = 15030;
        var cmd = new CCMD15030();
        cmd.gid = _info.id;
        cmd.equip = 1;
        SendDataToServer((ushort)cId, cmd);
    }

    #region 物品界面

    /// <summary>
    /// Fills slot 1 and, when a second goods is given, slot 2. The owned count is placed into the
    /// localized "LABEL6" template by replacing every "#"; for a count of 4, each "#" becomes "4".
    /// </summary>
    private void SetStageInfo(GoodsBasic goodsBasic1, GoodsBasic goodsBasic2)
    {
        if (goodsBasic1 == null)
        {
            return;
        }
        var vo = ShopManager.Instance.GetShopGoodsVO(goodsBasic1.goods_id);

        InfoName1Label.text = goodsBasic1.goods_name;
        Icon1Texture.mainTexture = goodsBasic1.goodsIcon();
        InfoMsg1Label.text = goodsBasic1.intro;
        LabHas1Label.text = LanguageManager.Instance.GetValueByKey("LABEL6").Replace("#", GoodsListManage.Instance.GetGoodsCountById(goodsBasic1.goods_id).ToString());

        // Slot 1 always sets both icons, so a type other than 2 or 3 hides both.
        StageGold1GameObject.SetActive(vo.type == 3);
        StageCash1GameObject.SetActive(vo.type == 2);
        StageGold1Label.text = vo.price.ToString();
        UIEventListener.Get(StageBtnBuy1GameObject).onClick = OnBuyStage1Click;

        // With only one goods entry the second panel is hidden and its buy handler is left
        // unchanged.
        if (goodsBasic2 == null)
        {
            BagItem2GameObject.SetActive(false);
            return;
        }

        vo = ShopManager.Instance.GetShopGoodsVO(goodsBasic2.goods_id);

        InfoName2Label.text = goodsBasic2.goods_name;
        Icon2Texture.mainTexture = goodsBasic2.goodsIcon();
        InfoMsg2Label.text = goodsBasic2.intro;
        LabHas2Label.text = LanguageManager.Instance.GetValueByKey("LABEL6").Replace("#", GoodsListManage.Instance.GetGoodsCountById(goodsBasic2.goods_id).ToString());
        // Slot 2 changes the icons only for types 2 and 3; any other type leaves them as they were
        // from the previous render.
        if (vo.type == 2)
        {
            StageGold2GameObject.SetActive(false);
            StageCash2GameObject.SetActive(true);
        }
        if (vo.type == 3)
        {
            StageGold2GameObject.SetActive(true);
            StageCash2GameObject.SetActive(false);
        }

        StageGold2Label.text = vo.price.ToString();

        UIEventListener.Get(StageBtnBuy2GameObject).onClick = OnBuyStage2Click;
    }


    /// <summary>
    /// Buys _basics[0] with the same command as EquipBuy, but with no ownership or map check.
    /// </summary>
    void OnBuyStage1Click(GameObject go)
    {
        var vo = ShopManager.Instance.GetShopGoodsVO(_basics[0].goods_id);
        if (vo == null)
        {
            return;
        }

        var cId = 15019;
        var cmd = new CCMD15019();
        cmd.type = vo.type;
        cmd.id = vo.id;

        SendDataToServer((ushort)cId, cmd);
    }


    void OnBuyStage2Click(GameObject go)
    {
        // Reads _basics[1]; this handler is attached only when SetStageInfo received a second
        // goods entry.
        var vo = ShopManager.Instance.GetShopGoodsVO(_basics[1].goods_id);
        if (vo == null)
        {
            return;
        }
        var cId = 15019;
        var cmd = new CCMD15019();
        cmd.type = vo.type;
        cmd.id = vo.id;
        
        SendDataToServer((ushort)cId, cmd);
    }

   

    #endregion
}
