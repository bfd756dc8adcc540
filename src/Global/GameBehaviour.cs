/*
 * Unity base script whose private Awake and Start call the virtual OnAwake and OnStart, so
 * subclasses override those instead.
 */
using UnityEngine;

/// <summary>
/// 游戏脚本基类：Awake/Start 转给可重写的 OnAwake/OnStart
/// </summary>
public class GameBehaviour : MonoBehaviour
{
    private void Awake()
    {
        OnAwake();
    }

    private void Start()
    {
        OnStart();
    }

    public virtual void OnAwake()
    {
    }

    public virtual void OnStart()
    {
    }
}
