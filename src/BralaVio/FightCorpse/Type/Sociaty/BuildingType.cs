/*
 * Integer codes 1 to 6 for building kinds, each labelled by the comment beside it.
 */
namespace BralaVio.FightCorpse.Type.Sociaty
{
    public class BuildingType
    {
        public const int TYPE_1 = 1;//大本营
        public const int TYPE_2 = 2;//木材加工厂
        public const int TYPE_3 = 3;//石材加工厂
        public const int TYPE_4 = 4;//金属加工厂
        public const int TYPE_5 = 5;//军械部队
        public const int TYPE_6 = 6;//精英军械部队
    }
}
