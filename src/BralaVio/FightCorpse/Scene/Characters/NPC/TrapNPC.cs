/*
 * Makes the NPCCharacter on the same GameObject try to attack on every physics step, leaving the
 * choice of skill to that character's DoAttack.
 */
using UnityEngine;
//激光陷阱
namespace BralaVio.FightCorpse.Scene.Characters.NPC
{
	public class TrapNPC : MonoBehaviour {
		
		//攻击频率s
		public float attSpeed;
		//激光开启持续时间
		public float keepTime;
		
		private NPCCharacter nPCCharacter;
		
		// Use this for initialization
		private void Awake () {
		}
		
		// Use this for initialization
		private void Start () {
			// Requires an NPCCharacter on the same GameObject, otherwise DoAttack throws.
			nPCCharacter = GetComponent<NPCCharacter>();
		}
		
		private void FixedUpdate () {
			DoAttack();
		}
		
		private void DoAttack(){
			nPCCharacter.DoAttack();
		}
		
		private void StopAttack(){
		}
		
		//触发碰撞事件
		void OnTriggerEnter(Collider collider) {
			Debug.Log("OnTriggerEnter");
		}
		
		
	}
}
