/*
 * Runs the role-creation step of the login flow. When the scene loads it shows CreateRoleWindow
 * and hooks the window's create event. The chosen role is sent as command 10003. The server's
 * 10003 reply marks the account as a new user and sends login command 10000. A 10000 reply that
 * carries player info starts the heartbeat, flags the login, checks function unlocks and moves on
 * to the next scene.
 */
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BrateLix.Net.Command;
using BrateLix.Net;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BralaVio.FightCorpse.VO.Role;

namespace BralaVio.FightCorpse.Scene
{
    public class CreateRoleScene : GameScene
    {
        private CreateRoleWindow createRoleWindow;

        public CreateRoleScene() : base()
        {
        }
        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            createRoleWindow = ShowWindow("CreateRoleWindow").GetComponent<CreateRoleWindow>();
            // Plain assignment replaces any earlier handler, so only this scene reacts to the
            // window's create event.
            createRoleWindow.OnCreateRoleDelegateEvent = OnSendCreateRole;
        }
        private void DoLogin()
        {
            ShowLoading(true);
            CCMD10000 packet = new CCMD10000();
            // Login reads the same currentServer sn that role creation used, so both requests
            // target the same server.
            packet.accountkey = RoleManager.Instance.AccountInfo.accountkey;
            packet.sn = RoleManager.Instance.currentServer.sn;
            SendDataToServer((ushort)10000, packet);
        }
        public override void OnReceiveServerData(int cmd, global::BrateLix.Net.Command.BaseCommand data)
        {
            // Commands other than 10000 and 10003 are ignored here; each case casts the data to
            // its matching reply type.
            switch (cmd)
            {
                case 10003:
                    OnCreateRoleCallBack((SCMD10003)data);
                    break;
                case 10000:
                    OnLoginCallBack((SCMD10000)data);
                    break;
            }
        }
        private void OnLoginCallBack(SCMD10000 data)
        {
            // A reply without playerInfo leaves the scene unchanged.
            if (data.playerInfo != null)
            {
                // The default cloth is taken from the basic role config for the current career.
                RoleVO roleVo = RoleBasicConfig.Instance.GetBasicRoleById(RoleManager.Instance.roleBaseInfo.career);
                RoleManager.Instance.defCloth = roleVo.bodyUp.basicId;

                NetManager.Instance.RunHeartBeat(true);
                SceneManager.Instance.isLogin = true;
                OpenFunctionManager.Instance.CheckNewFunctionOpen();
                SceneManager.Instance.EnterNewStepScence();
            }
        }
        private void OnSendCreateRole(BaseRoleVo roleInfo)
        {
            ShowLoading(true);
            CCMD10003 packet = new CCMD10003();
            packet.serverSN = RoleManager.Instance.currentServer.sn;
            packet.accid = RoleManager.Instance.AccountInfo.accId;
            packet.accname = RoleManager.Instance.AccountInfo.nickName;
            packet.realm = roleInfo.Realm;
            packet.career = roleInfo.Career;
            packet.sex = roleInfo.Sex;
            packet.nickName = roleInfo.Name;
            packet.hair = roleInfo.hair;
            packet.face = roleInfo.face;
            SendDataToServer((ushort)10003, packet);
        }
        private void OnCreateRoleCallBack(SCMD10003 data)
        {
            ShowLoading(true);

            SCMDRoleList roleData = new SCMDRoleList();
            roleData.a_roleId = data.a_roleId;
            roleData.b_status = data.b_status;
            roleData.c0_realm = data.c0_realm;
            roleData.c1_Career = data.c1_Career;
            roleData.d_sex = data.d_sex;
            roleData.e_level = data.e_level;
            roleData.f_name = data.f_name;
            // Set before DoLogin, so the flag is already in place when the login reply arrives.
            NetManager.Instance.isNewUser = true;
            DoLogin();
        }
    }
}
