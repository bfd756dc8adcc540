/*
 * Turns an equipment icon's press, hold and drag input into callbacks. A short press toggles
 * selection and fires the selection and click handlers, and a hold past 0.3 s fires the long-press
 * handler. A drag or a late release fires the release handler. OnPressItem records the press,
 * FixedUpdate watches for the hold, and OnItemEvent dispatches on type 0, 1 or 2.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
	using UnityEngine;
	using BralaVio.FightCorpse.Utils;
	using BralaVio.FightCorpse.VO.Equip;
	using BrateLix.Resources;

	public class IconItem : MonoBehaviour {

		public UITexture icon;

		[HideInInspector]
		public EquipVO equipVO;

		[HideInInspector]
		public ItemDelegateEvent ClickItemDelegateEvent;

        [HideInInspector]
        public ItemDelegateEvent LongPressItemDelegateEvent;

        [HideInInspector]
        public ItemDelegateEvent UnLongPressItemDelegateEvent;

		[HideInInspector]
		public ItemSelectDelegateEvent ItemSelectDelegateEvent;

		[HideInInspector]
		private bool selected;

        //长按操作
        private bool isPress;
        private float pressTime;
        private GameObject pressItem;

		void Awake()
		{
			// SetData relies on this listener existing when it attaches the press handler.
			if (GetComponent<UIEventListener>() == null)
			{ 
				gameObject.AddComponent<UIEventListener>();
			}
		}

		public void SetData(EquipVO item)
		{
			EquipUtils.ShowStar(this.transform,item);
			// The press handler is attached only for a non-null item, so an empty icon ignores
			// presses.
			if (item != null)
			{
                icon.mainTexture = item.basic.goodsIcon();
                GetComponent<UIEventListener>().onPress = OnPressItem;
			}
		}

        private void FixedUpdate()
        {
            // Fires once per hold, because OnLongPressItem clears isPress. For example, a press at
            // 5.0 s fires on the first fixed step after 5.3 s.
            if (isPress && Time.time - pressTime > 0.3f)
            {
                OnLongPressItem(pressItem);
            }
        }

        void OnDrag(Vector2 delta)
        {
            isPress = false;
            pressTime = 0;
            OnItemEvent(this.gameObject, 2);
        }

        public void OnPressItem(GameObject go, bool state)
        {
            isPress = state;
            pressItem = go;
            if (state)
            {
                pressTime = Time.time;
            }
            else
            {
                // A release after 0.2 s counts as a click; a release at 0.3 s or later ends a hold
                // and sends type 2.
                if (Time.time - pressTime < 0.3f)
                {
                    OnItemEvent(go, 0);
                }
                else
                {
                    isPress = false;
                    OnItemEvent(go, 2);
                }
            }
        }

        public void OnLongPressItem(GameObject go)
        {
            isPress = false;
            OnItemEvent(go ,1);
        }

		public void OnItemEvent(GameObject go, int type)
		{
            EquipVO data = go.GetComponent<IconItem>().equipVO;
			if (type == 0)
			{
				selected = !selected;
				if (ItemSelectDelegateEvent != null)
				{
                    ItemSelectDelegateEvent(data, selected);
				}

				if (ClickItemDelegateEvent != null)
				{
                    ClickItemDelegateEvent(data);
				}
			}
			else if (type == 1)
			{
				if (LongPressItemDelegateEvent != null)
				{
                    LongPressItemDelegateEvent(data);
				}
			}
            else if (type == 2)
            {
                if (UnLongPressItemDelegateEvent != null)
                {
                    UnLongPressItemDelegateEvent(data);
                }
            }
		}

	}

}
