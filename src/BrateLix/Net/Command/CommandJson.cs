/*
 * Helpers shared by the command classes. Param builds a request's string parameters, Opt reads an
 * optional JSON key as null when it is absent, and FriendList turns a JSON array into FriendVO
 * objects.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.Friend;
using LitJson;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// 协议包共用的小工具：请求参数表、可缺省的 JSON 键
    /// </summary>
    internal static class CommandJson
    {
        /// <summary>
        /// 键值交替排列，拼成 POST 参数表（列表用逗号连接）
        /// </summary>
        public static Dictionary<string, string> Param(params object[] kv)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Steps through the arguments in pairs. With an odd count the last key has no value
            // and is skipped, so three arguments give one entry, and a repeated key keeps its
            // later value.
            for (int i = 0; i + 1 < kv.Length; i += 2)
            {
                object v = kv[i + 1];
                // Only List<int> is comma-joined, so [3,8] becomes "3,8" and an empty list becomes
                // "". Other lists and bools go through ToString, which is why callers convert them
                // first. Each key is cast to string, so a non-string key throws
                // InvalidCastException.
                dic[(string)kv[i]] = v is List<int> ? string.Join(",", (List<int>)v) : (v == null ? string.Empty : v.ToString());
            }
            return dic;
        }

        /// <summary>
        /// 取键值，没有此键返回 null（ReadInt/ReadString 读 null 得 0 / 空串）
        /// </summary>
        public static JsonData Opt(this JsonData data, string key)
        {
            // As a null-checked extension, Opt can be chained on the result of another Opt, and a
            // missing parent also yields null.
            return data != null && data.Contains(key) ? data[key] : null;
        }

        /// <summary>
        /// 解析好友/对手列表（竞技场、战力排行）
        /// </summary>
        public static List<FriendVO> FriendList(BaseCommand cmd, JsonData list)
        {
            List<FriendVO> ret = new List<FriendVO>();
            // Missing or non-array input gives an empty list rather than null, so callers can
            // iterate the result directly.
            if (list == null || !list.IsArray)
                return ret;
            for (int i = 0; i < list.Count; i++)
            {
                JsonData cell = list[i];
                FriendVO vo = new FriendVO();
                vo.id = cmd.ReadInt(cell.Opt("id"));
                vo.player_id = cmd.ReadInt(cell.Opt("player_id"));
                vo.nickname = cmd.ReadString(cell.Opt("nickname"));
                vo.level = cmd.ReadInt(cell.Opt("level"));
                vo.career = cmd.ReadInt(cell.Opt("career"));
                vo.arena_score = cmd.ReadInt(cell.Opt("arena_score"));
                // The JSON key is vip, while the field it fills is vipLevel.
                vo.vipLevel = cmd.ReadInt(cell.Opt("vip"));
                vo.state = cmd.ReadInt(cell.Opt("state"));
                vo.win = cmd.ReadInt(cell.Opt("win"));
                ret.Add(vo);
            }
            return ret;
        }
    }
}
