// Stand-in for the platform SDK's base class (namespace SDK): the login platform that
// PlatformManager would hold. Only the members PlatformManager calls; the game never creates one,
// so PlatformManager's _platfirm stays null and its calls answer "no platform".
namespace SDK
{
    public abstract class PlatformBase
    {
        /// <summary>The platform's user id.</summary>
        public string Id { get; protected set; }

        /// <summary>The platform's user name.</summary>
        public string Name { get; protected set; }

        public abstract void LoginOffLine();

        public abstract void LoginOnLine();

        public abstract void ChangeUser();
    }
}
