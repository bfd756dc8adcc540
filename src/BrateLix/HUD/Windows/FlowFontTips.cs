/*
 * Floating text tip. Show sets the label, moves the window to local z -350 and destroys it after
 * the given time. FixedUpdate keeps the panel depth at 999 or above.
 */
using UnityEngine;
using Phantom;
using BrateLix;
using BrateLix.Scene;
using BrateLix.Resources;
namespace BrateLix.HUD.Windows
{
    public class FlowFontTips : BaseWindow
    {
        //显示内容
        public UILabel labMsg;

        //飘字面板
        public UIPanel mPanel;
        public override void OnStart()
        {
            base.OnStart();//把本面板放在最上面
            NGUITools.BringForward(gameObject);
        }
        /// <summary>
        /// 被调用显示飘字
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="time"></param>
        public  void Show(string msg, float time, float range)
        {
            labMsg.text = msg;
            Vector3 pos = transform.localPosition;
            pos.z = -350;
            transform.localPosition = pos;
            // OnFinished removes the whole tip object through ResourcesManager when the time is
            // up.
            Invoke("OnFinished", time);
        }

        void FixedUpdate()
        {
            // Raises depth back to 999 whenever something lowers it below that; higher values are
            // left alone.
            if (mPanel.depth < 999)
            {
                mPanel.depth = 999;
            }
        }
        void OnFinished()
        {
            ResourcesManager.Instance.DestoryGameObject(gameObject);
        }


    }
}
