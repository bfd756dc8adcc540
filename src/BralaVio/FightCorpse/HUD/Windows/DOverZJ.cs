/*
 * Shows a window offering one weapon package from a drop. It builds a local drop code, renders the
 * weapon in 3D with its parts' stats added in, lists the extra items and skills, animates star
 * effects and sends a CMD30005 request when the player pays. OnStart subscribes to server data and
 * pauses scene AI. It then either uses a preset DropItem and builds the UI at once, or loads the
 * default drop and waits for OnShowAnimationEnd before calling InitUI. InitUI fills cCMD30005's
 * part and skill lists and the code, and SubmitHandler completes the request with price and
 * isEquip. The CMD30005 reply records the drop locally, raises OnOKEvent and closes the window;
 * OnClose unsubscribes, resumes AI and destroys the star container.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Local;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Model;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class DOverZJ: BaseWindow
	{
		/// <summary>
		/// Drop id used to load the default drop, to make the local drop code and to record the
		/// pack as claimed once the reply arrives.
		/// </summary>
		private const int dropId = 10014;
		
		public GameObject sprKuGo;
		public GameObject btnPay;
		public UILabel labMsg;
		public GameObject gun;
		public GameObject gun_other;
		public GameObject labPay;
		public GameObject labGet;
		public GameObject spOwned;
		public GameObject spRecommand;
		public GameObject goodsList;
		public GameObject qinahuacg_cg;
		
		/// <summary>
		/// Added to gun in InitUI; OnWeaponDrag forwards drag deltas to it and ignores drags until
		/// it exists.
		/// </summary>
		private WeaponShow weaponShowBox;

		public UILabel labMessge;
		public UILabel labMessge2;
		
		public UILabel[] WeapoProArr;
		public UILabel labWeaponName;
		
		public GameObject newStarCotent;
		
		/// <summary>
		/// When this is still null at OnStart, the default drop for dropId is loaded and the intro
		/// animation path is taken; a preset value shows the DELETE_TRY_WEAPON message instead.
		/// </summary>
		public DropVO DropItem;
		public GameObject skillContent;
		public GameObject[] skillArr;
		public GameObject[] DaoJuList;
		
		private SkillInfoTip skillInfoTip;

		/// <summary>
		/// Built in InitUI from the drop's item ids and sent as cCMD30005.code on submit.
		/// </summary>
		private string code = string.Empty;
		/// <summary>
		/// The request is filled in two steps: InitUI sets the parts and skills, and SubmitHandler
		/// sets code, price and isEquip just before sending.
		/// </summary>
		private CCMD30005 cCMD30005 = new CCMD30005();
		/// <summary>
		/// weaponStar is the target star count; curStarIndex counts the effects ShowStart has
		/// already spawned.
		/// </summary>
		private int weaponStar = 0;
		private int curStarIndex = 0;
		/// <summary>
		/// True only when the default drop was loaded; it delays InitUI until the show animation
		/// ends and spaces the gun scale and star effects out with Invoke delays.
		/// </summary>
		private bool isShowAnimation = false;
		
		//### 是否装备
		public bool isEquip = false;
		
		public DOverZJ()
		{
			
		}
		
		public override void OnStart ()
		{
			// The button stays hidden until InitUI knows whether the weapon is already owned.
			btnPay.AddComponent<UIEventListener>().onClick = OnClickHandler;	
			btnPay.SetActive (false);
			
			// Removed again in OnClose; without that, a closed window would still receive CMD30005
			// replies.
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			
			base.OnStart ();
			
			//####交战失败画面特效别名ordersinlayer显示在最上面
			if(qinahuacg_cg != null)
			{
				SetEeffctRenderQueue(qinahuacg_cg.transform.parent.gameObject);
			}
			
			// Moves the window to z = -600 so it draws in front of the scene.
			Vector3 vector3 = base.transform.localPosition;
			vector3.z = -600f;
			base.transform.localPosition = vector3;
			
			// Scene AI stays stopped while the window is open; OnClose passes false to resume it.
			SceneManager.Instance.CurrentSence.StoAllAI(true);
			
			// Fades the background mask to 0.8 alpha with zero duration, so the change is
			// immediate.
			TweenAlpha.Begin (bgmask, 0, 0.8f);
			if (DropItem == null)
			{
				DropItem = DropUtils.GetDropVO (dropId, 30);
				if( labMessge != null ) {
					labMessge.gameObject.SetActive( false );
					labMessge.text = string.Empty;
				}
				isShowAnimation = true;
			}
			else 
			{
				if( labMessge != null ) {
					labMessge.gameObject.SetActive( true );
					labMessge.text = LanguageManager.Instance.GetValueByKey("DELETE_TRY_WEAPON");
				}
				isShowAnimation = false;
				InitUI();
			}
			SceneManager.Instance.CurrentSence.StoAllAI(true);
		}

		public override void OnShowAnimationEnd ()
		{
			base.OnShowAnimationEnd ();
			if (isShowAnimation)
			{
				InitUI();
			}
		}
		
		private void InitUI()
		{
			if (sprKuGo != null) 
			{
				sprKuGo.SetActive(false);
			}
	
			labMsg.text = DropItem.msg2;
			
			labGet.SetActive(false);
			labPay.SetActive(true);
			
			// The star container is scaled to 250 when there is no second message label and to 200
			// otherwise.
			if( labMessge2 == null )
			{
				newStarCotent.transform.localScale = Vector3.one*250;
			}
			else 
			{
				newStarCotent.transform.localScale = Vector3.one*200;	
			}

			//生成一个本地掉落码
			List<int> itemIdList = new List<int> ();
			foreach (ItemVO itemVo in DropItem.items) 
			{
				itemIdList.Add(itemVo.id);
			}
			// The code is derived from dropId plus every item id in the drop, in item order.
			code = LocalManager.Instance.MakeLocalDrop (dropId, itemIdList).ToString();
			
			// The first drop item is treated as the weapon and the rest as extra items, so items
			// needs at least one entry.
			ItemVO weaponVO = DropItem.items [0];
			
			
			// Produces the trial weapon's parts and skills from its goods id; these same lists
			// feed the request, the part stats and the skill icons below.
			SCMD30012 scmd30012 = LocalManager.Instance.MakeTryWeapon (weaponVO.goods_id);
			cCMD30005.partList = scmd30012.partList;
			cCMD30005.skillIdList = scmd30012.skillIdList;
			weaponStar = weaponVO.star;
			
			//##### 加载枪械显示界面到3D显示层  #####
			EquipVO equipVO = EquipUtils.CalculateEquipProperties (weaponVO.goods_id, weaponStar);
			
			//道具显示
			for( int i = 0; i < DropItem.items.Count; i ++ )
			{
				ItemVO vo = DropItem.items[i];
				// Item i (with i at least 1) fills DaoJuList slot i - 1, so DaoJuList needs
				// items.Count - 1 slots; each slot's name stores the goods id that ShowGoodsInfo
				// parses back.
				if( i > 0 )
				{
					DaoJuList[i - 1].transform.FindChild("icon").GetComponent<UITexture>().mainTexture 
						= ResourcesManager.Instance.LoadGoodsIcon(vo.icon);
					
					DaoJuList[i - 1].transform.FindChild("labCount").GetComponent<UILabel>().text = "x" + vo.num;
					DaoJuList[i - 1].name = vo.goods_id.ToString();
					DaoJuList[i - 1].AddComponent<UIEventListener>().onClick = ShowGoodsInfo;
				}
			}

			for(int i=0;i<scmd30012.partList.Count;i++)  
			{
				int partId=scmd30012.partList[i];	
				// Parts are rated two stars below the weapon, so a 5-star weapon adds the stats of
				// 3-star parts; a null result adds nothing, but the part still gets its attachment
				// slot.
				EquipVO partVO=EquipUtils.CalculateEquipProperties(partId,weaponStar-2);
				if(partVO!=null)
				{
					equipVO.attack=equipVO.attack+partVO.attack;
					equipVO.hit=equipVO.hit+partVO.hit;
					equipVO.crit=equipVO.crit+partVO.crit;
					equipVO.att_distan=equipVO.att_distan+partVO.att_distan;
					equipVO.weapon_speed=equipVO.weapon_speed+partVO.weapon_speed;	
					equipVO.bullet_num=equipVO.bullet_num+partVO.bullet_num;
				}
				
				GoodsBasic	basicGood=GoodsListManage.Instance.getBasicGood(partId);	
				// The part subtype picks which attachment slot the model shows; subtypes outside 0
				// to 5 are not attached.
				switch(basicGood.subtype)
				{
				case 0:
					equipVO.buttstockId=partId;
					break;
				case 1:
					equipVO.finderAdapterId=partId;
					break;
				case 2:
					equipVO.saggingId=partId;
					break;
				case 3:
					equipVO.cartridgeId=partId;
					break;
				case 4:
					equipVO.mufflerId=partId;
					break;
				case 5:
					equipVO.guardTimberId=partId;
					break;	
				}
				
			}
					
			weaponShowBox = gun.AddComponent<WeaponShow>();
			GameObject gunObj = weaponShowBox.ShowWeapon(equipVO, new Vector3(0, 0, -250), Vector3.one);
			
			gunObj.transform.localRotation = Quaternion.Euler(-90, -180, 0);
			#region ////配件设置位置偏移
			// Model id "020200" gets a larger offset than every other model.
			if(equipVO.modelId == "020200")
			{
				gunObj.transform.localPosition = new Vector3(-40,-50,0);
			}
			else 
			{
				gunObj.transform.localPosition = new Vector3(-20,-15,0);
			}
			GameObject gunBody = gunObj.transform.FindChild("gunBody").gameObject;
			// Turns the gun body toward 359 degrees over 5 seconds and back again, repeating in
			// ping-pong style.
			TweenRotation tweenRotation = TweenRotation.Begin(gunBody, 5, Quaternion.Euler(0, 0, 359));
			tweenRotation.style = UITweener.Style.PingPong;
			#endregion
	
			labWeaponName.text = equipVO.basic.goods_name;

			// Labels are filled by position: 0 attack, 1 hit, 2 crit, 3 range, 4 fire rate with
			// its unit, 5 bullet count. Labels past index 5 keep their text, and each value is
			// wrapped in green colour tags.
			for( int i = 0; i < WeapoProArr.Length; i ++ )
			{
				switch (i)
				{
				case 0 :
					WeapoProArr [i].text = LanguageManager.Instance.GetValueByKey("LABEL21") + ":[66ff00]" + equipVO.attack + "[-]";
					break;

				case 1 :
					WeapoProArr [i].text = LanguageManager.Instance.GetValueByKey("LABEL24") + ":[66ff00]" + equipVO.hit + "[-]";
					break;
				
				case 2 :
					WeapoProArr [i].text = LanguageManager.Instance.GetValueByKey("LABEL26") + ":[66ff00]" + equipVO.crit + "[-]";
					break;

				case 3 :
					WeapoProArr [i].text = LanguageManager.Instance.GetValueByKey("SHE_CHENG") + ":[66ff00]" + equipVO.att_distan + "[-]";
					break;
					
				case 4 :	
					StringBuilder sb = new StringBuilder ();
					sb.Append (LanguageManager.Instance.GetValueByKey ("SHE_SHU"));
					sb.Append (" :[66ff00]");
					string weaponSpeed = EquipUtils.MakeEquipPropertyValue (equipVO.weapon_speed, false);
					sb.Append (weaponSpeed);
					sb.Append (LanguageManager.Instance.GetValueByKey ("SHE_SHU_DANWEI") + "[-]");
					WeapoProArr [i].text = sb.ToString ();
					break;
				case 5 :	
					WeapoProArr [i].text = LanguageManager.Instance.GetValueByKey("LABEL30") + ":[66ff00]" + equipVO.bullet_num + "[-]";
					break;
				}
			}
			
			//##### 允许拖拽
			gun.GetComponent<UIEventListener>().onDrag = OnWeaponDrag;
			#region 技能显示设置
			Transform skillTransform = null;
			for (int i = 0; i < skillArr.Length; i++)
			{
				skillTransform = skillArr[i].transform;
				// Slots beyond the skill count have their icon and press handler cleared; filled
				// slots store the skill id in labID, which OnSkillPress reads back.
				if (i < scmd30012.skillIdList.Count)
				{
					//##### 加载技能图标  #####
					SkillVo skill = SkillManager.Instance.GetSkillVOByTypeId(scmd30012.skillIdList[i]);
					skillTransform.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadSkillIcon(skill.icon);
					skillTransform.FindChild("labID").GetComponent<UILabel>().text = "" + skill.skill_id;
					skillTransform.gameObject.GetComponent<UIEventListener>().onPress = OnSkillPress;
				}
				else 
				{
					skillTransform.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
					skillTransform.gameObject.GetComponent<UIEventListener>().onPress = null;
				}
			}
			#endregion 
			
			// With animation, the gun grows to 550 over 0.3 s and the stars start after that;
			// without it, both happen at once.
			if (isShowAnimation)
			{
				TweenScale.Begin (gunObj, 0.3f, new Vector3 (550, 550, 550));	
				Invoke("ShowStart", 0.3f);
			}
			else 
			{
				TweenScale.Begin (gunObj, 0f, new Vector3 (550, 550, 550));	
				ShowStart();
			}

			// If the player already has goods with this weapon's basic id, purchase is hidden and
			// the owned mark is shown; otherwise the pay button appears.
			GoodsInfo goodsInfo = GoodsListManage.Instance.getOneTypeGoods( equipVO.basicId );
			
			if( goodsInfo != null )
			{
				//已拥有
				btnPay.SetActive( false );
				spRecommand.SetActive( false );
				spOwned.SetActive( true );
			}
			else 
			{
				btnPay.SetActive( true );
			}
			//####交战失败画面特效别名ordersinlayer显示在最上面
			SetEeffctRenderQueue(base.gameObject);
		}

		public void OnClickHandler(GameObject go) {
			
			// A priced drop goes through the payment check with SubmitHandler as the callback; a
			// free drop submits directly.
			if (DropItem.price > 0)
			{
				SceneManager.Instance.CurrentSence.PayMentCheck(DropItem.payid, new DelegateEvent(SubmitHandler));
			}
			else 
			{
				SubmitHandler();
			}
		}

		private void SubmitHandler()
		{
			cCMD30005.code = code;
			cCMD30005.price = DropItem.price.ToString ();
			cCMD30005.isEquip = isEquip;
			SendDataToServer(CmdNames.CMD30005, cCMD30005);
		}

		private void OnReceiveServerData (int cmd, BaseCommand data)
		{
			switch (cmd) 
			{
			case CmdNames.CMD30005:

				// The success tip and sound 1139 play only when the reply contains goods; the
				// steps after this run on any CMD30005 reply.
				if ( data.gotGoodsDic.Values.Count > 0 ) {
					AlertMessageTip( LanguageManager.Instance.GetValueByKey("BUY_GOODS_SUCCESS") );
					
					AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (1139), HUDManager.mRoot.gameObject);
				}
				
				LocalManager.Instance.SaveGetLiBao(dropId);
				
				if( OnOKEvent != null ) OnOKEvent();
				// The close callback is cleared after OnOKEvent has run and before the window
				// closes.
				OnCloseEvent = null;
				
				Close();
				break;
			}
		}
		
		public void OnSkillPress(GameObject go, bool isPressed)
		{
			// Pressing shows a tip for the skill id stored in labID, replacing any tip already
			// open; releasing closes it.
			if (isPressed)
			{
				
				if (skillInfoTip != null)
				{
					skillInfoTip.OnClose(null);
					skillInfoTip = null;
				}
				string skillID = go.transform.FindChild("labID").GetComponent<UILabel>().text;
				int skillint = int.Parse(skillID);
				SkillVo skill = SkillManager.Instance.GetSkillVOByTypeId(skillint);
				
				
				GameObject skillInfoWin = ShowWindow ("SkillInfoTip");
				skillInfoTip = skillInfoWin.GetComponent<SkillInfoTip> ();
				
				skillInfoTip.SetData (skill);
				skillInfoTip.transform.localPosition = new Vector3 (50, -220, - 500);
				NGUITools.BringForward (skillInfoWin);

			}
			else 
			if (skillInfoTip != null)
			{
				skillInfoTip.OnClose(null);
				skillInfoTip = null;
			}
		}
		
		//##### 显示星级 #####
		private void ShowStart()
		{
			// Each call adds one star effect and then schedules the next call (every 0.2 s with
			// animation) or makes it directly, until curStarIndex reaches weaponStar. For example,
			// weaponStar 3 places stars at x 0, 0.27 and 0.54.
			if (curStarIndex < weaponStar)
			{
				curStarIndex++;
				GameObject startObj = ResourcesManager.Instance.InstantiateEffect ("QHxingxing", Vector3.zero);
				NGUITools.SetLayer(startObj, LayerType.LayerUIEffect);
				NGUITools.SetChildLayer (startObj.transform, LayerType.LayerUIEffect);
				startObj.transform.parent = newStarCotent.transform;
				startObj.transform.localScale = Vector3.one;
				startObj.transform.localPosition = new Vector3 (0.27f * (curStarIndex - 1), 0.5f, 0);
				
				//#### 光效放卡前
				SetEeffctRenderQueue(startObj);
				
				if (isShowAnimation)
				{
					Invoke("ShowStart", 0.2f);
				}
				else 
				{
					ShowStart();
				}
		
			}		
			
		}
		//##### 显示物品面板 #####
		private void ShowGoodsInfo (GameObject button)
		{
			// The slot name was set to the goods id in InitUI.
			int goodsId = int.Parse (button.name);
			EquipUtils.ShowGoodsTipsByGoodsId (goodsId);
		}
		
		private void OnWeaponDrag (GameObject go, Vector2 delta)
		{
			if( weaponShowBox ) weaponShowBox.OnDrag (delta);
		}
		
		public override void OnClose (GameObject button)
		{
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			
			if (newStarCotent != null)
			{
				// Destroying the container also removes the star effects parented to it.
				Destroy (newStarCotent);
			}
			
			SceneManager.Instance.CurrentSence.StoAllAI(false);
			
			// SceneType 0 is cast to HomeScene.
			if( SceneManager.Instance.CurrentSence.SceneType == 0 )
			{
				HomeScene homeScene = SceneManager.Instance.CurrentSence as HomeScene;
				homeScene.PlayPosition(false);
			}
			
			base.OnClose (button);	
		}
		
	}
}
