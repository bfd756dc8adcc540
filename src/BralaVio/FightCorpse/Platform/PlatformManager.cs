/*
 * A single shared instance forwards login, user-switch and user-identity calls to a platform
 * object and passes SDK login results on to subscribers. Each forwarding method does nothing, or
 * returns string.Empty, while that platform object is null.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Platform;
using SDK;
using BralaVio.FightCorpse.HUD;
using BralaVio.FightCorpse.HUD.Windows;

namespace BralaVio.FightCorpse.Platform
{
public class PlatformManager
{
    /// <summary>
    /// Created once by the static initializer; Instance always returns this same object.
    /// </summary>
    private static readonly PlatformManager _instance = new PlatformManager();
    public static PlatformManager Instance
    {
        get
        {
            return _instance;
        }
    }
  
    //平台类型
    private PlatformBase _platfirm;
    public delegate void SDKLoginDLG(bool islogin);
    private SDKLoginDLG _loginDLG;

    public void Add(GameObject obj)
    {
    }

    public void LoginOffLine()
    {
        if (_platfirm == null) return;

        _platfirm.LoginOffLine();
    }

    public void LoginOnLine()
    {
        if (_platfirm == null) return;

        _platfirm.LoginOnLine();
    }

    public void ChangeUser() 
    {
        if (_platfirm == null) return;

        _platfirm.ChangeUser();
    }

    public string GetUserID()
    {
        if (_platfirm == null) return string.Empty;

        return _platfirm.Id;
    }

    public string GetUserName()
    {
        if (_platfirm == null) return string.Empty;

        return _platfirm.Name;
    }
    /**
     * 管理登陆事件
     */ 
    public void AddSDKLogin(SDKLoginDLG fun)
    {
        // Null handlers are ignored. Adding the same handler twice makes it run twice, and each
        // RemoveSDKLogin call removes one occurrence.
        if (fun != null)
            _loginDLG += fun;
    }

    public void RemoveSDKLogin(SDKLoginDLG fun)
    {
        if (fun != null)
            _loginDLG -= fun;
    }

    /// <summary>
    /// Calls every registered handler with the login result, in the order they were added; with
    /// none registered nothing happens.
    /// </summary>
    public void RunSDKLogin(bool islogin)
    {
        if (_loginDLG != null)
            _loginDLG(islogin);
    }
}
}
