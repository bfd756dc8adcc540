/*
 * Passes each server-sent goods change to GoodsListManage.UpdateGoods, in list order; that method
 * decides whether the entry is added, replaced or removed.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Scene.BackPack
{
    /// <summary>
    /// 背包：把服务器下发的物品变动写进玩家物品表（GoodsListManage.GoodsList）
    /// </summary>
    public class BagPackManager
    {
        private static readonly BagPackManager _instance = new BagPackManager();
        public static BagPackManager Instance { get { return _instance; } }

        /// <summary>物品变动（新增、修改、删除）</summary>
        public void UpdateGoodsInfo(List<GoodsInfo> list)
        {
            foreach (GoodsInfo info in list)
            {
                GoodsListManage.Instance.UpdateGoods(info);
            }
        }
    }
}
