// Stand-in for the payment SDK (namespace SDK.Pay): PayManager, the singleton the game hands its
// main object to and asks for "more games" and for the exit dialog. It never takes money: every
// payment request is answered unpaid, unless a test's own code has set PayManager.AnswerPaid.
// MoreGame and OnExit only count their calls.
using System;
using UnityEngine;

namespace SDK.Pay
{
    public class PayManager
    {
        private static readonly PayManager _instance = new PayManager();

        public static PayManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// FOR TESTS ONLY. When a test's own code sets this to true, Pay answers paid; otherwise
        /// every payment answers unpaid. Nothing in the game, the player or the other stand-ins may
        /// set it.
        /// </summary>
        public static bool AnswerPaid;

        private PayManager()
        {
        }

        /// <summary>The object the game handed over with Add (the SDK's message receiver).</summary>
        public GameObject Host { get; private set; }

        /// <summary>How many times MoreGame was called.</summary>
        public int MoreGameCalls { get; private set; }

        /// <summary>How many times OnExit was called.</summary>
        public int ExitCalls { get; private set; }

        /// <summary>How many payments were asked for, and the last one's id.</summary>
        public int PayCalls { get; private set; }
        public string LastPayId { get; private set; }

        /// <summary>Hands the SDK the game object that receives its messages.</summary>
        public void Add(GameObject obj)
        {
            Host = obj;
        }

        /// <summary>The SDK's "more games" page: only recorded.</summary>
        public void MoreGame()
        {
            MoreGameCalls++;
        }

        /// <summary>The SDK's exit dialog: only recorded (the game does not quit).</summary>
        public void OnExit()
        {
            ExitCalls++;
        }

        /// <summary>
        /// Asks to pay for the item payId. onResult is called at once with false (not paid,
        /// cancelled) unless a test has set AnswerPaid, in which case it is called with true.
        /// </summary>
        public void Pay(string payId, Action<bool> onResult)
        {
            PayCalls++;
            LastPayId = payId;
            bool paid = AnswerPaid;
            if (onResult != null)
            {
                onResult(paid);
            }
        }
    }
}
