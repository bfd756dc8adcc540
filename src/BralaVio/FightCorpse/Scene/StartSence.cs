using UnityEngine;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// 开始场景：开始窗口、登录
    /// </summary>
    public class StartSence : GameScene
    {
        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            ShowWindow("StartWindow");
        }

        /// <summary>
        /// 点击开始游戏
        /// </summary>
        public void StartGameBtnClick(GameObject button)
        {
        }
    }
}
