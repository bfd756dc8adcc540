/*
 * Names the integers 1 to 12 as drop type codes; nothing in the class gives any single code a
 * meaning.
 */
using System;

namespace BralaVio.FightCorpse.Type
{
    public class DropType
    {
        public const int DROP_TYPE1 = 1;
        public const int DROP_TYPE2 = 2;
        public const int DROP_TYPE3 = 3;
        public const int DROP_TYPE4 = 4;
        public const int DROP_TYPE5 = 5;
        public const int DROP_TYPE6 = 6;
        public const int DROP_TYPE7 = 7;
        public const int DROP_TYPE8 = 8;
        public const int DROP_TYPE9 = 9;
        public const int DROP_TYPE10 = 10;
        public const int DROP_TYPE11 = 11;
        public const int DROP_TYPE12 = 12;

    }
}
