/*
 * Collects a role name and passes it on. OnCreate trims the input and shows the CREATE_RLOE_FAILED
 * tip when it is empty; otherwise it builds a BaseRoleVo with career 1 and sex 1 and hands it to
 * OnCreateRoleDelegateEvent. The window sends nothing itself, so with no listener assigned a valid
 * name is dropped without notice.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Role;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 创建角色：输入角色名后创建
    /// </summary>
    public class CreateRoleWindow : BaseWindow
    {
        public delegate void CreateRoleDelegateEvent(BaseRoleVo roleInfo);

        //默认职业与性别
        private const int DEFAULT_CAREER = 1;
        private const int DEFAULT_SEX = 1;

        public UIInput txtName;
        public GameObject btnCreate;

        [HideInInspector]
        public CreateRoleDelegateEvent OnCreateRoleDelegateEvent;

        public override void Initialize()
        {
            UIEventListener.Get(btnCreate).onClick = OnCreate;
        }

        private void OnCreate(GameObject button)
        {
            string roleName = txtName.value.Trim();
            // A name made only of whitespace counts as empty after Trim.
            if (roleName == string.Empty)
            {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("CREATE_RLOE_FAILED"));
                return;
            }
            BaseRoleVo roleInfo = new BaseRoleVo();
            roleInfo.Name = roleName;
            roleInfo.Career = DEFAULT_CAREER;
            roleInfo.Sex = DEFAULT_SEX;
            if (OnCreateRoleDelegateEvent != null)
            {
                OnCreateRoleDelegateEvent(roleInfo);
            }
        }
    }
}
