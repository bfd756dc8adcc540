/*
 * Fires pooled JTLzd bullets every time / number seconds and repeatedly asks the weapon delegate
 * to find a target. It destroys itself once the running total of intervals reaches time.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene.Skill;
using BralaVio.FightCorpse.HUD.DelegateClass;

namespace BralaVio.FightCorpse.Scene.Action
{
    /// <summary>
    /// 集体炸弹类
    /// </summary>
    public class JTL : BaseActItem
    {
        private GameObject callObj;

        private BaseActItem actItem;

        private float total = 0;

        private float findTime;

		private float repeat = 0.1f;

        protected override void OnStart()
        {
			

            // Example: time 2 and number 10 give a shot every 0.2 seconds starting at once, and a
            // findTime of 0.2 runs FindTarget every 0.2 seconds from 0.2 seconds on.
            repeat = time / number;
			findTime = time * 0.1f;
            base.OnStart();
      
            
            InvokeRepeating("Shut", 0, repeat);

			InvokeRepeating("FindTarget", findTime, findTime);

        }



        protected override void Dispose()
        {


            // Stops both repeating invokes before the object is destroyed.
            CancelInvoke("Shut");

			CancelInvoke("FindTarget");

			base.Dispose();
        }

        void Shut()
        {
            // The call whose running total reaches time starts the destroy but still spawns its
            // bullet below.
            total+= repeat;
            if(total >= time )
            {
                Dispose();
            }

            
            callObj = ItemPool.Instance.Search("JTLzd");
            
            callObj.transform.position = this.transform.position;
            // The bullet faces the same way as the spawner and receives its attacker, skill and
            // range; assigning skillVO also sets the bullet's speed and count.
            callObj.transform.LookAt(this.transform.forward + this.transform.position);
            actItem = callObj.GetComponent<BaseActItem>();
            
            actItem.attacker = attacker;
            
            actItem.skillVO = _skillVO;
            
            actItem.range = range;
        

        }

		void FindTarget(){


			DelegateWeapon.Instance.RunFindTarget ();
		}

    }

}
