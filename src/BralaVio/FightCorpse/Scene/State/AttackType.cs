namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 手动开火的瞄准方式
    /// </summary>
    public enum AttackType
    {
        /// <summary>按攻击摇杆的方向开火</summary>
        Manual,
        /// <summary>自动对准最近的怪物开火</summary>
        HalfAuto
    }
}
