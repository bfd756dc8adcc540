/*
 * Answers the red-dot questions, each a yes or no read from the state of other managers and from
 * EquipManager and SkillManager config. The loops stop at the first item that qualifies and answer
 * false for empty collections. GetAllNotice sends request 15500 with no payload through the
 * BaseManager send method. The ChatManager instance is fetched when this manager is built, ahead
 * of any request. CheckMailNotice also refreshes MAIL_NOTICE1 as it runs.
 */
using System.Collections.Generic;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Chat;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Mail;
using BrateLix.Scene.Map;
using BrateLix.Scene.Skill;
using BrateLix.Scene.Task;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 红点提示：各功能是否有可做的事
    /// </summary>
    public class NoticeManager : BaseManager
    {
        /// <summary>升级道具（经验药）</summary>
        public const int LEVEL_UP_GOODS = 50098;
        /// <summary>角色等级上限</summary>
        public const int MAX_LEVEL = 100;
        /// <summary>系统邮件类型</summary>
        public const int MAIL_TYPE_SYS = 2;
        /// <summary>宝箱已领取</summary>
        public const int AWARD_GOT = 2;

        private static readonly NoticeManager _instance = new NoticeManager();
        public static NoticeManager Instance { get { return _instance; } }

        /// <summary>有未领取的系统邮件（CheckMailNotice 时刷新）</summary>
        public bool MAIL_NOTICE1;

        /// <summary>接收公告与聊天消息的 ChatManager，第一次请求前建好，聊天窗口打开前收到的消息也留下</summary>
        private readonly ChatManager chatManager = ChatManager.Instance;

        /// <summary>请求公告与聊天消息（返回由 ChatManager 接收）</summary>
        public void GetAllNotice()
        {
            SendDataToServer(15500, null);
        }

        /// <summary>是否有穿戴中的装备可以强化</summary>
        public bool CheckEquipUpGrade()
        {
            foreach (GoodsInfo info in GoodsListManage.Instance.CurEquipGoodsList.Values)
            {
                // Passes the instance id, which the single-item check resolves through
                // getGoodsInfo.
                if (CheckEquipUpGrade(info.id))
                    return true;
            }
            return false;
        }

        /// <summary>这件装备是否可以强化（等级、金币、材料都够）</summary>
        public bool CheckEquipUpGrade(int id)
        {
            PlayerBaseVo role = RoleManager.Instance.roleBaseInfo;
            GoodsInfo info = GoodsListManage.Instance.getGoodsInfo(id);
            if (info == null)
                return false;
            // Looks up the next strength level: type 1, subtype 3 and stren_num 4 give the key
            // "1_3_5". No record for that key means false.
            StrengthVO vo = EquipManager.Instance.GetStrengthVO(info.type + "_" + info.subtype + "_" + (info.stren_num + 1));
            // The equipment level must stay below the role level and gold must cover the cost, so
            // a level-20 role with level-20 equipment already fails.
            if (vo == null || info.level >= role.level || role.gold < vo.gold)
                return false;
            // goodsList and goodsNumList are read in parallel by index, and an id of 0 marks an
            // empty slot. Needing 3 of an item while holding 2 fails.
            for (int i = 0; i < vo.goodsList.Count; i++)
            {
                if (vo.goodsList[i] != 0 && GoodsListManage.Instance.GetGoodsCountById(vo.goodsList[i]) < vo.goodsNumList[i])
                    return false;
            }
            return true;
        }

        /// <summary>是否有技能可以升级（等级够、金币够）</summary>
        public bool CheckSkillUpGrade()
        {
            foreach (SkillVo skill in SkillManager.Instance.PlayerSkillList.Values)
            {
                if (CheckSkillUpGrade(skill.id))
                    return true;
            }
            return false;
        }

        /// <summary>这个技能是否可以升级</summary>
        public bool CheckSkillUpGrade(int id)
        {
            PlayerBaseVo role = RoleManager.Instance.roleBaseInfo;
            SkillVo skill = SkillManager.Instance.GetPlayerSkillById(id);
            if (skill == null)
                return false;
            LevelVo next = SkillManager.Instance.GetLevelVo(skill, skill.level + 1);
            // The role level must be strictly above the skill level and gold at least the next
            // level's cost. Role 10 with skill 10 fails; role 11 with skill 10, gold 500 and cost
            // 500 passes.
            return next != null && role.level > skill.level && role.gold >= next.gold;
        }

        /// <summary>是否有完成待领奖的任务</summary>
        public bool CheckTaskNotice()
        {
            foreach (TaskVO vo in TaskManager.Instance.playerTaskDic.Values)
            {
                if (vo.state == TaskManager.TASK_FINISH)
                    return true;
            }
            return false;
        }

        /// <summary>是否有未领取的邮件</summary>
        public bool CheckMailNotice()
        {
            // Cleared first so a flag from an earlier check cannot stay on. It ends true if any
            // mail has type MAIL_TYPE_SYS.
            MAIL_NOTICE1 = false;
            foreach (MailVO vo in MailManager.Instance.mailList.Values)
            {
                if (vo.type == MAIL_TYPE_SYS)
                    MAIL_NOTICE1 = true;
            }
            // The return counts mails of every type, so any mail at all gives true.
            return MailManager.Instance.mailList.Count > 0;
        }

        /// <summary>是否有好友申请</summary>
        public bool ChecFriendNotice()
        {
            return FriendManager.Instance.applyList.Count > 0;
        }

        /// <summary>章节是否有星数已够、还没领的宝箱</summary>
        public bool ChecFubenNotice(CityVO city)
        {
            foreach (FuBenAwardVO vo in MapManager.Instance.GetFuBenAwardList(city.id))
            {
                // A chest counts when it is not yet taken and the chapter's stars reach its
                // threshold: curStar 12 against star 10 with status 0 gives true.
                if (vo.status != AWARD_GOT && city.curStar >= vo.star)
                    return true;
            }
            return false;
        }

        /// <summary>是否可以用经验药升级</summary>
        public bool CheckPlayerLevelUpNotice()
        {
            // Needs a level under MAX_LEVEL and a count of at least one LEVEL_UP_GOODS.
            return RoleManager.Instance.roleBaseInfo.level < MAX_LEVEL && GoodsListManage.Instance.GetGoodsCountById(LEVEL_UP_GOODS) > 0;
        }
    }
}
