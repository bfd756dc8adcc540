/*
 * Drives the skill panel: it lists the player's skills for one tab, shows the selected skill's
 * current and next level, and sends buy, equip and upgrade requests to the server. OnStart calls
 * initUI, which registers for server replies and skill-change events and then opens the first tab.
 * OnClickTab rebuilds the list through ShowSkillList, and clicking a row goes through OnSelSkill
 * to ShowSkillDetail. OnReceiveServerData refreshes rows and re-runs the detail view, keyed on the
 * same command numbers that the request methods send. OnClose must run to undo both registrations.
 */
using System;
using System.Collections.Generic;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.HUD.ExtendNGUI;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;
using UnityEngine;
using BrateLix.Scene.Characters;
using Object = UnityEngine.Object;

namespace BralaVio.FightCorpse.HUD.Windows
{
	using Component = UnityEngine.Component;
	using ReceiveNetWorkData = BrateLix.Net.NetManager.ReceiveNetWorkData;
	public class SkillWindow : BaseWindow
	{
		public UIButton btnZDSkill;
		public UIButton btnBDSkill;
		/// <summary>
		/// Tab filter compared against SkillVo.acttype: 1 for the btnZDSkill tab and 0 for the
		/// other. It starts at 0, so the first OnClickTab on the ZD tab passes the same-tab guard
		/// and builds the list.
		/// </summary>
		private int curSelSkillType;
		[SerializeField]
		private List<UITexture> skillIcons;

		public UIButton btnUpgrd;

		public UIButton btnOneKeyUpgrade;

		public UIButton btnUnEquip;

		public UIButton btnEquip;

		public UIButton btnBuy;

		public UILabel labName;

		public UILabel txtNowLV;

		public UILabel txtNowCD;

		public UILabel labNowDes;

		public UILabel txtNextLV;

		public UILabel txtNextCD;

		public UILabel labNextDes;

		public UILabel txtNeedLV;

		public GameObject needGold;

		public GameObject needCash;

		public UILabel txtNeedGold;

		public UILabel txtNeedGold2;

		public UIScrollView scrollView;

		public UITable listContent;
		/// <summary>
		/// Rows currently under listContent; ShowSkillList destroys and clears them before each
		/// rebuild.
		/// </summary>
		private List<SkillListItem> skillList;
		private DelegateSkill delegateskill;
		private SkillDragDropItem dragItem;
		private LevelVo levVO;
		/// <summary>
		/// Selected row; it is set only in OnSelSkill and never reset here, so the auto-select in
		/// ShowSkillList runs only while no row has been selected yet.
		/// </summary>
		private SkillListItem selItem;
		/// <summary>
		/// Skill shown in the detail panel and targeted by every request button: the owned copy
		/// when the player has the skill, otherwise the row's own SkillVo.
		/// </summary>
		private SkillVo selSkill;

        /// <summary>
        /// When true, OnClose casts the current scene to HomeScene, so it must be false when the
        /// window is opened from any other scene, or the cast throws.
        /// </summary>
        public bool isOpenInHome = true;

		public SkillWindow()
		{
		}

        /// <summary>
        /// Fills the fixed captions with localised text. The child paths must match the prefab
        /// hierarchy, because a null FindChild result makes the line throw. The value labels set
        /// here only hold captions until ShowSkillList clears them.
        /// </summary>
        public override void OnAwake()
        {
            labName.text = LanguageManager.Instance.GetValueByKey("LABLE_281");
            ((Component)base.transform.FindChild("Anchor/offset/right/labNow")).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_281");
            txtNowLV.text = LanguageManager.Instance.GetValueByKey("LABLE_266");
            ((Component)txtNowCD).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_267");
            labNowDes.text = LanguageManager.Instance.GetValueByKey("LABLE_269");
            ((Component)base.transform.FindChild("Anchor/offset/right/labeNxt")).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_270");
            txtNextLV.text = LanguageManager.Instance.GetValueByKey("LABLE_271");
            txtNextCD.text = LanguageManager.Instance.GetValueByKey("LABLE_272");
            labNextDes.text = LanguageManager.Instance.GetValueByKey("LABLE_274");
            ((Component)base.transform.FindChild("Anchor/offset/right/labNeedLV")).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_275");
            ((Component)base.transform.FindChild("Anchor/offset/right/labNeedGold")).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_276");
            ((Component)base.transform.FindChild("Anchor/offset/right/btnUpgrd/labeNxt")).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_277");
            ((Component)base.transform.FindChild("Anchor/offset/right/btnOneKeyUpgrade/labeNxt")).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("UPGREADE_ONE_KEY");
            ((Component)base.transform.FindChild("Anchor/offset/left/Label")).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_280");
            ((Component)btnBuy.transform.FindChild("labeNxt")).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL9_1");
            ((Component)btnUnEquip.transform.FindChild("labeNxt")).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL8");
            base.OnAwake();
        }

		public override void OnStart()
		{
			base.OnStart();
			 // Runs before initUI, whose first list build reads SkillManager's equipped id lists.
			 SkillManager.Instance.GetEquipSkill();
			initUI();
			((Component)btnEquip).gameObject.AddComponent<UIEventListener>().onClick = OnEquipSkill;
			((Component)btnUpgrd).gameObject.AddComponent<UIEventListener>().onClick = OnGradeSkill;
			((Component)btnUnEquip).gameObject.AddComponent<UIEventListener>().onClick = OnEquipSkill;
			((Component)btnBuy).gameObject.AddComponent<UIEventListener>().onClick = OnBuySkill;
			((Component)btnOneKeyUpgrade).gameObject.AddComponent<UIEventListener>().onClick = OneKeyUpdateSkill;
			((Component)btnZDSkill).gameObject.AddComponent<UIEventListener>().onClick = OnClickTab;
			((Component)btnBDSkill).gameObject.AddComponent<UIEventListener>().onClick = OnClickTab;
		}

		private void initUI()
		{
			labName.text = string.Empty;
			txtNeedLV.text = string.Empty;
			txtNeedGold.text = string.Empty;
			txtNeedGold2.text = string.Empty;
			delegateskill = DelegateSkill.Instance;
			// Registered here and removed in OnClose; changeSkill receives a skill id and a world
			// position.
			delegateskill.AddChangeSkillFun(new DelegateSkill.DelegateChangeSkill(changeSkill));
			NetManager instance = NetManager.Instance;
			// Combined with any existing handlers. OnClose removes it with Delegate.Remove, which
			// matches by target and method, so a fresh delegate instance is enough.
			instance.OnReceiveServerData = (ReceiveNetWorkData)Delegate.Combine(instance.OnReceiveServerData, new ReceiveNetWorkData(OnReceiveServerData));
			// Opens the ZD tab, which sets curSelSkillType to 1 and builds the first list.
			OnClickTab(((Component)btnZDSkill).gameObject);
		}

		private void OnClickTab(GameObject btn)
		{
			int num = 0;
			((Behaviour)btnZDSkill).enabled = true;
			btnZDSkill.SetState(UIButtonColor.State.Normal, true);
			((Behaviour)btnBDSkill).enabled = true;
			btnBDSkill.SetState(UIButtonColor.State.Normal, true);
			((Behaviour)btn.GetComponent<UIButton>()).enabled = false;
			btn.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
			if (((Object)btn).name == "btnZDSkill")
			{
				num = 1;
			}
			else
			{
				num = 0;
			}
			// Clicking the tab that is already shown returns here without rebuilding the list.
			if (num == curSelSkillType)
			{
				return;
			}
			curSelSkillType = num;
			ShowSkillList();
		}

		/// <summary>
		/// Resets the detail panel, then rebuilds rows for the current tab in a fixed order:
		/// equipped ZD skills, equipped BD skills, other owned skills, then catalog skills with ids
		/// 20000 to 39999 that the player lacks.
		/// </summary>
		private void ShowSkillList()
		{
			((Component)btnUpgrd).gameObject.SetActive(false);
			((Component)btnOneKeyUpgrade).gameObject.SetActive(false);
			((Component)btnUnEquip).gameObject.SetActive(false);
			((Component)btnEquip).gameObject.SetActive(false);
			((Component)btnBuy).gameObject.SetActive(false);
			labName.text = "--";
			txtNowLV.text = string.Empty;
			txtNowCD.text = string.Empty;
			labNowDes.text = string.Empty;
			txtNextLV.text = string.Empty;
			txtNextCD.text = string.Empty;
			labNextDes.text = string.Empty;
			txtNeedLV.text = string.Empty;
			txtNeedGold.text = string.Empty;
			txtNeedGold2.text = string.Empty;
			needGold.SetActive(false);
			needCash.SetActive(false);
			if (skillList == null)
			{
				skillList = new List<SkillListItem>();
			}
			foreach (SkillListItem skillListItem in skillList)
			{
				Object.Destroy(((Component)skillListItem).gameObject);
			}
			skillList.Clear();
			List<SkillVo> list = new List<SkillVo>();
			// Skill ids already added, so a skill found in several sources appears once. For
			// example, an equipped skill that is also in PlayerSkillList is listed only in its
			// equipped position.
			List<int> list2 = new List<int>();
			foreach (int num in SkillManager.Instance.ZDSkillIds)
			{
				SkillVo playerSkillById =
                    SkillManager.Instance.GetPlayerSkillById(num);
				if (playerSkillById.acttype != curSelSkillType)
				{
					continue;
				}
				list2.Add(playerSkillById.skill_id);
				list.Add(playerSkillById);
			}
			foreach (int num2 in SkillManager.Instance.BDSkillIds)
			{
				SkillVo playerSkillById2 = SkillManager.Instance.GetPlayerSkillById(num2);
				if (playerSkillById2.acttype != curSelSkillType)
				{
					continue;
				}
				list2.Add(playerSkillById2.skill_id);
				list.Add(playerSkillById2);
			}
			foreach (SkillVo skillVo in SkillManager.Instance.PlayerSkillList.Values)
			{
				if (skillVo.acttype != curSelSkillType || list2.Contains(skillVo.skill_id))
				{
					continue;
				}
				list2.Add(skillVo.skill_id);
				list.Add(skillVo);
			}
			foreach (SkillVo skillVo2 in SkillManager.Instance.SkillDic.Values)
			{
				// Catalog entries outside 20000–39999 are never listed, even when their acttype
				// matches.
				if (skillVo2.acttype != curSelSkillType ||
                    skillVo2.skill_id < 20000 || skillVo2.skill_id > 39999 || list2.Contains(skillVo2.skill_id))
				{
					continue;
				}
				list2.Add(skillVo2.skill_id);
				list.Add(skillVo2);
			}
			foreach (SkillVo skillVo3 in list)
			{
				// Each row is a fresh SkillListItem HUD instance, parented under the table with
				// zero position and unit scale. UIDragScrollView makes dragging a row scroll the
				// list.
				SkillListItem component = ResourcesManager.Instance.InstantiateHUDObject("SkillListItem").GetComponent<SkillListItem>();
				Transform transform = ((Component)component).transform;
				((Component)component).gameObject.AddComponent<UIDragScrollView>().scrollView = scrollView;
				transform.parent = ((Component)listContent).transform;
				transform.localPosition = new Vector3(0f, 0f, 0f);
				transform.localScale = Vector3.one;
				component.SetData(skillVo3);
				((Component)component).gameObject.name = skillVo3.skill_id.ToString();
				((Component)component).GetComponent<UIEventListener>().onClick = OnSelSkill;
				// Fires only while nothing is selected, so it selects the first row built.
				if (selItem == null)
				{
					OnSelSkill(((Component)component).gameObject);
				}
				skillList.Add(component);
			}
			// Asks the UITable to lay out the new rows on its next update.
			listContent.repositionNow = true;
		}

		/// <summary>
		/// Handles replies to this window's own requests: 15303 for equip and upgrades, 30016 for
		/// buy and 30014 for a detail refresh. Replies to 30015 are ignored.
		/// </summary>
		private void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch (cmd)
			{
			default:
				// 15303 is matched inside the default branch rather than as its own case, and its
				// reply is read as SCMD15010.
				if (cmd == 15303)
				{
					SCMD15010 scmd15010 = (SCMD15010)data;
					// No sound plays for type 3, the value OnEquipSkill sends; other types play
					// sound 1139.
					if (scmd15010.type != 3)
					{
						AudioVO audioVoById = SoundsManager.Instance.GetAudioVoById(1139);
						AudioManager.Instance.PlaySound(audioVoById, base.gameObject);
					}
					foreach (SkillListItem skillListItem in skillList)
					{
						// Rows whose SkillVo id is zero are left as they are. The rest re-read
						// their data, and the selected row's detail is rebuilt afterwards.
						if (skillListItem.skillVo.id != 0)
						{
							skillListItem.ReFresh();
						}
					}
					if (selItem != null)
					{
						OnSelSkill(((Component)selItem).gameObject);
					}
				}
				break;
			case 30015:
				break;
			case 30016:
				AlertMessageTip(LanguageManager.Instance.GetValueByKey("BUY_GOODS_SUCCESS"));
				// After a purchase, the selected row is switched to the owned SkillVo with the
				// same skill_id, so later lookups by its id use the owned copy.
				foreach (SkillVo skillVo in SkillManager.Instance.PlayerSkillList.Values)
				{
					if (selItem.skillVo.skill_id != skillVo.skill_id)
					{
						continue;
					}
					selItem.skillVo = skillVo;
					selItem.ReFresh();
					ShowSkillDetail();
					break;
				}
				break;
			case 30014:
				if (selItem != null)
				{
					selItem.ReFresh();
				}
				ShowSkillDetail();
				break;
			}
		}

		private void OnBuySkill(GameObject obj)
		{
			// Buy sends skill_id with type 0 on command 30016, while the equip and upgrade
			// requests below send the owned id on 15303.
			if (selSkill != null)
			{
				CCMD15303 ccmd15303 = new CCMD15303();
				ccmd15303.id = selSkill.skill_id;
				ccmd15303.type = 0;
				
				SendDataToServer(30016, ccmd15303);
			}
		}

		private void OnEquipSkill(GameObject obj)
		{
			if (selSkill != null)
			{
				CCMD15303 ccmd15303 = new CCMD15303();
				ccmd15303.id = selSkill.id;
				ccmd15303.type = 3;
				SendDataToServer(15303, ccmd15303);
			}
		}

		private void OnGradeSkill(GameObject obj)
		{
			if (selSkill != null)
			{
				// Single-level upgrade request, type 2.
				CCMD15303 ccmd15303 = new CCMD15303();
				ccmd15303.id = selSkill.id;
				ccmd15303.type = 2;
				SendDataToServer(15303, ccmd15303);
			}
		}

		private void OneKeyUpdateSkill(GameObject obj)
		{
			if (selSkill != null)
			{
				// One-key upgrade request, type 1; its displayed cost is the txtNeedGold2 total
				// from ShowSkillDetail.
				CCMD15303 ccmd15303 = new CCMD15303();
				ccmd15303.id = selSkill.id;
				ccmd15303.type = 1;
				SendDataToServer(15303, ccmd15303);
			}
		}

		/// <summary>
		/// Moves the highlight from the previous row to go's row and rebuilds the detail panel; go
		/// must carry a SkillListItem.
		/// </summary>
		private void OnSelSkill(GameObject go)
		{
			if (selItem != null)
			{
				selItem.SetSelect(false);
			}
			selItem = go.GetComponent<SkillListItem>();
			ShowSkillDetail();
			selItem.SetSelect(true);
		}

		private void StartDrag()
		{
			if (dragItem != null)
			{
				((Behaviour)dragItem).enabled = true;
			}
		}

		private void changeSkill(int skillid, Vector3 vec3)
		{
			UITexture uITexture = null;
			// Every slot within 0.2 world units of vec3 on both x and y gets the fixed texture
			// icon_skill_3. z is ignored, and more than one slot can match.
			for (int i = 0; i < skillIcons.Count; i++)
			{
				uITexture = skillIcons[i];
				Vector3 vector3 = vec3 - uITexture.transform.position;
				if (Math.Abs(vector3.x) <= 0.2 && Math.Abs(vector3.y) <= 0.2)
				{
					uITexture.mainTexture = ResourcesManager.Instance.LoadGoodsIcon("icon_skill_3");
				}
			}
		}

		private void ShowSkillDetail()
		{
			if (selItem == null)
			{
				return;
			}
			((Component)btnUpgrd).gameObject.SetActive(false);
			((Component)btnOneKeyUpgrade).gameObject.SetActive(false);
			((Component)btnUnEquip).gameObject.SetActive(false);
			((Component)btnBuy).gameObject.SetActive(false);
			((Component)btnEquip).gameObject.SetActive(false);
			needGold.SetActive(false);
			needCash.SetActive(false);
			// Owned lookup by the row's id. A null result means the player lacks the skill, so the
			// row's catalog SkillVo is shown with only the buy button.
			selSkill = SkillManager.Instance.GetPlayerSkillById(selItem.skillVo.id);
			bool flag = false;
			if (selSkill != null)
			{
				flag = true;
			}
			else
			{
				selSkill = selItem.skillVo;
			}
			if (selSkill != null)
			{
				// levVO is reused, first for the current level, then for the next level, then for
				// each level in the one-key loop, so the labels must be filled in this order.
				levVO = SkillManager.Instance.GetLevelVo(selSkill, selSkill.level);
				labName.text = selSkill.name;
				// [34a4e0]…[-] are NGUI colour tags: current-level values use this blue,
				// next-level values use [33cc00] green.
				txtNowLV.text = LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_LEVEL") + "[34a4e0]" + selSkill.level + "[-]";
				txtNowCD.text = ((levVO == null) ? string.Empty : (LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_CD_TIME") + "[34a4e0]" + levVO.cd + "[-]"));
				labNowDes.text = ((levVO == null) ? string.Empty : levVO.deatil);
				levVO = SkillManager.Instance.GetLevelVo(selSkill, selSkill.nextLevel);
				txtNextLV.text = LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_LEVEL") + "[33cc00]" + selSkill.nextLevel + "[-]";
				txtNextCD.text = ((levVO == null) ? string.Empty : (LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_CD_TIME") + "[33cc00]" + levVO.cd + "[-]"));
				labNextDes.text = ((levVO == null) ? string.Empty : levVO.deatil);
				// If there is no data for the next level, the needed level and gold show 0.
				txtNeedLV.text = ((levVO == null) ? "0" : levVO.playerLevel.ToString());
				txtNeedGold.text = ((levVO == null) ? "0" : levVO.gold.ToString());
				txtNeedGold2.text = txtNeedGold.text;
				// Sums the one-key cost for every level from the skill's level up to the role
				// level, at least 1 per level. For example, skill level 1 with role level 3 reads
				// the LevelVo for levels 2 and 3 and adds both. If the skill is already at or
				// above the role level, txtNeedGold2 keeps the single-level gold.
				int num = 0;
				for (int i = selSkill.level; i < RoleManager.Instance.roleBaseInfo.level; i++)
				{
					levVO = SkillManager.Instance.GetLevelVo(selSkill, i + 1);
					if (levVO != null)
					{
						int num2 = Mathf.CeilToInt(levVO.gold / 100);
						num2 = ((num2 >= 1) ? num2 : 1);
						num += num2;
						txtNeedGold2.text = num.ToString();
					}
				}
				if (flag)
				{
					// Status 1 shows unequip, upgrade and one-key upgrade with both costs. Any
					// other owned status shows only equip, relabelled with LABEL9.
					if (selSkill.status == 1)
					{
						((Component)btnEquip).gameObject.SetActive(false);
						((Component)btnUnEquip).gameObject.SetActive(true);
						needGold.SetActive(true);
						needCash.SetActive(true);
						((Component)btnUpgrd).gameObject.SetActive(true);
						((Component)btnOneKeyUpgrade).gameObject.SetActive(true);
					}
					else
					{
						((Component)btnEquip).gameObject.SetActive(true);
						((Component)((Component)btnEquip).transform.FindChild("labeNxt")).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL9");
					}
				}
				else
				{
					((Component)btnBuy).gameObject.SetActive(true);
				}
			}
		}

        /// <summary>
        /// Undoes both registrations from initUI before closing; without this, a closed window
        /// keeps receiving server replies and skill changes.
        /// </summary>
        public override void OnClose(GameObject button)
        {
            NetManager instance = NetManager.Instance;
            instance.OnReceiveServerData = (ReceiveNetWorkData)Delegate.Remove(instance.OnReceiveServerData, new ReceiveNetWorkData(OnReceiveServerData));
            delegateskill.RemoveChangeFun(new DelegateSkill.DelegateChangeSkill(changeSkill));
            delegateskill = null;

            if(isOpenInHome)
                ((BralaVio.FightCorpse.Scene.HomeScene)SceneManager.Instance.CurrentSence).PlayPosition(false);

            base.OnClose(button);
        }
    }
}
