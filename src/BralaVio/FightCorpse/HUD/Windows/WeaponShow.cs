/*
 * Builds a 3D weapon preview under this UI object, swaps its parts and rotates it. ShowWeapon
 * destroys the previous container and creates a new one. It has WeaponUtils build the weapon
 * inside, moves it to the GUI layer and turns it 180 degrees. Change, OnDrag and RotateWeapon all
 * act on boxTrans, so ShowWeapon must run before any of them.
 */
using UnityEngine;
using BrateLix.Scene;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Models;
using BralaVio.FightCorpse.Utils;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class WeaponShow:GameBehaviour
	{
		private GameObject weapon;
		private Transform item;
		private Transform boxTrans;
		private GameObject box;
	
		public override void OnAwake()
		{
			base.OnAwake();
		}
		public void ShowWeapon(EquipVO vo){
			if(weapon!=null){
				Destroy(weapon);
			}
			if(box!=null){
				Destroy(box);
			}
			box=new GameObject();
			boxTrans=box.transform;
			WeaponUtils.GetWeaponByVO(vo,boxTrans);
			boxTrans.parent=transform;
			NGUITools.SetChildLayer(boxTrans.transform,LayerType.LayerGUI);
			boxTrans.Rotate(0,180,0);
			boxTrans.localPosition=new Vector3(270,42,-250);
			boxTrans.localScale=new Vector3(450,450,450);
		}

		/// <summary>
		/// Works like the overload above, but the caller chooses the position and scale and gets
		/// the container back.
		/// </summary>
		public GameObject ShowWeapon(EquipVO vo,Vector3 pos,Vector3 scale){
			if(weapon!=null){
				Destroy(weapon);
			}
			if(box!=null){
				Destroy(box);
			}
			box=new GameObject();
			boxTrans=box.transform;
			WeaponUtils.GetWeaponByVO(vo,boxTrans);
			boxTrans.parent=transform;
			NGUITools.SetChildLayer(boxTrans.transform,LayerType.LayerGUI);
			boxTrans.Rotate(0,180,0);
			boxTrans.localPosition=pos;
			boxTrans.localScale=scale;
			return box;
		}

		/// <summary>
		/// Each type code maps to one named child slot, for example 4 to "muffier" and 0 to
		/// "buttstock". Any other code finds nothing, and nothing changes.
		/// </summary>
		public void Change(int type, string modelId, string texture){
			 item=null;
			switch(type){
			case 4:
				item=boxTrans.FindChild("muffier");
				break;
			case 1:
				item=boxTrans.FindChild("finderAdapter");
				break;
			case 3:
				item=boxTrans.FindChild("clip");
				break;
			case 0:
				item=boxTrans.FindChild("buttstock");
				break;
			case 5:
				item=boxTrans.FindChild("guardTimber");
				break;
			case 2:
				item=boxTrans.FindChild("sagging");
				break;
			}
			if(item){
				// The new part takes the slot's name, world position and rotation, and local
				// scale. That lets a later Change with the same type find it again.
				GameObject go=ResourcesManager.Instance.InstantiateWeapon(modelId, Vector3.zero);
				if(go){
					Transform subTransform=go.transform;
					subTransform.name=item.name;
					NGUITools.SetLayer(go,LayerType.LayerGUI);
					subTransform.parent=boxTrans;
					subTransform.position=item.position;
					subTransform.rotation=item.rotation;
					subTransform.localScale=item.localScale;
					UnityEngine.MeshRenderer r=go.GetComponent<UnityEngine.MeshRenderer>();
					if(r==null){
						r=go.GetComponentInChildren<UnityEngine.MeshRenderer>();
					}
					r.useLightProbes=false;
					r.castShadows=false;
					r.receiveShadows=false;
					
					// An empty texture name keeps the model's own texture. Any other name is
					// loaded from the "Weapon/" folder.
					if(texture!=string.Empty){
						r.material.mainTexture=ResourcesManager.Instance.LoadTexture("Weapon/"+texture);
					}
					r.material.color=Color.white;
				}
				// Destroy takes effect later, so the old part is detached first to keep a
				// FindChild in the same frame from finding it.
				item.parent=null;
				Destroy(item.gameObject);
				
			}
			
		}

		public void OnDrag(Vector2 delta){
			// Horizontal drag spins the model around its local up axis, in the direction opposite
			// to delta.x.
			boxTrans.transform.Rotate(Vector3.up,-delta.x,Space.Self);
		}
		
		public void RotateWeapon(){
			// Restores the same 180 degree turn that ShowWeapon applies on creation.
			boxTrans.localRotation=Quaternion.Euler(0f, 180f, 0f);
		}
	}
}
