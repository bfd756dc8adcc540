/*
 * Declares global callback signatures: loading text with a percent, an added MonsterVo or NPCVo, a
 * monster id, and connect results given as code, state and command.
 */
using BrateLix.Scene.VO;
using BrateLix.Net;

/// <summary>
/// 全局事件委托
/// </summary>
public delegate void DelegateEvent();
public delegate void LoadingSenceProgressDelegateEvent(string txtMessage, int percent);
public delegate void AddMonsterDelegateEvent(MonsterVo data);
public delegate void AddNPCDelegateEvent(NPCVo data);
public delegate void OnPlayerConjureDelegateEvent(MonsterVo data);
public delegate void RemoveMonsterDelegateEvent(int id);
public delegate void MonsterBeginDeathDelegateEvent(int id);
public delegate void ConnectDelegateEvent(int code, NETWOKR_CONNECT_STATE state, int cmd);
