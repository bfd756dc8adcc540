/*
 * Gift-pack window that calls StoAllAI(true) on the current scene when it opens and
 * StoAllAI(false) when it closes, each before handing over to the base class.
 */
using BrateLix.HUD.Windows;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class BuyDaoJuWin : LiBaoBaseWin
    {
        public UILabel labTilte;

        public override void OnStart()
        {
            SceneManager.Instance.CurrentSence.StoAllAI(true);
            base.OnStart();
        }
        public override void OnClose(UnityEngine.GameObject button)
        {
            SceneManager.Instance.CurrentSence.StoAllAI(false);
            base.OnClose(button);
        }
    }
}
