/*
 * Two plain records: a queued command that pairs a command number with its payload and a local
 * flag, and an HTTP result made of an error flag and the response body.
 */
using BrateLix.Net.Command;

namespace BrateLix.Net
{
    /// <summary>
    /// 队列中的一条网络指令
    /// </summary>
    public class NetCMDData
    {
        public int cmd;
        public BaseCommand data;
        public bool isLocal;
    }

    /// <summary>
    /// HTTP 请求返回的数据
    /// </summary>
    public class NetWorkData
    {
        public bool isError;
        public string content;
    }
}
