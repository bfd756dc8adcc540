using UnityEngine;

namespace BralaVio.FightCorpse.HUD.DelegateClass
{
	/// <summary>
	/// Singleton hub for skill-change events. A handler added twice runs twice.
	/// </summary>
	public class DelegateSkill
	{
		/// <summary>
		/// The change skill.
		/// </summary>
		private DelegateChangeSkill changeSkill;

		/// <summary>
		/// Initializes a new instance of the <see cref="BralaVio.FightCorpse.HUD.DelegateClass.DelegateSkill"/> class.
		/// </summary>
		public DelegateSkill ()
		{
		}

		private static readonly DelegateSkill _instance = new DelegateSkill();
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static DelegateSkill Instance {
			get {
				return _instance;
			}
		}
		/// <summary>
		/// Adds the change skill fun.
		/// </summary>
		public void AddChangeSkillFun(DelegateChangeSkill fun){
			changeSkill += fun;
		}
		/// <summary>
		/// Removes the change fun.
		/// </summary>
		public void RemoveChangeFun(DelegateChangeSkill fun){
			changeSkill -= fun;
		}
		/// <summary>
		/// Runs the change skill.
		/// </summary>
		public void RunChangeSkill(int skillid, Vector3 vec3){
			// Subscribers get the skill id and the world position where the change was triggered.
			if (changeSkill != null) {
				changeSkill (skillid, vec3);
			}
		}
		public delegate void DelegateChangeSkill(int skillid, Vector3 vec3);
	}
}
