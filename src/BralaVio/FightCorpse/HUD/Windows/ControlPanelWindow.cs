/*
 * Battle HUD for a stage. PlayerShow binds the player bar, syncs the auto indicator and starts a
 * repeating one-second UpdateTime when the stage's MapCompleteTypeVO has a time limit. UpdateTime
 * counts lTime down, ends the game through NGameSence at zero and refreshes the objective label.
 * FixedUpdate drives the boss bar from the MonsterVo given to ShowBossBlood until its hp reaches
 * 0. Death and failure stop the timer. Player and TaskVo read the current scene each time, and
 * TaskVo's cast requires that scene to be an NGameSence.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 副本战斗面板：主角与BOSS血条、关卡目标与剩余时间、波次、试用武器、自动战斗
    /// </summary>
    public class ControlPanelWindow : BaseWindow
    {
        public PlayerInfoBar playerInfoBar;
        public GameObject bossBlood;
        public UISlider bossHpBar;
        public UILabel labBossName;
        public UILabel labTaskTip;
        public UILabel labTime;
        public UILabel labWave;
        public GameObject tryWeapon;
        public UITexture tryWeaponIcon;
        public GameObject btnAuto;
        public GameObject autoOn;

        private MonsterVo bossVo;

        public override void Initialize()
        {
            bossBlood.SetActive(false);
            tryWeapon.SetActive(false);
            labWave.text = string.Empty;
            labTime.text = string.Empty;
            UIEventListener.Get(btnAuto).onClick = OnAuto;
            UIEventListener.Get(tryWeapon).onClick = OnTryWeapon;
        }

        private PlayerCharacter Player
        {
            get { return SceneManager.Instance.CurrentSence.Player as PlayerCharacter; }
        }

        private MapCompleteTypeVO TaskVo
        {
            get { return ((NGameSence)SceneManager.Instance.CurrentSence).mapCompleteTypeVO; }
        }

        /// <summary>
        /// 主角出场：显示血条，开始关卡计时
        /// </summary>
        public void PlayerShow()
        {
            playerInfoBar.playerVo = RoleManager.Instance.roleBaseInfo;
            autoOn.SetActive(Player.isAutoFlight);
            //主角进入区域：自动战斗中则放开加主角时锁住的 AI
            if (Player.isAutoFlight)
            {
                Player.mPlayerAIController.UnLock();
            }
            UPdateTaskTip();
            // Cancelling before starting keeps repeated PlayerShow calls from stacking timers that
            // would each take a second off lTime.
            CancelInvoke("UpdateTime");
            if (TaskVo != null && TaskVo.time > 0)
            {
                // The first tick comes one second after this call, then one follows every second.
                InvokeRepeating("UpdateTime", 1f, 1f);
            }
        }

        public void ResetPlayerInfoBar()
        {
            playerInfoBar.HPBar.value = 1f;
        }

        private void UpdateTime()
        {
            //面板隐藏时（如竞技场）不计时
            if (!gameObject.activeInHierarchy)
            {
                // The tick is skipped rather than cancelled, so counting resumes from the same
                // value once the panel is active again.
                return;
            }
            MapCompleteTypeVO vo = TaskVo;
            vo.lTime -= 1;
            // Clamping to 0 and cancelling the invoke makes OnGameTimeEnd run only once.
            if (vo.lTime <= 0)
            {
                vo.lTime = 0;
                CancelInvoke("UpdateTime");
                ((NGameSence)SceneManager.Instance.CurrentSence).OnGameTimeEnd();
            }
            UPdateTaskTip();
        }

        /// <summary>
        /// 刷新关卡目标
        /// </summary>
        public void UPdateTaskTip()
        {
            MapCompleteTypeVO vo = TaskVo;
            if (vo == null)
            {
                return;
            }
            // Example: tip "Kill", curNum 3, objNum 10 shows "Kill 3/10"; with objNum 0 only the
            // tip is shown.
            labTaskTip.text = vo.objNum > 0 ? vo.tip + " " + vo.curNum + "/" + vo.objNum : vo.tip;
            if (vo.time > 0)
            {
                // Rounding up means 59.2 seconds left shows "01:00", and 125 shows "02:05".
                int second = Mathf.CeilToInt(vo.lTime);
                labTime.text = (second / 60).ToString("00") + ":" + (second % 60).ToString("00");
            }
        }

        /// <summary>
        /// 目标变化的提示效果
        /// </summary>
        public void StartUpdateTaskTipEffect()
        {
            // The label starts at 1.5 times its size and tweens back to normal in 0.5 seconds.
            labTaskTip.transform.localScale = Vector3.one * 1.5f;
            TweenScale.Begin(labTaskTip.gameObject, 0.5f, Vector3.one);
        }

        public void ShowWave(string msg)
        {
            labWave.text = msg;
        }

        public void ShowBossBlood(MonsterVo vo)
        {
            bossVo = vo;
            labBossName.text = vo.name;
            bossBlood.SetActive(true);
        }

        private void FixedUpdate()
        {
            if (bossVo == null)
            {
                return;
            }
            // The maxHp check avoids dividing by zero; e.g. hp 300 of maxHp 1200 sets the bar to
            // 0.25.
            bossHpBar.value = bossVo.maxHp > 0 ? (float)bossVo.hp / bossVo.maxHp : 0f;
            if (bossVo.hp <= 0)
            {
                // Dropping the reference stops the updates until ShowBossBlood is called for
                // another boss.
                bossVo = null;
                bossBlood.SetActive(false);
            }
        }

        public void ShowTryTempWeapon(WeaponDropVO vo)
        {
            tryWeaponIcon.mainTexture = vo.weaponVo.basic.goodsIcon();
            tryWeapon.SetActive(true);
        }

        /// <summary>
        /// 点试用武器：场景询问是否购买
        /// </summary>
        private void OnTryWeapon(GameObject button)
        {
            SceneManager.Instance.CurrentSence.CheckTryEquip();
        }

        private void OnAuto(GameObject button)
        {
            SceneManager.Instance.CurrentSence.SetAutoFlight(!Player.isAutoFlight);
        }

        public void SetAutoFlight(bool isAuto)
        {
            Player.SetAutoFlight(isAuto);
            autoOn.SetActive(isAuto);
        }

        /// <summary>
        /// 主角死亡：弹出复活
        /// </summary>
        public void OnPlayerDeath()
        {
            CancelInvoke("UpdateTime");
            ShowWindow("ReLifePanel");
        }

        /// <summary>
        /// 关卡失败：提示后回主城
        /// </summary>
        public void TaskFailed()
        {
            CancelInvoke("UpdateTime");
            AlertMessageBox(LanguageManager.Instance.GetValueByKey("TASK_FAILED"), SceneManager.Instance.EnterHomeScence);
        }
    }
}
