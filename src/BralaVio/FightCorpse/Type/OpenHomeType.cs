/*
 * Names the integers 1 to 3 as open-home type codes.
 */
namespace BralaVio.FightCorpse.Type
{
    public class OpenHomeType
    {
        public const int TYPE_1 = 1;
        public const int TYPE_2 = 2;
        public const int TYPE_3 = 3;

        public OpenHomeType()
        {
        }
    }
}
