/*
 * Login account data (numeric id, account key and nickname), held by RoleManager.AccountInfo.
 */
namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 登录账号信息（RoleManager.AccountInfo）
    /// </summary>
    public class AccountInfoVo
    {
        public int accId;
        public string accountkey = string.Empty;
        public string nickName = string.Empty;
    }
}
