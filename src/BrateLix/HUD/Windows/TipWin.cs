/*
 * Window with isModle set that closes itself through Close() three seconds after it starts.
 */
using UnityEngine;
namespace BrateLix.HUD.Windows
{
    public class TipWin : BaseWindow
    {

        //消息信息
        public UILabel Messsage;

        public TipWin()
        {
            isModle = true;
        }

        public override void OnStart()
        {
            base.OnStart();
            Invoke("Close",3);
        }

    }
}
