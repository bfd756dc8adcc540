/*
 * Joins monsterList only when in neither list, so a character already on the player side stays
 * there.
 */
namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 怪物 AI：把怪物登记为玩家一方的攻击对象
    /// </summary>
    public class MonsterAIController : BaseAIController
    {
        private void Start()
        {
            if (!playerList.Contains(owner) && !monsterList.Contains(owner))
            {
                monsterList.Add(owner);
            }
        }

        private void OnDestroy()
        {
            monsterList.Remove(owner);
        }
    }
}
