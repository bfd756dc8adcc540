/*
 * Drives one player row in friend-related lists. Awake sets localized labels on the four buttons
 * and hides the VIP mark. SetDate then fills level, name, score, avatar and VIP state from a
 * FriendVO, and its type argument picks which buttons are shown and how they are labelled.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene;
using BrateLix.Resources;
using BrateLix.Scene.Characters;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.Friend;
using BralaVio.FightCorpse.Common;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FriendItem : MonoBehaviour
    {
        public Transform btnViewInfo;
        public Transform btnGive;
        public Transform btnAdd;
		public Transform btnChallegen;
		public UILabel labLevel;
		public UILabel labName;
		public UILabel labJingJi;
		public UISprite spAvatar;
		public UISprite spVIP;
		
		[HideInInspector]
		public FriendVO friendVO;
		void Awake()
		{
			btnViewInfo.FindChild("labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_192");
			btnGive.FindChild("labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_193");
			btnAdd.FindChild("labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_194");
			btnChallegen.FindChild("labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_195");
			
			spVIP.gameObject.SetActive(false);
			
		}
	
		/// <summary>
		/// Awake must run before this call, or its labels would overwrite the ones set here. Types
		/// 0 and 2 relabel buttons, while types 1 and 3 hide some buttons and show the add button.
		/// Any other value leaves the layout that Awake set.
		/// </summary>
		public void SetDate(FriendVO vo, int type){
			
			friendVO = vo;
			spVIP.gameObject.SetActive(vo.isVip);
			
            
			// Career 1 gets the first arena face, and any other value gets the second.
			if( friendVO.career == 1)
				spAvatar.spriteName = "arenaface01";
			else
				spAvatar.spriteName = "arenaface02";
				
			labLevel.text = "Lv"+friendVO.level;
			labName.text = friendVO.nickname;
			labJingJi.text =friendVO.arena_score.ToString();
			
			if( type ==0)
			{
				 btnViewInfo.FindChild("labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("FRIEND_DELETE");
				
			}else if(type ==1)
			{
				 
				btnGive.gameObject.SetActive(false);
				btnAdd.gameObject.SetActive(true);
			}
			else if(type ==2)
			{
				 btnViewInfo.FindChild("labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("FRIEND_WINDOW_AGREE");
				 btnGive.FindChild("labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("FRIEND_WINDOW_REFUSE");
			}
			else if(type ==3)
			{
				 btnViewInfo.gameObject.SetActive(false);
				 btnGive.gameObject.SetActive(false);
				 btnAdd.gameObject.SetActive(true);
			}
		}
    }
    
}
