/*
 * Integer job codes 1 to 4, with sociatJob turning a code into its Chinese title and returning an
 * empty string for any other code.
 */
namespace BralaVio.FightCorpse.Type.Sociaty
{
    public class SociatyJobType
    {
        public const int JOB_1 = 1; // 会长
        public const int JOB_2 = 2; // 副会长
        public const int JOB_3 = 3; // 人事总管
        public const int JOB_4 = 4; // 建筑总管

        public SociatyJobType()
        {
        }

		public static string sociatJob(int job) {
			switch(job) {
			case JOB_1:
				return "会长";
			case JOB_2:
				return "副会长";
			case JOB_3:
				return "人事总管";
			case JOB_4:
				return "建筑总管";
			}
			return string.Empty;
		}
    }
}
