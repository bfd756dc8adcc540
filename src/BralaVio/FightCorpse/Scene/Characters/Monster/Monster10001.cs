/*
 * On birth, shows a "Monster_Birth1" effect at the monster's position and hands it back to
 * EffectManager three seconds later.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.State;
using JT.FWW.Tools;

namespace BralaVio.FightCorpse.Scene.Characters.Monster
{
	public class Monster10001 : MonsterCharacter
	{
		private GameObject effect;
		
		public Monster10001()
		{
			
		}
		
		public override void DoBirth()
		{
			base.DoBirth();
			//冲锋出场
			effect=EffectManager.Instance.ShowEffect(this.transform.position,"Monster_Birth1",Vector3.zero,false);
			// Invoke looks up pushBack by name, so renaming that method would silently stop the
			// effect's release.
			Invoke("pushBack",3f);
		}
		
		private void pushBack()
		{
			EffectManager.Instance.PushEffect(effect);
		}
		
	}
}
