/*
 * Shows one piece of equipment before and after a star upgrade. The left row holds the current
 * stars, and the right row holds the next star count, capped at 5. Below them sit the upgrade
 * material against the amount the backpack holds, and the old and new attribute values. OnStart
 * adds OnReceiveServerData to NetManager's multicast delegate and OnClose removes it, so the two
 * must stay paired. ShowWeapon must run before the OK button is used, because OnOK reads the
 * equipment it stored. The server's SCMD_15020 reply re-initialises that equipment and redraws the
 * window through ShowWeapon.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using ReceiveNetWorkData = BrateLix.Net.NetManager.ReceiveNetWorkData;
    using UnityEngine;
    using BralaVio.FightCorpse.Common;
    using BralaVio.FightCorpse.Scene;
    using BralaVio.FightCorpse.Utils;
    using BralaVio.FightCorpse.VO.Equip;
    using BrateLix.HUD.Windows;
    using BrateLix.Net;
    using BrateLix.Net.Command;
    using BrateLix.Scene;
    using BrateLix.Scene.BackPack;
    using BrateLix.Scene.VO.BackPack;

    public class UpStarWindow : BaseWindow
    {
        public UITexture equipIcon1;
        public UITexture equipIcon2;
        public UILabel labName1;
        public UILabel labName2;
        public UISprite[] starArr1;
        public UISprite[] starArr2;
        public GameObject[] properiesArr;
        public GameObject starParent1;
        public GameObject starParent2;
        public UITexture materialIcon;
        public UISlider materialPro;
        public UILabel labmaterialNum;
        public UIButton btnTip;
        public UIButton btnOK;

        /// <summary>
        /// Null until ShowWeapon stores the equipment. OnOK reads its id and OnPolishBack redraws
        /// it.
        /// </summary>
        private EquipVO curEquipVO;
        /// <summary>
        /// Set once in OnAwake from the star rows' layout positions. ShowWeapon puts both rows back
        /// there on every call, before it touches anything else.
        /// </summary>
        private Vector3 pos1;
        private Vector3 pos2;


        public override void OnAwake()
        {

            transform.FindChild("Anchor/offset/btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_129");
            pos1 = starParent1.transform.localPosition;
            pos2 = starParent2.transform.localPosition;
            base.OnAwake();
        }

        public override void OnStart()
        {
            HomeScene sence = (HomeScene)SceneManager.Instance.CurrentSence;
            sence.SetFullScreenWindow(transForm);
            NetManager instance = NetManager.Instance;
            // Delegate.Combine appends this handler to the others. OnClose takes it out with
            // Delegate.Remove, which matches on target and method, so a fresh delegate instance
            // there still finds this one.
            instance.OnReceiveServerData = (ReceiveNetWorkData)System.Delegate.Combine(instance.OnReceiveServerData, new ReceiveNetWorkData(this.OnReceiveServerData));

            btnOK.gameObject.AddComponent<UIEventListener>().onClick = OnOK;
            btnTip.gameObject.AddComponent<UIEventListener>().onClick = OnTip;
            base.OnStart();
            ShowOnTop();
        }

        /// <summary>
        /// Only SCMD_15020 is acted on; every other command falls through the switch untouched.
        /// </summary>
        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case SCMDTYPE.SCMD_15020:
                    OnPolishBack((SCMD15010)data);
                    break;
            }

        }

        /// <summary>
        /// After the server answers the upgrade, the same equipment's properties are rebuilt. It is
        /// then shown again, so stars, material count and attribute rows reflect the new star
        /// level.
        /// </summary>
        void OnPolishBack(SCMD15010 data)
        {
            curEquipVO.initProperties();
            ShowWeapon(curEquipVO);
        }

        /// <summary>
        /// Hides every star in both rows, then lights the first `star` sprites on the left and
        /// `star + 1` on the right, capped at 5. For example, 3 stars shows 3 on the left and 4 on
        /// the right, and 5 stars shows 5 on both. starArr2 needs at least 5 entries, and starArr1
        /// at least as many as the equipment's star count.
        /// </summary>
        public void ShowWeapon(EquipVO equipVO)
        {
            starParent1.transform.localPosition = pos1;
            starParent2.transform.localPosition = pos2;
            this.curEquipVO = equipVO;
            foreach (UISprite star in starArr1)
            {
                star.gameObject.SetActive(false);
            }
            foreach (UISprite star in starArr2)
            {
                star.gameObject.SetActive(false);
            }

            this.labName1.text = equipVO.basic.goods_name;
            this.equipIcon1.mainTexture = equipVO.basic.goodsIcon();
            for (int i = 0; i < equipVO.star; i++)
            {
                starArr1[i].gameObject.SetActive(true);

            }

            this.labName2.text = equipVO.basic.goods_name;
            this.equipIcon2.mainTexture = equipVO.basic.goodsIcon();
            if (equipVO.star < 5)
            {
                for (int i = 0; i < (equipVO.star + 1); i++)
                {
                    starArr2[i].gameObject.SetActive(true);
                }

            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    starArr2[i].gameObject.SetActive(true);
                }

            }

            // Star settings are keyed as "goods_id_star", so goods 2001 at 3 stars looks up
            // "2001_3". When no entry exists, the else branch fills only the new-value column from
            // the equipment's own stats.
            EquiStarVO starVO = EquipManager.Instance.GetEquiStarVO(equipVO.basic.goods_id + "_" + equipVO.star);
            if (starVO != null)
            {
                GoodsBasic basic = GoodsListManage.Instance.getBasicGood(starVO.material);


                // The material slot's parent carries the click listener, and its name is set to
                // the material id. OnShowMaterialTip later parses that name back into the id.
                materialIcon.transform.parent.GetComponent<UIEventListener>().onClick = OnShowMaterialTip;
                materialIcon.transform.parent.name = starVO.material + "";
                materialIcon.mainTexture = basic.goodsIcon();

                materialIcon.transform.parent.GetComponent<UIButton>().tweenTarget = materialIcon.gameObject;
                GoodsInfo goods = GoodsListManage.Instance.getOneTypeGoods(starVO.material);
                // Material is counted only when it sits in the backpack; otherwise the bar and
                // label show zero. Holding 3 of 10 required gives "3/10" and a slider value of
                // 0.3.
                if (goods != null && goods.location == GoodsLocation.BackPack)
                {
                    labmaterialNum.text = goods.num + "/" + starVO.material_num;
                    materialPro.value = (float)goods.num / (float)starVO.material_num;
                }
                else
                {
                    materialPro.value = 0;
                    labmaterialNum.text = "0/" + starVO.material_num;
                }


                //属性
                properiesArr[0].transform.FindChild("labOldValue").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL21") + "   " + equipVO.attack;
                // Rows 0 to 4 are attack, hit, crit, hole and pro_num. The first three old values
                // come from the equipment, and the last two from the current star settings.
                properiesArr[1].transform.FindChild("labOldValue").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL24") + "   " + equipVO.hit;
                properiesArr[2].transform.FindChild("labOldValue").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL26") + "   " + equipVO.crit;
                properiesArr[3].transform.FindChild("labOldValue").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL47") + "   " + starVO.hole;
                properiesArr[4].transform.FindChild("labOldValue").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL48") + "   " + starVO.pro_num;


                // The next star's settings drive the new-value column, except at 5 stars, where
                // the current settings are reused. The result is not null-checked, so an entry for
                // that key is expected to exist.
                if (equipVO.star < 5)
                {
                    starVO = EquipManager.Instance.GetEquiStarVO(equipVO.basic.goods_id + "_" + (equipVO.star + 1));
                }
                else
                {
                    starVO = EquipManager.Instance.GetEquiStarVO(equipVO.basic.goods_id + "_" + equipVO.star);
                }
                // Each new stat is the current stat times the star multiplier, rounded down. For
                // example, attack 120 with a multiplier of 1.15 gives 138.
                properiesArr[0].transform.FindChild("labNewValue").GetComponent<UILabel>().text = Mathf.FloorToInt(((float)equipVO.attack) * starVO.attack) + "";
                properiesArr[1].transform.FindChild("labNewValue").GetComponent<UILabel>().text = Mathf.FloorToInt(((float)equipVO.hit) * starVO.hit) + "";
                properiesArr[2].transform.FindChild("labNewValue").GetComponent<UILabel>().text = Mathf.FloorToInt(((float)equipVO.crit) * starVO.crit) + "";
                properiesArr[3].transform.FindChild("labNewValue").GetComponent<UILabel>().text = starVO.hole + "";
                properiesArr[4].transform.FindChild("labNewValue").GetComponent<UILabel>().text = starVO.pro_num + "";

            }
            else
            {
                // Without star settings, the new values repeat the current attack, hit and crit,
                // and rows 3 and 4 both show maxHole. The old-value labels are left as the last
                // call wrote them.
                properiesArr[0].transform.FindChild("labNewValue").GetComponent<UILabel>().text = equipVO.attack + "";
                properiesArr[1].transform.FindChild("labNewValue").GetComponent<UILabel>().text = equipVO.hit + "";
                properiesArr[2].transform.FindChild("labNewValue").GetComponent<UILabel>().text = equipVO.crit + "";
                properiesArr[3].transform.FindChild("labNewValue").GetComponent<UILabel>().text = equipVO.maxHole + "";
                properiesArr[4].transform.FindChild("labNewValue").GetComponent<UILabel>().text = equipVO.maxHole + "";
            }
        }

        /// <summary>
        /// The button's name was set to the material id in ShowWeapon, so it must parse as an
        /// integer here.
        /// </summary>
        void OnShowMaterialTip(GameObject btn)
        {
            int goodsId = int.Parse(btn.name);
            EquipUtils.ShowGoodsTipsByGoodsId(goodsId);
        }

        void OnTip(GameObject btn)
        {

        }


        /// <summary>
        /// Asks the server to raise the stored equipment's star level. The result comes back as
        /// SCMD_15020.
        /// </summary>
        void OnOK(GameObject btn)
        {
            CCMD15020 cmd = new CCMD15020();
            cmd.gid = this.curEquipVO.id;
            SendDataToServer(CCMDTYPE.CCMD_15020, cmd);
        }


        /// <summary>
        /// Unsubscribes from server data before the base window closes, matching the subscription
        /// made in OnStart.
        /// </summary>
        public override void OnClose(GameObject button)
        {
            NetManager instance = NetManager.Instance;
            instance.OnReceiveServerData = (ReceiveNetWorkData)System.Delegate.Remove(instance.OnReceiveServerData, new ReceiveNetWorkData(this.OnReceiveServerData));
            base.OnClose(button);
        }
    }
}
