/*
 * Turns the object into a trigger gate. Awake makes sure a BoxCollider exists and is a trigger,
 * and any collider tagged Player that enters raises OnHitExitGateDelegateEvent if a handler is
 * set.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene.Effect
{
    public delegate void OnHitExitGateDelegateEvent();

    public class ExitGateEffect : MonoBehaviour
    {
        public OnHitExitGateDelegateEvent OnHitExitGateDelegateEvent;
        public ExitGateEffect() : base()
        {
        }
        void Awake()
        {
            BoxCollider box = GetComponent<BoxCollider>();
            if (box == null)
            {
               box = gameObject.AddComponent<BoxCollider>();
            }
            box.isTrigger = true;
        }
        public void OnTriggerEnter(Collider other)
        {
            // Without a handler, entries are ignored, so the gate does nothing until something
            // assigns the delegate.
            if (other.tag == "Player" && OnHitExitGateDelegateEvent != null)
            {
                OnHitExitGateDelegateEvent();
            }
        }
    }
}
