/*
 * String keys naming weapon parts, from buttstock and gun body to clip, guard timber and a
 * catch-all other.
 */
namespace BralaVio.FightCorpse.Type.Weapon
{
    public class WeaponItemType
    {
        public const string STR_BUTTSTOCK = "buttstock";
        public const string STR_GUN_BODY = "gunBody";
        public const string STR_FINDER_ADAPTER = "finderAdapter";
        public const string STR_CLIP = "clip";
        public const string STR_MUFFLER = "muffier";
        public const string STR_GUARD_TIMBER = "guardTimber";
        public const string STR_SAGGING = "sagging";
        public const string STR_OTHER = "other";
    }
}
