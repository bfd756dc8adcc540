/*
 * Shows the player's equipment as a horizontally scrolling grid of three pages, each with 18 slots
 * in two rows of nine, for choosing items to decompose. initUI builds all 54 slot objects once;
 * RefreshData then fills them, so OnAwake runs them in that order. Each slot keeps its item id as
 * text in its labID label. SelectWeapon reads that id back, looks up the matching EquipVO and
 * passes it to DelegateBagWindow. When a drag ends, OnDragFinish snaps the box to a page, and
 * updatePage moves the page-indicator ball to that page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using BrateLix.HUD;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Net.Command.EquipCommand;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Utils;
using BrateLix.Resources;
using BralaVio.FightCorpse.Audio;
using BrateLix.Scene;
using BralaVio.FightCorpse.HUD.DelegateClass;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 分解装备列表。
    /// </summary>
    public class PolishEquipListUI : GameBehaviour
    {
        private Transform boxTrans;
        private Transform thisTrans;
        private List<EquipVO> goodsList;
        private List<GameObject> uiList;
        /// <summary>
        /// Toggled by OnDragFinish so that only every other drag-finish callback is processed.
        /// </summary>
        private bool first = true;
        /// <summary>
        /// Page count; it sets how many pages initUI builds and the upper bound updatePage clamps
        /// nowPage to.
        /// </summary>
        private int totalPage = 3;
        private int nowPage;
        private UIScrollView view;
        private UIPanel panel;
        private Vector3 viewVet3;
        /// <summary>
        /// Box x position at the last snap; OnDragFinish compares the current x with it to tell how
        /// far the user dragged.
        /// </summary>
        private float oldPX;
        private const int ROW_NUM = 9;
        private const int ITEMCOUNT = 18;
        private const int WIDTH = 855;

        private DelegateBagWindow delegayeBag;

        public override void OnAwake()
        {
            base.OnAwake();
            this.initUI();
            this.goodsList = new List<EquipVO>();
            this.RefreshData();
        }

        public void ReLoadBagData()
        {
        }

        void updatePage()
        {
            // Clamps nowPage into 0..totalPage-1, so with 3 pages a computed page of 3 becomes 2.
            nowPage = nowPage >= 0 ? nowPage : 0;
            nowPage = nowPage < totalPage ? nowPage : (totalPage - 1);
            StartCoroutine(TwScale());
        }

        /// <summary>
        /// Shrinks bigBall to half size over 0.1 s. Halfway through it jumps to the indicator of
        /// the current page, then grows back. Indicator names are 1-based, so page 0 uses ltBall1.
        /// </summary>
        IEnumerator TwScale()
        {
            Transform ltTrans = thisTrans.FindChild("ltBall" + (nowPage + 1));
            Transform bigTrans = thisTrans.FindChild("bigBall");
            TweenScale.Begin(bigTrans.gameObject, 0.1f, new Vector3(0.5f, 0.5f, 0));
            yield return new WaitForSeconds(0.05f);
            bigTrans.position = ltTrans.position;
            TweenScale.Begin(bigTrans.gameObject, 0.1f, new Vector3(1.0f, 1.0f, 0));
        }

        /// <summary>
        /// 更新显示
        /// </summary>
        private void updateItem(GameObject obj, EquipVO item)
        {
            Transform thisTrans = obj.transform;
            if (item != null)
            {
                thisTrans.FindChild("labID").GetComponent<UILabel>().text = item.id.ToString();
                thisTrans.FindChild("icon").GetComponent<UITexture>().mainTexture = item.basic.goodsIcon();
            }
            else
            {
                // An empty slot is marked with id "-1", which SelectWeapon treats as nothing to
                // select.
                thisTrans.FindChild("labID").GetComponent<UILabel>().text = "-1";
                thisTrans.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
            }
        }

        private void initUI()
        {
            this.thisTrans = this.transform;
            this.boxTrans = this.thisTrans.FindChild("weaponBox");

            // Keeps the starting position; OnDragFinish overwrites only its x and reuses it as the
            // spring target.
            viewVet3 = boxTrans.localPosition;
            oldPX = viewVet3.x;

            uiList = new List<GameObject>();

            delegayeBag = DelegateBagWindow.Instance;
            UIEventListener.Get(thisTrans.FindChild("btnDsty").gameObject).onClick = OnClickHandler;

            int startX = 775 - 118;

            // The scroll view goes on weaponBox itself, so the box's localPosition.x is the scroll
            // offset that OnDragFinish reads.
            view = boxTrans.gameObject.AddComponent<UIScrollView>();
            this.view.onDragFinished = OnDragFinish;
            panel = view.panel;
            panel.clipping = UIDrawCall.Clipping.SoftClip;
            panel.baseClipRegion = new Vector4(40, 39, 862, 272);
            panel.clipSoftness = Vector2.one;
            panel.depth = 230;

            Transform item200Trans = boxTrans.FindChild("DragItembg");
            item200Trans.localPosition = new Vector3(startX, 15, 0);
            // Lets drags that start on the background, and not only on a slot, move the scroll
            // view.
            item200Trans.gameObject.AddComponent<UIDragScrollView>().scrollView = view;

            GameObject itemobj = null;
            Transform itemTrans = null;
            Vector3 scale = Vector3.one;
            int trueRow = 0;
            int trueColum = 0;

            GameObject page = null;
            Transform pageTrans = null;
            for (int i = 0; i < totalPage; i++)
            {
                page = new GameObject();
                page.name = "weaponList" + i;
                pageTrans = page.transform;
                pageTrans.parent = this.boxTrans;
                // Pages are laid 890 units apart, starting at x = -290; page 1 sits at x = 600.
                pageTrans.localPosition = new Vector3(i * 890 - 290, 0);
                for (int j = 0; j < ITEMCOUNT; j++)
                {
                    itemobj = ResourcesManager.Instance.InstantiateHUDObject("WeaponItem");
                    itemTrans = itemobj.transform;

                    Transform bgTrans = itemTrans.FindChild("bg");
                    bgTrans.GetComponent<UISprite>().spriteName = "eqb01";
                    // Each slot forwards drags to the scroll view and clicks to SelectWeapon.
                    itemobj.AddComponent<UIDragScrollView>().scrollView = view;
                    itemobj.AddComponent<UIEventListener>().onClick = this.SelectWeapon;

                    itemTrans.parent = pageTrans;
                    trueColum = j % ROW_NUM;
                    trueRow = j / ROW_NUM;
                    // The column is j % 9 and the row is j / 9. For j = 10 that is column 1, row
                    // 1, giving position (45, -1).
                    itemTrans.localPosition = new Vector3(95 * trueColum - 50, 100 - trueRow * 101);
                    itemTrans.localScale = scale;

                    // uiList holds slots in page order, then slot order, so index = page * 18 + j;
                    // RefreshData fills them in that order.
                    this.uiList.Add(itemobj);
                }
            }
        }

        private void OnClickHandler(GameObject go)
        {
            // initUI wires only btnDsty to this handler; the other case names do nothing.
            switch (go.name)
            {
                case "btnSort":
                case "btnSell":
                    break;
                case "btnDsty":

                    HUDManager.Instance.ShowModelWindow("DecomposeWindow");
                    break;
            }
        }

        private void OnDragFinish()
        {
            if (!first)
            {
                first = true;
                return;
            }

            first = false;
            float startX = this.boxTrans.localPosition.x;
            // Integer division by the page width; for example startX = -900 gives page 1.
            int page = (int)(System.Math.Abs(startX) / WIDTH);
            // A leftward drag of more than 171 units (WIDTH / 5 in integer math) since the last
            // snap moves one page further. From oldPX = 0 to startX = -900, the difference 900
            // gives nowPage 2. A shorter drag, or a drag right, stays on the truncated page.
            if (this.oldPX - startX > (WIDTH / 5))
            {
                this.nowPage = page + 1;
            }
            else
            {
                this.nowPage = page;
            }

            this.updatePage();

            // Snap target x is -885 times the page number, so page 2 gives -1770; it becomes the
            // new baseline and the spring target.
            this.oldPX = -(WIDTH + 30) * this.nowPage;
            this.viewVet3.x = this.oldPX;
            SpringPanel.Begin(this.boxTrans.gameObject, this.viewVet3, 3.0f);
        }

        public void RefreshData()
        {
            EquipVO weapon;

            Dictionary<int, GoodsInfo> dic = GoodsListManage.Instance.GoodsList;
            List<GoodsInfo> dicList = new List<GoodsInfo>();
            foreach (GoodsInfo goods in dic.Values)
            {
                // Only goods with these type codes are listed; they are taken in the dictionary's
                // value order.
                if (goods.type == 1 || goods.type == 2 || goods.type == 6 || goods.type == 7 || goods.type == 8)
                {
                    dicList.Add(goods);
                }
            }

            goodsList.Clear();

            foreach (GoodsInfo goods in dicList)
            {
                weapon = new EquipVO();
                weapon.id = goods.id;
                weapon.basicId = goods.goods_id;
                weapon.name = goods.name;

                // Each entry is rebuilt from its goods record; initProperties runs once id and
                // basicId are set.
                weapon.initProperties();
                this.goodsList.Add(weapon);
            }

            int len = this.goodsList.Count;
            // Slots past the item count are cleared. Items beyond the 54 slots get no slot.
            for (int i = 0; i < this.uiList.Count; i++)
            {
                weapon = null;
                if (i < len)
                {
                    weapon = this.goodsList[i];
                }
                this.updateItem(this.uiList[i], weapon);
            }
            this.updatePage();
        }

        /// <summary>
        /// 从生成的装备列表中，根据Id取出装备
        /// </summary>
        private EquipVO GetWeaponById(int id)
        {
            foreach (EquipVO info in this.goodsList)
            {
                if (info != null)
                {
                    if (info.id == id)
                    {
                        return info;
                    }
                }
            }

            return null;
        }

        private void SelectWeapon(GameObject go)
        {
            EquipVO info = null;

            Transform trans = go.transform.FindChild("labID");
            // The slot's id comes from the label text set in updateItem, so this parse depends on
            // that label holding an integer.
            int nowID = int.Parse(trans.gameObject.GetComponent<UILabel>().text);
            if (nowID != -1)
            {
                info = this.GetWeaponById(nowID);
                delegayeBag.RunSelInBag(info);
            }
        }
    }
}
