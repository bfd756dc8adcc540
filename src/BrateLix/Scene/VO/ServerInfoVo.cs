/*
 * Describes one game server entry: address, port, load state, count, zone number, new-zone flag
 * and name.
 */
namespace BrateLix.Scene.VO {

    public class ServerInfoVo {

        public int id;
        public string ip;
        public int port;
        public byte state;//	1为满状态
        public ushort count;
        public int sn;//区服
        public int isnew;//是否新区
        public string name;
    }
}
