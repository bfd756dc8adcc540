namespace BralaVio.FightCorpse.Scene.Action
{
    /// <summary>
    /// 散弹枪的弹丸：一次射出一排，每颗按普通子弹飞行命中
    /// </summary>
    public class SDQBullet : SimpleBullet
    {
    }
}
