/*
 * Singleton hub for goods clicks: a listener sets OnGoodsDelegate and code holding a GoodsBasic
 * calls RunDelegate to forward it. Since the field is public, assigning with = replaces earlier
 * listeners while += adds to them; with no listener the call does nothing.
 */
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 背包物品点击事件
    /// </summary>
    public class BagDelegate
    {
        public delegate void GoodsDelegate(GoodsBasic basic);

        private static readonly BagDelegate instance = new BagDelegate();
        public static BagDelegate Instance { get { return instance; } }

        public GoodsDelegate OnGoodsDelegate;

        /// <summary>
        /// 执行物品点击
        /// </summary>
        public void RunDelegate(GoodsBasic basic)
        {
            if (OnGoodsDelegate != null)
            {
                OnGoodsDelegate(basic);
            }
        }
    }
}
