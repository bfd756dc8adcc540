/*
 * Keeps one-time local flags in PlayerPrefs, each stored as 0 or 1 under a fixed key. A key never
 * saved reads as its default, so the flags start unset, except that career 1 counts as bought.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// 本机记录：开场剧情、首次登录、已购角色和新手礼包
    /// </summary>
    public class GamePrefsManager
    {
        private static readonly GamePrefsManager _instance = new GamePrefsManager();
        public static GamePrefsManager Instance { get { return _instance; } }

        private const string OPEN_GAME = "open_game";
        private const string FIRST_LOGIN = "first_login";
        private const string BUY_ROLE = "buy_role_";
        private const string BUY_XINSHOU = "buy_xinshou";

        /// <summary>是否还要播放开场剧情</summary>
        public bool isOpenGame { get { return PlayerPrefs.GetInt(OPEN_GAME, 0) == 0; } }

        public void SaveOpenGame()
        {
            PlayerPrefs.SetInt(OPEN_GAME, 1);
        }

        public bool isFirstLogin { get { return PlayerPrefs.GetInt(FIRST_LOGIN, 0) == 0; } }

        public void SaveFirstLogin()
        {
            PlayerPrefs.SetInt(FIRST_LOGIN, 1);
        }

        /// <summary>1 号职业是创建角色时的职业，不用购买</summary>
        public bool isBuyRole(int career)
        {
            // The key is the prefix plus the career number, e.g. career 3 uses buy_role_3; career
            // 1 defaults to 1, so it counts as bought without any save.
            return PlayerPrefs.GetInt(BUY_ROLE + career, career == 1 ? 1 : 0) == 1;
        }

        public void SaveBuyRole(int career)
        {
            PlayerPrefs.SetInt(BUY_ROLE + career, 1);
        }

        /// <summary>
        /// Unlike the first two flags, true here means the pack has been bought.
        /// </summary>
        public bool isBuyXinShou { get { return PlayerPrefs.GetInt(BUY_XINSHOU, 0) == 1; } }

        public void SaveXinShou()
        {
            PlayerPrefs.SetInt(BUY_XINSHOU, 1);
        }
    }
}
