/*
 * Modal quantity prompt. Initialize localizes the captions and wires the buttons, and ShowData
 * stores an equipment item and shows the allowed range 1 to item.num. OK validates the typed
 * number, passes it to OnSelNumDelegateEvent and closes. ShowData must run before OK, because the
 * upper bound comes from the stored item.
 */
namespace BrateLix.HUD.Windows
{
	using System;
	using UnityEngine;
	using BralaVio.FightCorpse.Common;
    using BralaVio.FightCorpse.VO.Equip;


	public class InPutNumWin : BaseWindow
	{
		public SelNumDelegateEvent OnSelNumDelegateEvent;
		public UILabel Messsage;
		public GameObject OKBtn;
		public GameObject CancleBtn;//取消按钮

		private AlertMessageType _type;

        EquipVO equipVO;

        public UIInput txtNum;
        public UILabel labLimit;

		public InPutNumWin()
		{
			isModle = true;
		}

		public override void Initialize()
		{
			transform.FindChild("Anchor/CancleBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_88");
            //Translate the messages
            transform.FindChild("Anchor/labMessage").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_89");
			transform.FindChild("Anchor/OkBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_90");
			CancleBtn.gameObject.AddComponent<UIEventListener>().onClick = OnClose;
			OKBtn.gameObject.AddComponent<UIEventListener>().onClick = OnOK;
		}
        /// <summary>
        /// 显示数据
        /// </summary>
        /// <param name="item"></param>
        public void ShowData(EquipVO item)
        {
            equipVO = item;
            txtNum.value = "1";
            labLimit.text = "1-" + equipVO.num;
        }

        public void OnOK(GameObject button)
        {
            int num;
            // Non-numeric text or a value below 1 is rejected. For example, with num 5, "0" or
            // "abc" gives the invalid-input alert, and "7" gives the max alert with # replaced by
            // 5. "3" passes 3 to the callback.
            if (!int.TryParse(txtNum.value.Trim(), out num) || num < 1) {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("ILLGAL_INPUT"));
                return;
            }
            if (num > equipVO.num)
            {
                string str=LanguageManager.Instance.GetValueByKey("SALE_MAX_NUM");
                str = str.Replace("#",equipVO.num.ToString());
                AlertMessageTip(str);
                return;
            }

            if (OnSelNumDelegateEvent != null) {
                OnSelNumDelegateEvent(num);
            }
          
            Close();
        }
    
	}
}
