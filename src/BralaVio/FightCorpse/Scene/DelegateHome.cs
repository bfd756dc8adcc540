/*
 * Keeps one shared multicast callback for the build-upgrade screen: listeners subscribe or
 * unsubscribe through the single instance, and RunUpBuild passes its flag to each subscriber in
 * the order they subscribed.
 */
namespace BralaVio.FightCorpse.Scene
{
    public class DelegateHome
    {
        //升级建造界面
        public delegate void UpgradeBuild(bool b);
        private UpgradeBuild upgradeBuilder;
        private static readonly DelegateHome _instance = new DelegateHome();

        public static DelegateHome Instance
        {
            get { return _instance; }
        }

        public void AddUpBuild(UpgradeBuild fun)
        {
            upgradeBuilder += fun;
        }

        public void RemoveUpBuild(UpgradeBuild fun)
        {
            upgradeBuilder -= fun;
        }

        public void RunUpBuild(bool b)
        {
            // With no subscribers the delegate is null, so this check skips the call instead of
            // throwing.
            if(upgradeBuilder!=null)
            {
                upgradeBuilder(b);
            }
        }

    }
}
