/*
 * On drag release, parses the skill id from the object's name before its first '(' and passes it,
 * with its position, to DelegateSkill subscribers.
 */
using System;
using UnityEngine;
using BralaVio.FightCorpse.HUD.DelegateClass;

namespace BralaVio.FightCorpse.HUD.ExtendNGUI
{
	public class SkillDragDropItem: UIDragDropItem
	{
		protected override void OnDragDropRelease (GameObject surface)
		{
			DelegateSkill.Instance.RunChangeSkill(int.Parse(this.transform.name.Split ('(')[0]), this.transform.position);
			base.OnDragDropRelease (surface);
		}
	}
}
