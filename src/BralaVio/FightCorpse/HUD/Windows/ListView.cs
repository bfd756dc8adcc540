/*
 * Hosts a scrollable NGUI list of items. In Awake it writes localized text into the template items
 * under "Offset". In Start it binds its viewport camera to the HUD camera. Callers then set the
 * table's column count, the content position and the visible rectangle, and add items, which are
 * parented under itemContent and made to drag the list camera.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep;
using BrateLix.HUD;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class ListView : MonoBehaviour
	{
		public GameObject anchor;
		/// <summary>
		/// Must carry both a UIViewport and a UIDraggableCamera, which Start, SetRect and AddItem
		/// fetch.
		/// </summary>
		public GameObject listCamera;
		
		/// <summary>
		/// Must carry a UITable, used by Columns.
		/// </summary>
		public Transform itemContent;

		/// <summary>
		/// Every path below must exist in the prefab, otherwise FindChild returns null and Awake
		/// throws; keys LABLE_190 through LABLE_223 are assigned in order.
		/// </summary>
		void Awake()
		{
			transform.FindChild("Offset/ArenaFreshItem/btnViewInfo/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_190");
			transform.FindChild("Offset/ArenaFreshItem/btnViewInfo/labDisabel").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_191");

			transform.FindChild("Offset/FriendItem/buttons/btnViewInfo/labSel").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_192");
			transform.FindChild("Offset/FriendItem/buttons/btnGive/labSel").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_193");
						
			transform.FindChild("Offset/FriendItem/buttons/btnAdd/labSel").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_194");
			transform.FindChild("Offset/FriendItem/buttons/btnChallegen/labSel").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_195");
			

			transform.FindChild("Offset/ArenaItem/labName").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_196");
			transform.FindChild("Offset/ArenaItem/buttons/btnViewInfo/labTianZhan").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_197");
			transform.FindChild("Offset/ArenaItem/buttons/btnViewInfo/labFuChou").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_198");
			

			transform.FindChild("Offset/PlayerMsg/clothes/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_199");
			transform.FindChild("Offset/PlayerMsg/gun1/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_200");
			transform.FindChild("Offset/PlayerMsg/fashion/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_201");
			transform.FindChild("Offset/PlayerMsg/hat/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_202");
			transform.FindChild("Offset/PlayerMsg/btnInfo/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_203");
			transform.FindChild("Offset/PlayerMsg/shoes/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_204");
			transform.FindChild("Offset/PlayerMsg/pants/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_205");

			transform.FindChild("Offset/CashShopItem/recommand/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_206");
			transform.FindChild("Offset/CashShopItem/labCash").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_207");
			transform.FindChild("Offset/CashShopItem/labPrice").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_208");
			

			transform.FindChild("Offset/FubenListItem/labNew").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_209");
			transform.FindChild("Offset/FubenListItem/labPass").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_210");
			transform.FindChild("Offset/FubenListItem/labLock").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_211");
			transform.FindChild("Offset/FubenListItem/lock/labmsg").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_212");

			transform.FindChild("Offset/BagInfo/btnSort/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_213");
			// This writes the same btnSort label as the line above, so the LABLE_214 text is the
			// one that remains.
			transform.FindChild("Offset/BagInfo/btnSort/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_214");
			transform.FindChild("Offset/BagInfo/btnDsty/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_215");
			transform.FindChild("Offset/BagInfo/btnSell/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_216");
			

			transform.FindChild("Offset/FuBenItem/labMp").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_217");

			transform.FindChild("Offset/XianShiShopItem/btnBuy/labSel").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_218");
			
			transform.FindChild("Offset/TaskItem/labName").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_219");
			transform.FindChild("Offset/TaskItem/buttons/btnViewInfo/labText").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_220");
			
			transform.FindChild("Offset/ShopItem/btnBuy/labSel").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_221");

			transform.FindChild("Offset/MailItem/labTitle").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_222");
			transform.FindChild("Offset/ChallengeTaskItem/btnAward/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_223");
			

		}
		
		// Use this for initialization
		void Start ()
		{
			// Start runs after Awake, so the labels are already set when the viewport gets the HUD
			// camera.
			listCamera.GetComponent<UIViewport>().sourceCamera=HUDManager.mHUDCamera;
		}
		
		
		/// <summary>
		/// Reads and writes the UITable's columns field directly on each access.
		/// </summary>
		public int Columns
		{
			get
			{
				return itemContent.GetComponent<UITable>().columns;
			}
			set
			{
				itemContent.GetComponent<UITable>().columns=value;
			}
		}
		
		/// <summary>
		/// Sets the world position, not the local one, with z fixed at 0.
		/// </summary>
		public void SetContentOffSet(int x,int y)
		{
			itemContent.position=new Vector3(x,y,0);
		}
		
		/// <summary>
		/// Only topLeft and bottomRight reach the viewport; they define the corners of the visible
		/// area.
		/// </summary>
		public void SetRect(Transform bg,Transform topLeft,Transform bottomRight)
		{
			listCamera.GetComponent<UIViewport>().topLeft=topLeft;
			listCamera.GetComponent<UIViewport>().bottomRight=bottomRight;
		}
		
		public void AddItem(GameObject item)
		{
			// Parenting keeps the item's existing local position; the item must have a
			// UIDragCamera component or the next line throws.
			item.transform.parent=itemContent.transform;
			item.GetComponent<UIDragCamera>().draggableCamera=listCamera.GetComponent<UIDraggableCamera>();
		}
	}
}
