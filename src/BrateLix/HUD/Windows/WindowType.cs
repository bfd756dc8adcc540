/*
 * Holds the BaseWindow that BaseWindow.OnAwake links to its GameObject.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
namespace BrateLix.HUD.Windows
{
    /// <summary>
    /// 窗口类型
    /// </summary>
    public class WindowType : MonoBehaviour 
    {
    	public BaseWindow windowType;
    }
}
