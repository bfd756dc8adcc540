/*
 * Request for fitting or removing a part on a weapon. paramData sends all four ints as text
 * through CommandJson.Param, with no check on type or hole_num.
 */
using System.Collections.Generic;

namespace BrateLix.Net.Command.ClientCMD
{
    /// <summary>
    /// 武器镶嵌 / 卸下配件 (15301)：type 1 镶嵌，gid 武器，pid 配件，hole_num 孔位
    /// </summary>
    public class CCMD15301 : BaseCommand
    {
        public int type;
        public int gid;
        public int pid;
        public int hole_num;
        public override Dictionary<string, string> paramData()
        {
            return CommandJson.Param("type", type, "gid", gid, "pid", pid, "hole_num", hole_num);
        }
    }
}
