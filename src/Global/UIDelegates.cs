/*
 * Declares UI callback signatures: item events pass an EquipVO, with a selected flag when
 * selecting; equipment-info updates pass a GoodsBasic, and server choice passes a ServerInfoVo;
 * the FuBen events pass a map id with a step, a CityVO with a MapVO, a MapVO alone or a model
 * number; the rest pass a number, a pressed flag, an isFrom flag or nothing.
 */
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO.Equip;

/// <summary>
/// 界面事件委托
/// </summary>
public delegate void ItemDelegateEvent(EquipVO item);
public delegate void ItemSelectDelegateEvent(EquipVO item, bool selected);
public delegate void CheckNoticeEvent();
public delegate void PlayPosAnimEnvet(bool isFrom);
public delegate void UpdateEquipEvent();
public delegate void UpdateEquipInfoEvent(GoodsBasic goodsBasic);
public delegate void OnServerSelDelegate(ServerInfoVo serverInfo);
public delegate void OnDoConllectDelegateEvent();
public delegate void StarFuBenDelegateEvent(int mapId, int step);
public delegate void OpenFuBenDelegateEvent(CityVO cityVO, MapVO mapVO);
public delegate void ClickFuBenListItemDelegateEvent(MapVO mapVO);
public delegate void SelFuBenModelDelegateEvent(int model);
public delegate void SelNumDelegateEvent(int num);
public delegate void MaterialComposeDelegateEvent();
public delegate void ClickButtonDelegateEvent();
public delegate void ButtonPressDelegateEvent(bool pressed);
