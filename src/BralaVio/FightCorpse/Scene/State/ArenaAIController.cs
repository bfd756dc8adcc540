/*
 * Puts its owner on the monster side, so player-side AI targets it. It always chooses its own
 * target from playerList.
 */
namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 竞技场对手的 AI：攻击玩家一方，并作为主角的攻击对象
    /// </summary>
    public class ArenaAIController : BaseAIController
    {
        private void Start()
        {
            if (!monsterList.Contains(owner))
            {
                monsterList.Add(owner);
            }
        }

        private void OnDestroy()
        {
            monsterList.Remove(owner);
        }

        public override void FindTarget()
        {
            curTarget = FindNearest(playerList);
        }
    }
}
