/*
 * Shows one row of the campaign award list: the required star count, an icon for each reward, and
 * a claim button. SetData builds the reward icons left to right, numbered by item_index, and
 * enables the button only when the city's star count reaches the requirement. A click then raises
 * OnGetAwardDelegateEvent with the row's FuBenAwardVO, and the subscriber does the claiming.
 * item_index is never reset, so a second SetData call places its icons after the first call's
 * icons.
 */
using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.VO.map;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Item;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 副本奖励item
    /// </summary>
    public class FubenAwardItem : MonoBehaviour
    {
        public UISprite spBg;//背景
        public UILabel labStar;//星级数量显示
        public GameObject btnAward;//领取
        public GameObject itemsList;//奖励物品列表

        /// <summary>
        /// Each reward icon gets a UIDragScrollView pointing here, so dragging an icon scrolls the
        /// whole list.
        /// </summary>
        private UIScrollView listView;

        public delegate void GetAwardDelegateEvent(FuBenAwardVO vo);
        public GetAwardDelegateEvent OnGetAwardDelegateEvent;
        private FuBenAwardVO fuBenAwardVO;

        /// <summary>
        /// Count of icons added so far; icon n sits at x = n*100 + 5, for example 205 for the
        /// third.
        /// </summary>
        private int item_index;

        /// <summary>
        /// OTHER is for the currency-like rewards, drawn from an icon id; GOODS is for items built
        /// from a goods type id.
        /// </summary>
        enum ItemType
        {
            OTHER, GOODS
        }

        public void SetData(CityVO cityVO, FuBenAwardVO vo, UIScrollView view)
        {
            fuBenAwardVO = vo;
            btnAward.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("FUBEN_GET_AWARD");

            listView = view;
            labStar.text = "X" + vo.star;

            // Rewards are added in the fixed order exp, gold, cash, energy, love, each only when
            // positive, with icon ids 5, 1, 2, 3 and 4, so exp loads "icon_5".
            if (vo.exp > 0)
            {
                AddItem(ItemType.OTHER, 5, vo.exp);
            }
            if (vo.gold > 0)
            {
                AddItem(ItemType.OTHER, 1, vo.gold);
            }
            if (vo.cash > 0)
            {
                AddItem(ItemType.OTHER, 2, vo.cash);
            }
            if (vo.energy > 0)
            {
                AddItem(ItemType.OTHER, 3, vo.energy);
            }
            if (vo.love > 0)
            {
                AddItem(ItemType.OTHER, 4, vo.love);
            }

            // goods holds comma-separated "typeId|star|count" entries; for example, "101|3|2" adds
            // type 101 at star 3 with count 2. A missing field throws IndexOutOfRangeException, a
            // non-number makes int.Parse throw, and a null string reaches Split and throws.
            if (vo.goods != string.Empty)
            {
                string[] goods = vo.goods.Split(',');
                foreach (string goodsItem in goods)
                {
                    string[] goodsItems = goodsItem.Split('|');
                    AddItem(ItemType.GOODS, int.Parse(goodsItems[0]), int.Parse(goodsItems[1]), int.Parse(goodsItems[2]));
                }
            }

            // Locked when the city has fewer stars than required; for example, 5 stars against a
            // requirement of 6 greys the row and button and adds no click listener. Equal counts
            // unlock the row.
            if (cityVO.curStar < vo.star)
            {
                spBg.spriteName = "tanchuangmb02";
                btnAward.GetComponent<UIButton>().enabled = false;
                btnAward.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "hsanniu01";
                btnAward.transform.FindChild("Label").GetComponent<UILabel>().gradientTop = new Color(221f / 255, 223f / 255, 226f / 255);
                btnAward.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = new Color(109f / 255, 109f / 255, 109f / 255);
            }
            else
            {
                btnAward.AddComponent<UIEventListener>().onClick = OnGetAward;
            }
        }

        /// <summary>
        /// Non-goods rewards carry no star, so 0 is passed.
        /// </summary>
        private void AddItem(ItemType type, int id, int num)
        {
            AddItem(type, id, 0, num);
        }

        private void AddItem(ItemType type, int id, int star, int num)
        {
            WeaponItem weaponItemCls = ResourcesManager.Instance.InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
            // The 88x88 cell holds a 78x78 icon, and cells are spaced 100 apart.
            weaponItemCls.width = 88;
            weaponItemCls.height = 88;
            weaponItemCls.icon.width = weaponItemCls.width - 10;
            weaponItemCls.icon.height = weaponItemCls.height - 10;

            Transform objTransform = weaponItemCls.transform;
            objTransform.parent = itemsList.transform;
            objTransform.localPosition = new Vector3(item_index * 100 + 5, 0, 0);
            objTransform.localScale = Vector3.one;
            weaponItemCls.gameObject.AddComponent<UIDragScrollView>().scrollView = listView;

            if (type == ItemType.OTHER)
            {
                // No EquipVO is given, so the icon texture is set directly from the reward's icon
                // id.
                weaponItemCls.SetData(null);
                weaponItemCls.icon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon("icon_" + id);
                weaponItemCls.labCount.transform.localPosition = new Vector3(33, -27, 0);
                weaponItemCls.labCount.text = "X" + num;
            }
            else
            {
                GoodsInfo goodsInfo = GoodsListManage.Instance.MakeGoodsInfoByTypeId(id);
                EquipVO equipVO = EquipManager.Instance.GetEquipByGoodsInfo(goodsInfo);
                // The star from the award string overrides whatever the lookup returned.
                equipVO.star = star;

                // For materials and medicines, equipVO.num takes the player's held stack when one
                // exists, but the label still shows the award count. Other goods get no count
                // label here.
                if (equipVO.isMaterial() || equipVO.isMedicinal())
                {
                    goodsInfo = GoodsListManage.Instance.getOneTypeGoods(id);
                    if (goodsInfo != null)
                    {
                        equipVO.num = goodsInfo.num;
                    }
                    weaponItemCls.showNum = true;
                    weaponItemCls.SetData(equipVO);
                    weaponItemCls.labCount.transform.localPosition = new Vector3(33, -27, 0);
                    weaponItemCls.labCount.text = "X" + num;
                }
                else
                {
                    weaponItemCls.SetData(equipVO);
                }
                weaponItemCls.ClickItemDelegateEvent = OnShowGoodsInfo;
            }

            // Whatever branch ran, the count label's x is forced to 0 while its y is kept; that is
            // -27 in the branches that set it.
            Vector3 p = weaponItemCls.labCount.transform.localPosition;
            p.x = 0;
            weaponItemCls.labCount.transform.localPosition = p;
            item_index++;
        }

        public void OnShowGoodsInfo(EquipVO item)
        {
            EquipUtils.ShowGoodsTips(item);
        }


        private void OnGetAward(GameObject go)
        {
            // Without a subscriber, the click does nothing.
            if (OnGetAwardDelegateEvent != null)
            {
                OnGetAwardDelegateEvent(fuBenAwardVO);
            }
        }

    }
}
