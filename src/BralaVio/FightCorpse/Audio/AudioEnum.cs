/*
 * Gives names to three sound ids from the sound table sound.txt.
 */
namespace BralaVio.FightCorpse.Audio
{
    /// <summary>
    /// 音效 id（sound.txt）
    /// </summary>
    public enum AudioEnum
    {
        SOUND_VICTORY = 1116,
        SOUND_SCORE_ROLLING = 1118,
        SOUND_STAR_LIGHT = 1119
    }
}
