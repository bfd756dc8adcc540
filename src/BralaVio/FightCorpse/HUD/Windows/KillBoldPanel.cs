/*
 * Tints the screen with a blood overlay that is stronger the lower health is, then fades it out
 * over half a second.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 主角受伤时的屏幕血色，血量越低越红，随后淡出
    /// </summary>
    public class KillBoldPanel : GameBehaviour
    {
        public UISprite spBold;

        public void ShowBlod(float hp, float maxHp)
        {
            // Example: 30 of 100 HP gives alpha 0.7; a max of zero or less gives full alpha 1.
            spBold.alpha = maxHp > 0 ? 1f - hp / maxHp : 1f;
            TweenAlpha.Begin(spBold.gameObject, 0.5f, 0f);
        }
    }
}
