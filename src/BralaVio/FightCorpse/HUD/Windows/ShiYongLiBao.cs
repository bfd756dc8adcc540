/*
 * Presents a fixed trial weapon and lets the player claim it with one server request. OnStart
 * loads the drop, hooks the pay button and the server-data event, then InitUI builds the CCMD30011
 * request. That request uses the weapon from MakeTryWeapon(40100), five stars and three skills.
 * InitUI sums the parts' stats into the weapon's EquipVO, shows the model, stats and skill slots,
 * and parks the panels off-screen. After the model's scale tween, ShowStart adds one star effect
 * every 0.2 s up to weaponStar, then slides the panels in. A 30011 reply closes the window, and
 * OnClose unsubscribes and destroys the star container.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Net;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Core;
using BrateLix.HUD.Windows;
using BrateLix.Inits.Vo;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Skill;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Windows{

	public class ShiYongLiBao : BaseWindow
	{
		
		public GameObject btnPay;
		
		public GameObject gun;
		public GameObject gun_other;
		public GameObject spCaoZhi;
		public GameObject skillContent;
		public GameObject labGet;
		public GameObject[] skillArr;
		
		
		private WeaponShow weaponShowBox;
		public UILabel[] WeapoProArr;
		public UILabel  labWeaponName;
		private const int dropId=10014;
		private DropVO dropItem;
		private GameObject newStarCotent;
		
		private SkillInfoTip skillInfoTip;
		
		/// <summary>
		/// One request per window, filled by InitUI; skillIdList.Add appends, so running InitUI
		/// twice on the same instance would list each skill twice.
		/// </summary>
		CCMD30011 cCMD30011=new CCMD30011();
		private int weaponStar;
		/// <summary>
		/// Counts the star effects already spawned by ShowStart; it stops at weaponStar.
		/// </summary>
		private int curStarIndex=0;
		
		
		public ShiYongLiBao(){}
		
		public override void OnStart(){
			
			// Must run before InitUI, which iterates dropItem.items and would throw on a null
			// drop.
			dropItem=DropUtils.GetDropVO(dropId,30);
			
			btnPay.AddComponent<UIEventListener>().onClick = OnClickHandler;
			
			// Paired with the removal in OnClose; without it the event would keep calling into
			// this window after it closes.
			NetManager.Instance.OnReceiveServerData+=OnReceiveServerData;
			base.OnStart();
			InitUI();
			
		}
		

		public void OnClickHandler(GameObject go)
		{
			// The window stays open; it closes only when OnReceiveServerData sees the 30011 reply.
			SendDataToServer((ushort)30011, cCMD30011);
		}


		private void OnReceiveServerData(int cmd ,BaseCommand data)
		{
			switch(cmd)
			{
				// Any 30011 reply closes the window, whatever its content.
				case 30011:
					this.Close();
				break;
				
			}
		}


		private void InitUI()
		{
			
			// x = ±1000 puts these objects off-screen so ShowStart can tween them into view once
			// the stars finish.
			this.closeBtn.transform.localPosition=new Vector3(1000,0,0);
			
			gun_other.transform.localPosition=new Vector3(1000,-145,0);			
			spCaoZhi.transform.localPosition=new Vector3(-1000,-145,0);
			skillContent.transform.localPosition=new Vector3(-1000,-145,0);
			btnPay.transform.localPosition=new Vector3(-1000,-145,0);
			
			
			List<int>  changeIdList=new List<int>();
			foreach(ItemVO item in this.dropItem.items)
			{
				changeIdList.Add(item.id);
			}
			SCMD30012 sCMD30012=LocalManager.Instance.MakeTryWeapon(40100);
			
			cCMD30011.goods_id=sCMD30012.goods_id;
			// The star count also sets how many star effects ShowStart spawns and the level used
			// for every property calculation below.
			cCMD30011.star=5;
			cCMD30011.partList=sCMD30012.partList;
			cCMD30011.skillIdList.Add(20004);
			cCMD30011.skillIdList.Add(20008);
			cCMD30011.skillIdList.Add(20025);
			
			weaponStar=cCMD30011.star;
			// Base stats of the weapon itself; the loop then adds each part's six stats. For
			// example, weapon attack 100 plus parts with 10 and 5 gives 115.
			var equipVO=EquipUtils.CalculateEquipProperties(cCMD30011.goods_id,weaponStar);
			
			
			for (int i = 0; i < sCMD30012.partList.Count; i++)
			{
				int goodId=sCMD30012.partList[i];
				EquipVO equipVO2=EquipUtils.CalculateEquipProperties(goodId,weaponStar);
				// A part whose properties come back null adds no stats but is still placed in a
				// slot by its subtype below.
				if(equipVO2!=null)
				{
					equipVO.attack+=equipVO2.attack;
					equipVO.hit+=equipVO2.hit;
					equipVO.crit+=equipVO2.crit;
					equipVO.att_distan+=equipVO2.att_distan;
					equipVO.weapon_speed+=equipVO2.weapon_speed;
					equipVO.bullet_num+=equipVO2.bullet_num;
				}
				
				var goodVO=GoodsListManage.Instance.getBasicGood(goodId);
				// Subtypes 0–5 each fill one part slot on equipVO; any other subtype is ignored.
				switch (goodVO.subtype)
				{
					case 0:
						equipVO.buttstockId = goodId;
						break;
					case 1:
						equipVO.finderAdapterId = goodId;
						break;
					case 2:
						equipVO.saggingId = goodId;
						break;
					case 3:
						equipVO.cartridgeId = goodId;
						break;
					case 4:
						equipVO.mufflerId = goodId;
						break;
					case 5:
						equipVO.guardTimberId = goodId;
						break;
					default:
						break;
				}
			}
			
			this.weaponShowBox= gun.AddComponent<WeaponShow>();
			GameObject weaponObj=weaponShowBox.ShowWeapon(equipVO,new Vector3(0,0,-250),Vector3.one);
			labWeaponName.text=equipVO.basic.goods_name;
			
			// The label index picks the stat (attack, hit, crit, range, speed, bullets); labels
			// past index 5 are left unchanged. [66ff00]…[-] is NGUI colour markup around the
			// value.
			for(int i=0;i<WeapoProArr.Length;i++)
			{
				switch(i)
				{
					case 0:
					WeapoProArr[i].text=LanguageManager.Instance.GetValueByKey("LABEL21")+"："+"[66ff00]"+equipVO.attack+"[-]";
					break;
					case 1:
					WeapoProArr[i].text=LanguageManager.Instance.GetValueByKey("LABEL24")+"："+"[66ff00]"+equipVO.hit+"[-]";
					break;
					case 2:
					WeapoProArr[i].text=LanguageManager.Instance.GetValueByKey("LABEL26")+"："+"[66ff00]"+equipVO.crit+"[-]";
					break;
					case 3:
					WeapoProArr[i].text=LanguageManager.Instance.GetValueByKey("SHE_CHENG")+"："+"[66ff00]"+equipVO.att_distan+"[-]";
					break;
					case 4:
					StringBuilder speedText = new StringBuilder();
					speedText.Append(LanguageManager.Instance.GetValueByKey("SHE_SHU"));
					speedText.Append(" : [66ff00]");
					// Speed is formatted by MakeEquipPropertyValue and followed by the localized
					// unit, unlike the other stats, which print the raw number.
					string v = EquipUtils.MakeEquipPropertyValue(equipVO.weapon_speed, false);
					speedText.Append(v);
					speedText.Append(LanguageManager.Instance.GetValueByKey("SHE_SHU_DANWEI")+"[-]");
					WeapoProArr[i].text=speedText.ToString();
					break;
					case 5:
					WeapoProArr[i].text=LanguageManager.Instance.GetValueByKey("LABEL30")+"："+"[66ff00]"+equipVO.bullet_num+"[-]";
					break;
					default:
					
					break;
				}
			}
			
			// GetComponent, not AddComponent: gun must already carry a UIEventListener or this
			// line throws.
			this.gun.GetComponent<UIEventListener>().onDrag=OnWeaponDrag;
			
			Transform tf=null;
			for(int i=0;i<skillArr.Length;i++)
			{
				tf=this.skillArr[i].transform;
				// Slots past the count get no icon and no press handler; filled slots store the
				// skill id in labID, which OnSkillPress parses back.
				if(i<sCMD30012.skillIdList.Count)
				{
					SkillVo skillVo=SkillManager.Instance.GetSkillVOByTypeId( cCMD30011.skillIdList[i]);
					tf.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadSkillIcon(skillVo.icon);
					tf.FindChild("labID").GetComponent<UILabel>().text=string.Empty+skillVo.skill_id;
					tf.gameObject.GetComponent<UIEventListener>().onPress=OnSkillPress;
				}else
				{
					tf.FindChild("icon").GetComponent<UITexture>().mainTexture=null;
					tf.gameObject.GetComponent<UIEventListener>().onPress=null;
				}
				
			}
			
			
			TweenScale.Begin(weaponObj, 0.3f, new Vector3(350,350,350));
			// The delay equals the 0.3 s scale tween, so the first star appears as the model
			// finishes growing.
			base.Invoke("ShowStart",0.3f);
			
			this.SetEeffctRenderQueue(this.gameObject);
		}


		/// <summary>
		/// Press opens a tip and release closes it; any open tip is closed first, so at most one
		/// exists.
		/// </summary>
		public void OnSkillPress(GameObject go, bool isPressed)
		{
			if(isPressed)
			{
				
				if(this.skillInfoTip!=null)
				{
					skillInfoTip.OnClose(null);
					skillInfoTip=null;
				}
				
				string str=go.transform.FindChild("labID").GetComponent<UILabel>().text;
				SkillVo skillVo=SkillManager.Instance.GetSkillVOByTypeId(int.Parse(str));
				GameObject go2=base.ShowWindow("SkillInfoTip");			
				skillInfoTip=go2.GetComponent<SkillInfoTip>();
				skillInfoTip.SetData(skillVo);
				
				skillInfoTip.transform.localPosition=new Vector3(50,-220,-500);
				
				NGUITools.BringForward(go2);
			}else
			{
				if(this.skillInfoTip!=null)
				{
					skillInfoTip.OnClose(null);
					skillInfoTip=null;
				}
			}
		}


		private void ShowStart()
		{
			
			
			// Created once and reused. It is not parented to the window, which is why OnClose
			// destroys it by hand.
			if(null==this.newStarCotent)
			{
				newStarCotent=new GameObject();
				NGUITools.SetLayer(newStarCotent,LayerType.LayerUIEffect);
				this.newStarCotent.transform.localScale=Vector3.one*0.7f;
			}
			this.newStarCotent.transform.localPosition=new Vector3(-0.38f,0.25f,0);
			
			
			// Reschedules itself through Invoke. With weaponStar 5, stars appear at 0.3, 0.5, 0.7,
			// 0.9 and 1.1 s at x = 0, 0.27, 0.54, 0.81 and 1.08, and the call at 1.3 s takes the
			// else branch.
			if(curStarIndex<weaponStar){		
				curStarIndex++;
				GameObject effectObj=ResourcesManager.Instance.InstantiateEffect("QHxingxing",Vector3.zero);
				NGUITools.SetLayer(effectObj,LayerType.LayerUIEffect);
				NGUITools.SetChildLayer(effectObj.transform,LayerType.LayerUIEffect);
				effectObj.transform.parent=newStarCotent.transform;
				effectObj.transform.localScale=Vector3.one;
				effectObj.transform.localPosition=new Vector3(0.27f*(curStarIndex-1),0.50f,0);
				base.Invoke("ShowStart",0.2f);
			}else
			{
				TweenPosition.Begin(gun_other, 0.2f, new Vector3(-213,-145,0));
				TweenPosition.Begin(spCaoZhi, 0.2f, new Vector3(96,-167,0));
				// 424.8/2 = 212.4 and, below, 186/2 = 93 are the target y values.
				TweenPosition.Begin(skillContent, 0.2f, new Vector3(0,424.8f/2,0));
				TweenPosition.Begin(btnPay, 0.2f, new Vector3(0,186f/2,0));
				
				TweenPosition.Begin(this.gun, 0.2f, new Vector3(0,62,0));
				
				TweenPosition.Begin(closeBtn.gameObject, 0.2f, Vector3.zero);
				
			}
		}
		
		///拖动枪械
		private void OnWeaponDrag(GameObject go, Vector2 delta) {
			// Unity's bool test on a component is false when it is null or destroyed.
			if(weaponShowBox)
			{
				weaponShowBox.OnDrag(delta);
			}
		}
		
		
		public override void OnClose(GameObject button){
			NetManager.Instance.OnReceiveServerData-=OnReceiveServerData;
			
			if(null!=this.newStarCotent)
				GameObject.Destroy(this.newStarCotent);
			base.OnClose(button);
		}
		
	}
}
