/*
 * Shows one equipment entry: its icon, name, id and a color marker sprite. Clicks go on to
 * DelegateBagWindow.RunClickItem with the entry. OnAwake finds the named child widgets, so reFlush
 * must run after it. reFlush stores the entry and the click flag and then redraws.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene;
using BrateLix.Resources;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class WeaponItemUI : GameBehaviour {
		private Transform trans;
		
		private UITexture icon;
		
		private UILabel txtName;
		private UILabel txtId;
		
		private UISprite sprColor;
		
		private EquipVO _equip;
		private bool _isclick;
			
		private Color _color;

		private GoodsBasic basic;
	
		public WeaponItemUI():base(){}
		
		public override void OnAwake()
		{
			base.OnAwake();
			trans = transform;
			icon = trans.FindChild("icon").GetComponent<UITexture>();
				
			txtName = trans.FindChild("LabName").GetComponent<UILabel>();
			txtId = trans.FindChild("labID").GetComponent<UILabel>();
					
			sprColor = trans.FindChild("color").GetComponent<UISprite>();
				
			_color = new Color();
		}
		
		public EquipVO equip{
			get{ return _equip; }
		}
		
		public void reFlush(EquipVO vo){
			
			reFlush(vo,true);
		}
		
		/// <summary>
		/// When isClick is false, the redraw does not attach the click handler.
		/// </summary>
		public void reFlush(EquipVO vo,bool isClick){
			
			_equip = vo;
			_isclick = isClick;
			
			update();
		}
		
		
		private void update(){
			
			// With no entry or no basic data, the widgets keep whatever they showed before.
			if(_equip == null || _equip.basic == null){
				return;
			}
			
			if(_isclick){
				UIEventListener.Get(trans.gameObject).onClick = OnClickHandler;
			}
			basic = _equip.basic;
			if(basic.color != 0){
				sprColor.color  = color;
			}
			// The color marker is hidden when basic.color is 0.
			sprColor.enabled = !(basic.color==0);
			
			txtId.text = _equip.id.ToString();
			txtName.text = basic.goods_name;
			icon.mainTexture = basic.goodsIcon();
		}

		private void OnClickHandler(GameObject go){
			DelegateBagWindow.Instance.RunClickItem(_equip);
		}
		private Color color{
			
			get{
				
				switch(basic.color){
						
					case 1: return _color;
						
					case 2: return _color;
					
					case 3: return _color;
		
					case 4: return _color;
					
					case 5: return _color;
				
					default: return _color;
				}
			}
		}
		
	}
}
