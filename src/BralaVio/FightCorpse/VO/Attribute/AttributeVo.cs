namespace BralaVio.FightCorpse.VO.Attribute {

    /// <summary>
    /// 进入战斗时附加给玩家的 BUFF
    /// </summary>
    public class AttributeVo {
        public int Type;//技能类型 id
    }
}
