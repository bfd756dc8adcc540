/*
 * Names the integers 0 to 9 as monster type codes; the class holds only these constants and an
 * empty public constructor.
 */
namespace BralaVio.FightCorpse.Type
{
    public class MonsterType
    {
        public const int TYPE0 = 0;
        public const int TYPE1 = 1;
        public const int TYPE2 = 2;
        public const int TYPE3 = 3;
        public const int TYPE4 = 4;
        public const int TYPE5 = 5;
        public const int TYPE6 = 6;
        public const int TYPE7 = 7;
        public const int TYPE8 = 8;
        public const int TYPE9 = 9;

        public MonsterType()
        {
        }
    }
}
