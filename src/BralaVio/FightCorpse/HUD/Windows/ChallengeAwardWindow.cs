/*
 * Fills a scrollable list of rank-award rows for either the challenge or the arena mode. OnAwake
 * writes localized tab, button and header labels and caches the scroll view and table under
 * rankAwardList. OnStart then uses type to choose which manager's award and rank lists to read.
 * Each award becomes a row built from the same HUD prefab and shows the rank, the award amount, a
 * currency icon and the nickname at the matching position in the rank list.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene.Arena;
using BrateLix.Scene.Challenge;
using BrateLix.Scene.VO.Arena;
using BrateLix.Scene.VO.Challenge;
using BrateLix.Scene.VO.Friend;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ChallengeAwardWindow : BaseWindow
    {
        public UIScrollView listView;
        public UITable listContent;
        public UISprite chatContentBG;
        public GameObject rankAwardList;
        /// <summary>
        /// Read only in OnStart: 0 shows challenge awards and any other value shows arena awards,
        /// so it must be set before OnStart runs.
        /// </summary>
        public int type = 0;
        public override void OnAwake()
        {
            transform.FindChild("Anchor_Content/tabs/btnRankAward/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_154");
            transform.FindChild("Anchor_Content/tabs/btnRankAward/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_155");
            transform.FindChild("Anchor_Content/tabs/btnMyTask/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_156");
            transform.FindChild("Anchor_Content/tabs/btnMyTask/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_157");
            transform.FindChild("btnClose/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_158");
            transform.FindChild("rankAwardList/title/Label1").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_159");
            transform.FindChild("rankAwardList/title/Label2").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_160");
            transform.FindChild("rankAwardList/title/Label3").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_161");

            // rankAwardList must already be assigned here, and these lookups replace any listView
            // or listContent set earlier.
            listView = rankAwardList.transform.FindChild("ListView").GetComponent<UIScrollView>();
            listContent = rankAwardList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
            base.OnAwake();
        }
        public override void OnStart()
        {
            base.OnStart();
            if (type == 0)
            {
                ShowChallengeRankAward();
            }
            else
            {
                ShowArenaRankAward();
            }

        }


        private void ShowChallengeRankAward()
        {
            // One-based row position; row n is paired with rank-list entry n-1 by position only.
            int count = 1;
            foreach (ChallengeRankAwardVO challengeRankAwardVo in ChallengeManager.Instance.challengeRankAwardList)
            {
                GameObject rankaward = ResourcesManager.Instance.InstantiateHUDObject("ChallengeRankAwardItem");
                Transform item = rankaward.transform;
                item.FindChild("labRank").GetComponent<UILabel>().text = challengeRankAwardVo.rank;
                item.FindChild("spAwardIcon").GetComponent<UISprite>().spriteName = "cash";
                item.FindChild("labAwardNum").GetComponent<UILabel>().text = challengeRankAwardVo.award;
                // Example: with 5 awards and 3 ranked entries, rows 1 to 3 show the nicknames at
                // indices 0 to 2, and rows 4 and 5 fall through to the fixed placeholder text.
                if (ChallengeManager.Instance.challengeRankList.Count >= count)
                {
                    ChallengeRankVO challengeRankVo = ChallengeManager.Instance.challengeRankList[count - 1];
                    item.FindChild("labRecod").GetComponent<UILabel>().text = challengeRankVo.nickname;
                }
                else
                {
                    item.FindChild("labRecod").GetComponent<UILabel>().text = "无";
                }

                // Lets a drag that starts on a row scroll listView.
                rankaward.AddComponent<UIDragScrollView>().scrollView = this.listView;
                // Reparenting under the table and then resetting local position and scale makes
                // the row's place come only from the table layout.
                item.parent = listContent.transform;
                item.localPosition = Vector3.zero;
                item.localScale = Vector3.one;
                // Asks UITable to lay out its children again; it is set once per row, so an empty
                // award list adds no rows and never sets it.
                listContent.repositionNow = true;
                count++;
            }
        }


        private void ShowArenaRankAward()
        {
            int count = 1;
            foreach (ArenaRankAwardVO arenaRankAwardVO in ArenaManager.Instance.arenaRankAwardList)
            {
                GameObject rankaward = ResourcesManager.Instance.InstantiateHUDObject("ChallengeRankAwardItem");
                Transform item = rankaward.transform;
                item.FindChild("labRank").GetComponent<UILabel>().text = arenaRankAwardVO.rank;
                // Same prefab and steps as the challenge list, apart from the gold icon, the arena
                // data source and rank entries typed as FriendVO.
                item.FindChild("spAwardIcon").GetComponent<UISprite>().spriteName = "gold";
                item.FindChild("labAwardNum").GetComponent<UILabel>().text = arenaRankAwardVO.award;
                // Same positional pairing as the challenge list: award row count uses
                // arenaRankList[count - 1] while that index exists.
                if (ArenaManager.Instance.arenaRankList.Count >= count)
                {
                    FriendVO friendVo = ArenaManager.Instance.arenaRankList[count - 1];
                    item.FindChild("labRecod").GetComponent<UILabel>().text = friendVo.nickname;
                }
                else
                {
                    item.FindChild("labRecod").GetComponent<UILabel>().text = "无";
                }

                rankaward.AddComponent<UIDragScrollView>().scrollView = this.listView;
                item.parent = listContent.transform;
                item.localPosition = Vector3.zero;
                item.localScale = Vector3.one;
                listContent.repositionNow = true;
                count++;
            }
        }
        
    }
}
