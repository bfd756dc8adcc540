/*
 * Runs the first guide stage. On load the scene either stays for the guide or, when CheckNewStep
 * reports step "1" as already passed, goes straight home. Monster spawning stays blocked until
 * ShowBoss sets isBossShowed. At stage end, SubmitFuben either lets the guide continue or marks
 * step "1" done and returns home.
 */
using BrateLix.Scene;
using BralaVio.FightCorpse.VO.Funciton;

namespace BralaVio.FightCorpse.Scene.NewStep
{
    /// <summary>
    /// 新手引导关（地图类型 5）：进关先播引导，引导点出 BOSS 后才开始刷怪，
    /// 打完接着播后面的引导，引导完成（步骤 "1"）回主城；主角不会被打死
    /// </summary>
    public class NewStepScene : NGameSence
    {
        /// <summary>新手引导的步骤，完成后记为完成</summary>
        public const string GUIDE_STEP = "1";
        public const int NEW_STEP_SCENE = 5;

        /// <summary>
        /// Gates StartShowMonster. Only ShowBoss sets it, and nothing in this class clears it.
        /// </summary>
        private bool isBossShowed;

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            _sceneType = NEW_STEP_SCENE;
            if (NewStepManager.Instance.CheckNewStep(GUIDE_STEP, false))
            {
                StoAllAI(true);
            }
            else
            {
                //已经完成过引导
                SceneManager.Instance.EnterHomeScence();
            }
        }

        /// <summary>
        /// 引导点出 BOSS 前不刷怪
        /// </summary>
        public override void StartShowMonster()
        {
            if (isBossShowed)
            {
                base.StartShowMonster();
            }
        }

        /// <summary>
        /// 引导：BOSS 出场，开始刷怪
        /// </summary>
        public void ShowBoss()
        {
            if (isBossShowed)
            {
                return;
            }
            // The flag must be set before StartShowMonster is called. Otherwise the override above
            // would swallow the call and no monsters would spawn.
            isBossShowed = true;
            StartShowMonster();
            StoAllAI(false);
        }

        /// <summary>
        /// 打完不结算，播后面的引导
        /// </summary>
        protected override void SubmitFuben()
        {
            // Unsubscribes itself first, so the delayed call runs once per subscription. When a
            // step after CurStep still checks as pending, nothing else happens and the guide
            // carries on in this scene.
            MainManager.Instance.OnDelayCallDelegateEvent -= SubmitFuben;
            NewStepVO next = NewStepManager.Instance.GetNextStepVO(NewStepManager.Instance.CurStep);
            if (next == null || !NewStepManager.Instance.CheckNewStep(next.key, false))
            {
                NewStepManager.Instance.SendNewStep(GUIDE_STEP);
                SceneManager.Instance.EnterHomeScence();
            }
        }
    }
}
