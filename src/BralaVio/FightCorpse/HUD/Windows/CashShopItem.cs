/*
 * One row of the cash shop. setData stores the CashShopVO, which the window later reads back from
 * the clicked row. It fills the icon and description, and builds the cash and price texts by
 * putting the numbers in place of "#" in localized templates.
 */
using System;
using BrateLix.Resources;
using BrateLix.Scene.Shop.Vo;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class CashShopItem : UnityEngine.MonoBehaviour
    {
        public UILabel labRecommand;
        public UITexture icon;
        public UILabel labCash;
        public UILabel labPrice;
        public UILabel labDec;
        public CashShopVO cashShopVO;
        public void setData(CashShopVO vo)
        {
            cashShopVO = vo;
            labRecommand.text = LanguageManager.Instance.GetValueByKey("CASHSHOP_REC");
            icon.mainTexture = ResourcesManager.Instance.LoadCashShopIcon(cashShopVO.icon);
            // The recommend badge is the label's parent object; it is shown only when recommond
            // equals 1, and any other value hides it.
            if (cashShopVO.recommond == 1)
            {
                labRecommand.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                labRecommand.transform.parent.gameObject.SetActive(false);
            }
            string data = LanguageManager.Instance.GetValueByKey("CASHSHOP_CASH");
            data = data.Replace("#", cashShopVO.cash.ToString());
            labCash.text = data;

            data = LanguageManager.Instance.GetValueByKey("CASHSHOP_PRICE");
            data = data.Replace("#", cashShopVO.price.ToString());
            labPrice.text = data;
            labDec.text = cashShopVO.dec;
        }
    }
}
