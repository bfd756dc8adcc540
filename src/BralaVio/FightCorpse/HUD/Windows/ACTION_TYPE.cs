namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 技能按钮上放的是什么
    /// </summary>
    public enum ACTION_TYPE
    {
        /// <summary>主动技能</summary>
        SKILL,
        /// <summary>道具技能</summary>
        DAOJU
    }
}
