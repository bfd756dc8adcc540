/*
 * Reads three protobuf-serialized tables from local files, namely shop goods, cash-shop entries
 * and gift packages, into dictionaries keyed by int. InitData must run before any lookup, because
 * every getter reads those dictionaries directly. The Reset methods reload a single table by
 * replacing its whole dictionary. Goods are found by goods_id through a linear scan, while
 * cash-shop entries and gift packages are found by key. ShowLiBaoWin opens a named window in the
 * current scene and fills it with the gift-package entry for the given id. getShopGoods sends
 * command 15018.
 */
using System.Collections.Generic;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Net.Command;
using BrateLix.Scene.Shop.Vo;
using System.IO;
using BralaVio.FightCorpse.VO.LiBao;
using BralaVio.FightCorpse.HUD.Windows;

namespace BrateLix.Scene.Shop
{
    /// <summary>
    /// Plain int constants rather than an enum, so any int can be compared against them.
    /// </summary>
    public class ShopType
    {
        public const int GOLD = 0;
        public const int YONGYU =1;
        public const int CASH=2;
    }

    public class ShopManager:BaseManager
    {
		public ShopManager() {}
        /// <summary>
        /// A public mutable static field, so it can be reassigned from outside the class.
        /// </summary>
        public static ShopManager Instance = new ShopManager();

		public List<ShopGoodsVo> shopGoodsList = new List<ShopGoodsVo>();
		public List<CashShopVO> cashShopList = new List<CashShopVO>();

        private Dictionary<int, ShopGoodsVo> _shopGoodsVoDic;
        private Dictionary<int, CashShopVO> _cashShopVODic;
        private Dictionary<int,LiBaoVO> _liBaoVODic;

		public override void OnReceiveServerData(int cmd, BaseCommand data)
		{
		}
		
		/// <summary>初始化配置数据</summary>
		public void InitData()
		{
			// Each table comes from LocalDataManager as a stream. The explicit Close and Dispose
			// repeat what the using block does at its end.
			using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("shop.txt"))
			{
                _shopGoodsVoDic = Serializer.Deserialize<Dictionary<int, ShopGoodsVo>>(fs);
				fs.Close();
				fs.Dispose();
			}

            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("cashshop.txt"))
            {
                _cashShopVODic = Serializer.Deserialize<Dictionary<int, CashShopVO>>(fs);
                fs.Close();
                fs.Dispose();
            }

            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("libao.txt"))
            {
                _liBaoVODic = Serializer.Deserialize<Dictionary<int, LiBaoVO>>(fs);
                fs.Close();
                fs.Dispose();
            }

		}

        /// <summary>
        /// 商店货物VO
        /// </summary>
        public Dictionary<int, ShopGoodsVo> ShopGoodsVoDic
        {
            get { return _shopGoodsVoDic; }
        }
        public Dictionary<int, CashShopVO> CashShopVODic
        {
            get { return _cashShopVODic; }
        }

       
        /// <summary>
        /// 发送获取商店数据的请求
        /// </summary>
		public void getShopGoods()
		{
			CCMD15018 data = new CCMD15018();
			SendDataToServer(15018, data);
		}




        #region CashShop 
        /// <summary>
        /// Returns null for an unknown id. The dictionary must already be loaded by InitData or
        /// ResetCashShop.
        /// </summary>
        public CashShopVO GetCashShopVO(int id)
        {
            if (_cashShopVODic.ContainsKey(id))
            {
                return _cashShopVODic[id];

            }
            return null;
        }
        #endregion

        #region ShopGoodsVO
        /// <summary>
        /// Scans every entry and returns the first whose goods_id matches, in dictionary
        /// enumeration order, or null when none matches. GetShopGoodsVO gives the same result.
        /// </summary>
        public ShopGoodsVo GetShopGoodsVoByGoodsId(int goods_id)
        {
            foreach (ShopGoodsVo vo in _shopGoodsVoDic.Values)
            {
                if (vo.goods_id == goods_id)
                {
                    return vo;
                }
            }
            return null;
        }
        #endregion





        /// <summary>
        /// 重置充值数据
        /// </summary>
        public void ResetCashShop()
        {
             using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("cashshop.txt"))
            {
                _cashShopVODic = Serializer.Deserialize<Dictionary<int, CashShopVO>>(fs);
                fs.Close();
                fs.Dispose();
            }
        }
        /// <summary>
        /// 重置礼包数据
        /// </summary>
        public void ResetLiBao()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("libao.txt"))
            {
                _liBaoVODic = Serializer.Deserialize<Dictionary<int, LiBaoVO>>(fs);
                fs.Close();
                fs.Dispose();
            }
        }

        public LiBaoVO GetLiBaoVO(int id)
        {
            if (_liBaoVODic.ContainsKey(id))
            {
                return _liBaoVODic[id];

            }
            return null;
        }
        /// <summary>
        /// 显示礼包窗口
        /// </summary>
        public LiBaoBaseWin ShowLiBaoWin(int id, string name)
        {
            LiBaoBaseWin win = SceneManager.Instance.CurrentSence.ShowWindow(name).GetComponent<LiBaoBaseWin>();
            LiBaoVO vo = GetLiBaoVO(id);
            win.SetData(vo);
            return win;
        }

        public ShopGoodsVo GetShopGoodsVO(int goodsid)
        {
            foreach (ShopGoodsVo vo in _shopGoodsVoDic.Values)
            {
                if (goodsid == vo.goods_id)
                {
                    return vo;
                }
            }
            return null;
        }
    }
}
