/*
 * Supplies weapon data for the scene layer: a weapon is built from its id alone, and weapon types
 * map to animation controller paths.
 */
using BrateLix.Scene.Weapon;
using BralaVio.FightCorpse.Type;
using BrateLix.Resources;
using UnityEngine;

using BrateLix.Scene;

namespace BralaVio.FightCorpse.Scene.Weapon
{
    public class NWeaponManager : WeaponManager
    {
        public override BaseWeapon GetWeaponById(int id)
        {
            BaseWeapon item = new BaseWeapon();
            item.Id = id;
            return item;
        }

        public override string GetAnimationControll(int type, int sex)
        {
            string name = string.Empty;
            // Types 100 to 105, the same values as GoodsType.SUB_TYPE_100 to SUB_TYPE_105, each
            // pick a path under Role/; any other type returns an empty string, and sex is not
            // used.
            switch (type)
            {
                case 100:
                    name = "Role/man_m4";
                    break;
                case 101:
                    name = "Role/man_sdq";
                    break;
                case 102:
                    name = "Role/man_cfq";
                    break;
                case 103:
                    name = "Role/man_qjq";
                    break;
                case 104:
                    name = "Role/man_tscfq";
                    break;
                case 105:
                    name = "Role/man_jjq";
                    break;
            }
            return name;
        }
    }
}
