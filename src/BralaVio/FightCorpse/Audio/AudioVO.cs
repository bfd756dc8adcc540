namespace BralaVio.FightCorpse.Audio
{
    /// <summary>
    /// 音效配置
    /// </summary>
    public class AudioVO
    {
        public int id;
        /// <summary>Resources/Sounds 下的声音资源名</summary>
        public string name;
        public bool loop;
    }
}
