/*
 * Modal prompt whose Show sets the text, stores the OK callback, hides Cancel unless it is asked
 * for, and rebinds both buttons. OK closes first, then runs the callback.
 */
using UnityEngine;

namespace BrateLix.HUD.Windows
{
    /// <summary>
    /// 提示框：确定(和取消)
    /// </summary>
    public class AlertWindow : BaseWindow
    {
        public UILabel labMessage;
        public GameObject btnOK;
        public GameObject btnCancel;

        public AlertWindow()
        {
            isModle = true;
        }

        public void Show(AlertMessageType type, string msg, DelegateEvent onOKEvent)
        {
            labMessage.text = msg;
            OnOKEvent = onOKEvent;
            btnCancel.SetActive(type == AlertMessageType.OKAndCancel);
            UIEventListener.Get(btnOK).onClick = OnOK;
            UIEventListener.Get(btnCancel).onClick = OnClose;
        }

        private void OnOK(GameObject button)
        {
            // Read into a local before Close(true), so the call does not depend on what Close does
            // to OnOKEvent.
            DelegateEvent onOK = OnOKEvent;
            Close(true);
            if (onOK != null)
            {
                onOK();
            }
        }
    }
}
