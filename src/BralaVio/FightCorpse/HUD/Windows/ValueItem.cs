/*
 * Animates a stat label when its value changes. ValueChangeEffct enlarges the value label and
 * fades the pop label in while sliding it from the value's height to y = -22. The pop label shows
 * green "+n" for gains and yellow otherwise. ValueChangeEffectEnd runs 0.3 s later to shrink the
 * value and fade the pop out. A new call cancels a pending end so the effect restarts cleanly.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ValueItem : MonoBehaviour
    {
        public UISprite icon;
        public UILabel labValue;
        public UILabel labPop;
        public UIButton btnAdd;

        void Awake()
        {
            this.labValue.text = "0";
            this.labPop.text = "0";
        }


        public void ValueChangeEffct(int value)
        {
            this.CancelInvoke("ValueChangeEffectEnd");
            Vector3 pos = labPop.transform.localPosition;
            pos.y = labValue.transform.localPosition.y;
            labPop.transform.localPosition = pos;
            TweenScale.Begin(labValue.gameObject, 0.2F, Vector3.one * 1.8F);
            TweenAlpha.Begin(labPop.gameObject, 0.2F, 1F);


            // pos is a copied struct already applied to the label, so changing y here only sets
            // the slide's target.
            pos.y = -22;

            if (value > 0)
            {
                labPop.text = "+" + value;
                labPop.color = Color.green;
            }
            else
            {
                labPop.text = value + "";
                labPop.color = Color.yellow;
            }

            TweenPosition.Begin(labPop.gameObject, 0.2F, pos);
            // Invoke is looked up by name, so this string must match the method's name exactly.
            this.Invoke("ValueChangeEffectEnd", 0.3F);
             

        }

        void ValueChangeEffectEnd()
        {
            TweenScale.Begin(labValue.gameObject, 0.2F, Vector3.one * 1F);
            TweenAlpha.Begin(labPop.gameObject, 1F, 0F);

        }
    }
}
