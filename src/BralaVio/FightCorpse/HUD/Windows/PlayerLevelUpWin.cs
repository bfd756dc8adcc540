/*
 * Shows the level-up popup. Initialize sets the effect's render queue, localizes the title, button
 * and message labels, runs the base setup and plays a sound from SoundsManager. ShowData fills the
 * old and new levels with their energy values from the level table, empties the message label and
 * asks OpenFunctionManager to check whether any functions have newly opened.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using UnityEngine;
    using GameBase.Config;
    using BrateLix.HUD.Windows;
    using GameBase.Resources;
    using BralaVio.FightCorpse.Common;
    using BralaVio.FightCorpse.Scene.Login;
    using BralaVio.FightCorpse.VO.GM;
    using BralaVio.FightCorpse.VO.Player;
    using BralaVio.FightCorpse.Audio;
    using BralaVio.FightCorpse.Scene.OpenFunction;

    public class PlayerLevelUpWin : BaseWindow
    {
        public UILabel labOldLevel = null;

        public UILabel labNewLevel = null;

        public UILabel labOldEneger = null;

        public UILabel labNewEneger = null;

        public UILabel labMsg = null;

        public GameObject effect;


        public override void Initialize()
        {
            // The effect's render queue is set before base.Initialize runs.
            SetEeffctRenderQueue(effect);
            transform.FindChild("Anchor/title").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_224");
            transform.FindChild("Anchor/btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_225");
            transform.FindChild("Anchor/msg/labMsg").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_226");
            base.Initialize();
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1162), gameObject);
        }

        /// <summary>
        /// Both level entries are used without null checks, so each level must exist in the level
        /// table.
        /// </summary>
        public void ShowData(int OldLevel, int NewLevel, string Msg)
        {
            PlayerLevelVO oldVO = EquipManager.Instance.GetPlayerLevelVO(OldLevel);
            PlayerLevelVO newVO = EquipManager.Instance.GetPlayerLevelVO(NewLevel);
            labOldLevel.text = "Lv." + OldLevel;
            labNewLevel.text = "Lv." + NewLevel;
            labOldEneger.text = LanguageManager.Instance.GetValueByKey("LEVELUP_WINDOW_ENERGY") + oldVO.energy;
            labNewEneger.text = LanguageManager.Instance.GetValueByKey("LEVELUP_WINDOW_ENERGY") + newVO.energy;
            labMsg.text = string.Empty;

            OpenFunctionManager.Instance.CheckNewFunctionOpen();
        }

        public override void OnShowAnimationEnd()
        {
            base.OnShowAnimationEnd();
        }
    }
}
