/*
 * A floating goods icon that flies from its parent's origin to a target position in a straight
 * line over movetime seconds. SetData must run before Start, because Start reads the target and
 * the ValueItem. On arrival the ValueItem is told about the change, and the object destroys itself
 * half a second later.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class PopGoodsItem : MonoBehaviour
    {
        public UISprite icon;
        private Vector3 targetPos;
        private ValueItem valueItem;
        public int curValue;
        private int changeValue;
        private float movetime = 0.5f;

        public void SetData(Vector3 pos, int type, ValueItem item, int value)
        {
            valueItem = item;
            changeValue = value;
            // curValue adds up every change passed in, not just the latest.
            curValue += changeValue;
            targetPos = pos;
            // Type 1 and type 6 each set a sprite and size; any other type keeps the sprite
            // already on the icon.
            if (type == 1)
            {
                icon.spriteName = "xiaocoin";
                icon.width = 34;
                icon.height = 34;
            }
            else if (type == 6)
            {
                icon.spriteName = "lbox01";
                icon.width = 49;
                icon.height = 37;
            }
        }

        void Start()
        {
            this.transform.localPosition = Vector3.zero;
            MoveToTargetPos();
            // Destruction is scheduled for 0.5 s after the move ends, so with movetime 0.5 the
            // object lives 1 s.
            Invoke("DoDestory", movetime + 0.5f);
            if (valueItem != null)
            {
                Invoke("ValueItemEffect", movetime);
            }
        }
		
		void ValueItemEffect () {
		     if (valueItem != null)
		     {
		     	valueItem.ValueChangeEffct(changeValue);
		     }
		} 

        void MoveToTargetPos()
        {
            //渐渐的移动到目标地点
            iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", movetime, "easetype", iTween.EaseType.linear));
        }

        void DoDestory()
        {
        	// Cancels pending invokes so none can fire on the object being destroyed.
        	CancelInvoke("DoDestory");
        	CancelInvoke("ValueItemEffect");
            Destroy(transform.gameObject);
        }
    }
}
