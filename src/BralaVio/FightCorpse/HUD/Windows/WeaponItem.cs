/*
 * Shows one equipment item in a slot: its icon, count, an "E" mark when equipped, and its
 * enhancement level. It turns NGUI press events into click, long-press and release callbacks.
 * SetData resets every part of the slot and fills it only for a non-null item, and only then
 * registers OnPressItem. A press records Time.time. FixedUpdate fires a long press once the press
 * has been held over 0.3 seconds. On release, a press shorter than that is a click, and a longer
 * one is a release event. A click toggles the selection and, when showChecked is set, the check
 * mark.
 */
using BralaVio.FightCorpse.Scene;
using UnityEngine;
using BralaVio.FightCorpse.Models;
using BralaVio.FightCorpse.VO.BackPack;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO.EnhancerLevelUp;
using BralaVio.FightCorpse.Utils;
using BrateLix.Scene;
using BrateLix.Scene.Components;
using BrateLix.Scene.Characters;
using BrateLix.Audio;
using BralaVio.FightCorpse.Audio;
using BrateLix.Resources;


namespace BralaVio.FightCorpse.HUD.Windows
{
	public class WeaponItem : MonoBehaviour
	{	
		public UITexture icon;
		public UILabel labCount;
		public UILabel labEquip;
		public UIButton btn;
		public GameObject check;
		public GameObject spDonate;
		public UISprite bg;//背景方框
		public UILabel labStrenNum;//强化级别
		
		[HideInInspector]
		public bool showNum;
		[HideInInspector]
		public bool showChecked;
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

		/// <summary>
		/// Flipped on each click and pushed to the check object by SetSelect.
		/// </summary>
		[HideInInspector]
		private bool selected;
		
		private bool isPress = false;
		/// <summary>
		/// Time.time when the press began, measured against the 0.3 second threshold.
		/// </summary>
		private float pressTime = 0f;
		private GameObject pressItem;
		/// <summary>
		/// These size the background, the collider and the icon, which is 10 smaller in each
		/// dimension.
		/// </summary>
		public int width=88;
		public int height=88;

		private void Awake()
		{
			labCount.text = string.Empty;
			labEquip.text = string.Empty;
			if(labStrenNum!=null){
				labStrenNum.text=string.Empty;
			}
			if(check != null){
				check.SetActive(false);
			}
		}
		
		public void SetData(EquipVO item)
		{
			if(item != null)
			{
				SetData(item,item.num);
			}
			else
			{
				SetData(null,0);
			}
		}

		public void ReFresh(){
			if(equipVO!=null){
				equipVO.initProperties();
				SetData(equipVO,equipVO.num);
			}
		}
		public void SetData(EquipVO item, int num)
		{
			if(bg!=null){
				bg.width=width;
				bg.height=height;
			}
			// The collider follows the slot size, so the hit area matches what is drawn.
			GetComponent<BoxCollider>().size=new Vector2(width,height);
			equipVO = item;
			EquipUtils.ShowStar(this.transform,item);
			labCount.text = string.Empty;
			labEquip.text = string.Empty;
			if(labStrenNum!=null){
				labStrenNum.text = string.Empty;
			}
			icon.mainTexture = null;
			if(gameObject.GetComponent<UIEventListener>() == null)
			{
				gameObject.AddComponent<UIEventListener>();
			}
			// An empty slot ends up with no press handler and a disabled button. Only a non-null
			// item turns them back on.
			gameObject.GetComponent<UIEventListener>().onPress = null;
			btn.enabled = false;
			
			icon.width = width-10;
			icon.height = height-10;
			
			if(item != null)
			{
				if(showNum) //是否组装个数SetText
				{
 					labCount.text = num.ToString();
				}
				icon.mainTexture = item.basic.goodsIcon();
				//是否已经装备

				if(item.location == 1)
				{
					labEquip.text = "E";
				}
				
				//是否已经强化
				if(labStrenNum!=null){
					// The level is shown only for items that can be enhanced and have a level
					// above 0.
					if(item.CanStren() && item.stren_num>0){
						labStrenNum.text = item.stren_num.ToString();
					}else{
						labStrenNum.text=string.Empty;
					}
				}
				
				

				btn.enabled = true;
				btn.tweenTarget = icon.gameObject;
				btn.defaultColor = Color.white;
					gameObject.GetComponent<UIEventListener>().onPress = OnPressItem;
				}
			}

			void FixedUpdate() {
				// OnLongPressItem clears isPress, so a long press fires only once per hold.
				if(isPress) {
					if(Time.time - pressTime > 0.3f) {
						OnLongPressItem(pressItem);
					}
				}
			}
			
			void OnDrag(Vector2 delta) {
				// A drag cancels a pending long press and is reported as a release, type 2.
				isPress = false;
				pressTime = 0f;
				OnItemEvent(gameObject,2);
			}

			public  void OnPressItem(GameObject go, bool state) {
				isPress = state;
				pressItem = go;
				if(state) {
					pressTime = Time.time;
				}else{
					// Released at 10.2 after pressing at 10.0 counts as a click. Released at 10.5
					// sends type 2, even when a long press has already fired.
					if(Time.time - pressTime < 0.3f) {
						OnItemEvent(go,0);
					} else {
						isPress = false;
						OnItemEvent(go,2);
					}
				}
			}
			
			public  void OnLongPressItem(GameObject go){
				isPress = false;
				OnItemEvent(go,1);
			}

			/// <summary>
			/// Type 0 is a click, 1 a long press and 2 a release or cancel. Each type calls only
			/// its own delegate, and only when one is set.
			/// </summary>
			public void OnItemEvent(GameObject go,int type) {
				if(type == 0) {
				// The flag is toggled before the delegates run, so ItemSelectDelegateEvent gets
				// the new state.
				selected = !selected;
				if(showChecked)
					SetSelect(selected);

				if(ItemSelectDelegateEvent != null) {
					ItemSelectDelegateEvent(equipVO, selected);
				}

				if(this.ClickItemDelegateEvent != null) {
					ClickItemDelegateEvent(equipVO);
				}
			} else if(type == 1) {
				if(LongPressItemDelegateEvent != null) {
					LongPressItemDelegateEvent(equipVO);
				}
			} else if(type == 2) {
				if(UnLongPressItemDelegateEvent != null) {
					UnLongPressItemDelegateEvent(equipVO);
				}
			}
		}
		
		public void SetSelect(bool flag)
		{
			// Sets the state directly without calling any delegate.
			selected = flag;
			if(check != null)
				check.SetActive(selected);
		}

	}

}
