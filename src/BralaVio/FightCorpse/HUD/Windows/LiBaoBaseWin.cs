/*
 * Shows one gift pack and lets the player claim or buy it. SetData parses the pack's goods string
 * into WeaponItem icons laid out in a row under goodsList. OnStart then sets the price text and
 * label visibility, and it reads the stored pack. A click on btnGet refreshes the pack from
 * ShopManager, runs a payment check when the price is positive, then sends command 30007 with the
 * pack id. The 30007 reply shows a success message, fires OnBuySuccessEvent and plays a sound,
 * then either closes the window or, in scene type 5, enters the home scene after 0.5 s.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.HUD;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.Shop;
using BralaVio.FightCorpse.Net.SendMSG;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;
using BralaVio.FightCorpse.VO.LiBao;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Manager;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.BaseVO;
using BralaVio.FightCorpse.Manager.Gather;
using BralaVio.FightCorpse.Scene.NewStep;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class LiBaoBaseWin:BaseWindow
	{
		//礼包VO;
		private LiBaoVO liBaoVO;
		
		
		/// <summary>
		/// When true, OnClose calls PlayPosition(false) on the current scene cast to HomeScene.
		/// </summary>
		public bool isFromHome;
		
		public Transform goodsList;
		public GameObject btnGet;
		
		public GameObject sprZeng;
		public GameObject labPay;
		public GameObject labGet;
		public GameObject labKuGou;
		public UILabel labPrice;
		
		public GameObject tips;
		
		public bool isCZLiBao = false;

		/// <summary>
		/// Read by SetData to toggle each item's "spDonate" child, so it must be set before SetData
		/// runs.
		/// </summary>
		public bool showDonate = false;

		/// <summary>
		/// Invoked once per 30007 reply and set to null in OnClose.
		/// </summary>
		public DelegateEvent OnBuySuccessEvent;

		/// <summary>
		/// Used for each item's width and height; the horizontal step between items stays fixed at
		/// 125.
		/// </summary>
		protected int iconWidth=120;
				
		
		public LiBaoBaseWin()
		{
		}
		
		public override void OnStart ()
		{
			base.OnStart ();

			// Paired with the removal in OnClose; the handler receives every server command and
			// filters on the command number.
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
						
			btnGet.AddComponent<UIEventListener>().onClick=GetHandler;
			
			if(labPrice!=null)
			{
				labPrice.text="0.1";
				
			}

			
			if(sprZeng!=null)
			{
				sprZeng.SetActive(false);
			}

			if(tips!=null)
			{
				tips.SetActive(true);
			}

			if(labPay!=null)
			{
				labPay.SetActive(true);
			}
			
			if(labGet!=null)
			{
				labGet.SetActive(false);
			}
			if(labKuGou!=null)
			{
				labKuGou.SetActive(false);
			}

			// Needs SetData to have stored a non-null pack before OnStart runs; pack id 6
			// overrides the defaults above, showing labGet instead of labPay.
			if(liBaoVO.id==6)
			{
				labPay.SetActive(false);
				labGet.SetActive(true);
			}
		}
		
		/// <summary>
		/// goods is a comma-separated list of "id|count" or "id|count|star" entries, e.g.
		/// "1001|5,2002|1|3" gives two items at x=0 and x=125, the second with star 3; a null vo is
		/// stored and nothing is built.
		/// </summary>
		public void SetData(LiBaoVO vo)
		{
			liBaoVO=vo;
			
			if(liBaoVO==null)
			{
				return ;
			}
			
			//生成货物列表;
			
			WeaponItem weaponItem=null;
			
			//循环道具,
			int weaponPx=0;
			
			bool showEquip=false;
			
			// A blank or whitespace-only goods string creates no items and leaves goodsList where
			// it was.
			if(liBaoVO.goods.Trim()!=string.Empty)
			{
				string[] goodArray=liBaoVO.goods.Split(',');
				
				string[] goods;
				
				int goodId=0;
				int goodCount=0;
				//最终品质;
				int goodStar=1;
				string goodName=string.Empty;

				foreach (string good in goodArray)
				{
					goods=good.Split('|');
					
					//在这里处理物品显示，碎片数量，装备，

					goodId=int.Parse(goods[0]);
					// Each entry needs at least two numeric fields; int.Parse throws on anything
					// else.
					goodCount=int.Parse(goods[1]);

					// Reset per entry so a star or name from the previous entry does not carry
					// over.
					goodStar=1;
					goodName=string.Empty;

					if(goods.Length>2)
					{
						//配制了礼包品质;
						goodStar=int.Parse(goods[2]);
					}

					showEquip=false;
					weaponItem = InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
					weaponItem.transform.parent=goodsList.transform;
					NGUITools.SetLayer(weaponItem.gameObject,goodsList.gameObject.layer);
					NGUITools.SetChildLayer(weaponItem.transform,goodsList.gameObject.layer);
					// Items are placed by index: the third one lands at x=250.
					weaponItem.transform.localPosition=new Vector3(weaponPx*(125),0,0);
					weaponItem.transform.localScale=Vector3.one;

					weaponItem.showNum=true;
					weaponItem.width=iconWidth;
					weaponItem.height=iconWidth;

					// With no basic record, showEquip stays false, no click handler is attached,
					// and the generic icon path below is used.
					GoodsBasic basic=GoodsListManage.Instance.getBasicGood(goodId);

					if(basic!=null)
					{
						GoodsInfo info=GoodsListManage.Instance.getOneTypeGoods(goodId);

						if(info==null)
						{
							//根据物品信息模拟生成一个info;
							info=GoodsListManage.Instance.MakeGoodsInfoByTypeId(goodId);
							
							// goodName is filled only for a synthesized info, so a known item's
							// label reads just "x5" for a count of 5.
							goodName=info.name;
						}

						// The entry's star, or 1 by default, is applied before looking up the
						// EquipVO.
						info.star=goodStar;
						EquipVO equipVO=EquipManager.Instance.GetEquipByGoodsInfo(info);
						
						if(equipVO!=null)
						{
							// Equipment shows no count text; other goods show name, "x" and the
							// count.
							if(equipVO.isEquip())
							{
								weaponItem.SetData(equipVO);

								weaponItem.labCount.text=string.Empty;
							}
							else
							{
								weaponItem.SetData(equipVO,goodCount);
								weaponItem.labCount.text=goodName+"x"+goodCount;
							}
							showEquip=true;
						}

						weaponItem.ClickItemDelegateEvent=OnShowGoodsInfo;
					
					}


					if(!showEquip)
					{
						weaponItem.SetData(null);
						weaponItem.icon.mainTexture=ResourcesManager.Instance.LoadGoodsIcon("icon_"+goodId);
						weaponItem.labCount.text=" x"+goodCount;
					}


					// The item prefab must contain "Star" and "spDonate" children; the star is
					// moved to y=-38 and scaled by 1.2.
					Transform star=weaponItem.transform.FindChild("Star");
					Vector3 starPos=star.localPosition;
					weaponItem.transform.FindChild("spDonate").gameObject.SetActive(showDonate);
					starPos.y=-38;
					star.localPosition=starPos;
					star.localScale=Vector3.one*1.2f;

					weaponPx++;
				}

				
				Vector3 lp=goodsList.localPosition;
				
				// x becomes the negative of the table's horizontal padding, e.g. padding 10 gives
				// x=-10.
				lp.x=-goodsList.GetComponent<UITable>().padding.x;
				
				goodsList.localPosition=lp;
				
			}
		}

		public void OnShowGoodsInfo(EquipVO item)
		{
			EquipUtils.ShowGoodsTipsByGoodsId(item.basic.goods_id,item.star);
			
		}
		
		private void GetHandler(GameObject go)
		{
			if(liBaoVO==null)
			{
				return ;
			}
			
			//已经处理过了，不能再处理;
			btnGet.GetComponent<UIEventListener>().onClick=null;
			
			ShopManager.Instance.ResetLiBao();
			
			//先在这里重值一下liBaoVO,是为了如果避免是同一包服务器内发生的考活动礼包更新;
			liBaoVO = ShopManager.Instance.GetLiBaoVO (liBaoVO.id);
			
			// Paid packs go through PayMentCheck with SubmitHandler as its callback; free packs
			// submit at once.
			if(liBaoVO.price>0)
			{
				BrateLix.Scene.SceneManager.Instance.CurrentSence.PayMentCheck(liBaoVO.payid,SubmitHandler);
			}
			else
			{
				SubmitHandler();
			}
		}
		
		private void SubmitHandler()
		{
			CCMD30007 ccmd = new CCMD30007();
			
			// Only the pack id is sent.
			ccmd.id = liBaoVO.id;
			
			SendDataToServer(30007,ccmd);
		}
		
		
		public virtual void OnReceiveServerData(int cmd,BaseCommand data)
		{
			switch(cmd)
			{
				case 30007:
				//购买成功后;
				if(liBaoVO.price>0)
				{
					AlertMessageTip(LanguageManager.Instance.GetValueByKey("LIBAO_BUY_SUCCESS"));
				}
				else
				{
					AlertMessageTip(LanguageManager.Instance.GetValueByKey("GET_AWARD_SUCCESS"));
				}

				// Only a GameObject named "XinShowLiBao" saves the preference and notifies the
				// home info window, which needs the current scene to be a HomeScene.
				if(this.gameObject.name=="XinShowLiBao")
				{
					GamePrefsManager.Instance.SaveXinShou();
					HomeScene homeScene=SceneManager.Instance.CurrentSence as HomeScene;
					homeScene._homeInfoWnd.OnBuyXinShouLiBao();
				}

				if(OnBuySuccessEvent!=null)
					OnBuySuccessEvent();

				AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1139),HUDManager.mRoot.gameObject);

				if(SceneManager.Instance.CurSceneInfoVo.type == 5)//新手教程礼包先关闭等礼包动画播完
				{
					// This path does not call Close; after 0.5 s EnterHomeScence sends new step
					// "1" and enters the home scene.
					Invoke("EnterHomeScence",0.5f);
				}
				else
				{
					Close();
				}


				break;
			}
		}
		
		public override void OnClose (GameObject button)
		{
			if(isFromHome)
			{
				(SceneManager.Instance.CurrentSence as HomeScene).PlayPosition(false);
			}
			// Unsubscribing and clearing the event before base.OnClose stops later replies or
			// callbacks from reaching this window.
			NetManager.Instance.OnReceiveServerData-=OnReceiveServerData;
			OnBuySuccessEvent=null;
			base.OnClose (button);
		}

		private void EnterHomeScence()
		{
			NewStepManager.Instance.SendNewStep("1");
			this.OnNewStepZJClose();
		}

		private void OnNewStepZJClose()//进入新手步骤
		{
			SceneManager.Instance.EnterHomeScence();
		}
	}
}
