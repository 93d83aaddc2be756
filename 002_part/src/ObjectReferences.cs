/*
 * Lazily loads and caches assets from Resources for the game's windows, battle view and shared UI,
 * with one static field and one getter per asset. Each getter loads on first access and keeps the
 * result in its field, so later reads reuse the same object without calling Resources again. Most
 * loads pass a component type, so Resources.Load returns only an object of that type found at the
 * path. Five (SelectObj, ShineObj, ObjText, DoneObj and CantUseObj) load untyped. If a load
 * returns null, the field stays null and the next read tries again.
 */
using UnityEngine;

/// <summary>
/// Static class, so every caller shares the same cache for as long as the assembly is loaded;
/// nothing in it ever sets a field back to null.
/// </summary>
public static class ObjectReferences{

	/// <summary>
	/// Each backing field starts null, and null is the only signal that its asset still needs
	/// loading.
	/// </summary>
	static Object _GashaponDetailObj = null;
	public static Object g_GashaponDetailObj{
		get{
			// This uses UnityEngine.Object's overloaded ==, which also treats a destroyed object
			// as null, so a cached asset that was destroyed is loaded again on the next read.
			if(_GashaponDetailObj == null){
				// Typed load: if nothing of type GashaponDetailObj exists at this path, the result
				// is null and the getter retries on every access.
				_GashaponDetailObj = Resources.Load("ResGUI/GashaponWnd/GashaponDetailObj",typeof(GashaponDetailObj));
			}
			// Qualifying with the class name reads the same static field that was checked above.
			return ObjectReferences._GashaponDetailObj;
		}
	}
	static Object _GashaponObj = null;
	public static Object g_GashaponObj{
		get{
			if(_GashaponObj == null){
				// GashaponObj, GashaponDetailObj and GashaponInfo all come from the GashaponWnd
				// folder but are cached independently.
				_GashaponObj = Resources.Load("ResGUI/GashaponWnd/GashaponObj",typeof(GashaponObj));
			}
			return ObjectReferences._GashaponObj;
		}
	}

	static Object _GashaponInfo = null;
	public static Object g_GashaponInfo{
		get{
			if(_GashaponInfo == null){
				_GashaponInfo = Resources.Load("ResGUI/GashaponWnd/GashaponInfo",typeof(GashaponInfo));
			}
			return ObjectReferences._GashaponInfo;
		}
	}
	static Object _BannerIndexObj = null;
	public static Object g_BannerIndexObj{
		get{
			if(_BannerIndexObj == null){
				// The asset and type are both BannerIndex, from the BannerObj folder, even though
				// the property is named g_BannerIndexObj.
				_BannerIndexObj = Resources.Load("ResGUI/BannerObj/BannerIndex",typeof(BannerIndex));
			}
			return ObjectReferences._BannerIndexObj;
		}
	}

	static Object _ActivityTaskObj = null;
	public static Object g_ActivityTaskObj{
		get{
			if(_ActivityTaskObj == null){
				// Task and activity assets share the ActivityWnd folder, but each has its own
				// field, so loading one never loads the other.
				_ActivityTaskObj = Resources.Load("ResGUI/ActivityWnd/ActivityTaskObj",typeof(ActivityTaskObj));  
			}
			return ObjectReferences._ActivityTaskObj;
		}
	}  

	static Object _ActivityObj = null;
	public static Object g_ActivityObj{
		get{
			if(_ActivityObj == null){
				_ActivityObj = Resources.Load("ResGUI/ActivityWnd/ActivityObj",typeof(ActivityObj));
			}
			return ObjectReferences._ActivityObj;
		}
	}   
	
	static Object _AnnObj = null;
	public static Object g_AnnObj{
		get{
			if(_AnnObj == null){
				_AnnObj = Resources.Load("ResGUI/AnnouncementWnd/AnnObj",typeof(AnnObj));
			}
			return ObjectReferences._AnnObj;
		}
	}   
	
	static Object _ApItem = null;
	public static Object g_ApItem{
		get{
			if(_ApItem == null){
				_ApItem = Resources.Load("ResGUI/ApWnd/ApItem",typeof(ApItem));
			}
			return ObjectReferences._ApItem;
		}
	}   
	
	static Object _Mech = null;
	public static Object g_Mech{
		get{
			if(_Mech == null){
				// Mech comes from BattleWnd; g_MechObj further down is a separate asset and type
				// from MechWnd.
				_Mech = Resources.Load("ResGUI/BattleWnd/Mech",typeof(Mech));
			}
			return ObjectReferences._Mech;
		}
	}   

	static Object _QuestObj = null;
	public static Object g_QuestObj{
		get{
			if(_QuestObj == null){
				_QuestObj = Resources.Load("ResGUI/QuestWnd/QuestObj",typeof(QuestObj));
			}
			return ObjectReferences._QuestObj;
		}
	}   
	
	static Object _DamageObj = null;
	public static Object g_DamageObj{
		get{
			if(_DamageObj == null){
				// DamageObj shares the BattleWnd folder with Mech, UnitObj, MapBall and
				// SoldierUnit.
				_DamageObj = Resources.Load("ResGUI/BattleWnd/DamageObj",typeof(DamageObj));
			}
			return ObjectReferences._DamageObj;
		}
	}   
	
	static Object _FBFriendObj = null;
	public static Object g_FBFriendObj{
		get{
			if(_FBFriendObj == null){
				_FBFriendObj = Resources.Load("ResGUI/FBFriendWnd/FBFriendObj",typeof(FBFriendObj));
			}
			return ObjectReferences._FBFriendObj;
		}
	}   

	static Object _Obj = null;
	public static Object g_Obj{
		get{
			if(_Obj == null){
				// Loads from the shared UI folder, which also holds most of the untyped loads
				// further down.
				_Obj = Resources.Load("ResGUI/UI/Obj",typeof(Obj));
			}
			return ObjectReferences._Obj;
		}
	}   
	
	static Object _GetTipObj = null;
	public static Object g_GetTipObj{
		get{
			if(_GetTipObj == null){
				_GetTipObj = Resources.Load("ResGUI/GetTipWnd/GetTipObj",typeof(GetTipObj));
			}
			return ObjectReferences._GetTipObj;
		}
	}   

	static Object _RankObj = null;
	public static Object g_RankObj{
		get{
			if(_RankObj == null){
				_RankObj = Resources.Load("ResGUI/RankingWnd/RankObj",typeof(RankObj));
			}
			return ObjectReferences._RankObj;
		}
	}
    
	static Object _SoldierObj = null;
	public static Object g_SoldierObj{
		get{
			if(_SoldierObj == null){
				// SoldierObj and SoldierSkill load from the shared UI folder, not from SoldierWnd,
				// where SoldierChoiceObj is found.
				_SoldierObj = Resources.Load("ResGUI/UI/SoldierObj",typeof(SoldierObj));
			}
			return ObjectReferences._SoldierObj;
		}
	}   
	
	static Object _SoldierSkill = null;
	public static Object g_SoldierSkill{
		get{
			if(_SoldierSkill == null){
				_SoldierSkill = Resources.Load("ResGUI/UI/SoldierSkill",typeof(SoldierSkill));
			}
			return ObjectReferences._SoldierSkill;
		}
	}   

	static Object _ReturnBtn = null;
	public static Object g_ReturnBtn{
		get{
			if(_ReturnBtn == null){
				// ReturnBtn.Create passes this object to CreateObj each time it builds a return
				// button.
				_ReturnBtn = Resources.Load("ResGUI/UI/ReturnBtn",typeof(ReturnBtn));
			}
			return ObjectReferences._ReturnBtn;
		}
	}   
	
	static Object _DesignObj = null;
	public static Object g_DesignObj{
		get{
			if(_DesignObj == null){
				_DesignObj = Resources.Load("ResGUI/ComposeWnd/DesignObj",typeof(DesignObj));
			}
			return ObjectReferences._DesignObj;
		}
	}   
	
	static Object _ComposeMaterialObj = null;
	public static Object g_ComposeMaterialObj{
		get{
			if(_ComposeMaterialObj == null){
				_ComposeMaterialObj = Resources.Load("ResGUI/ComposeWnd/ComposeMaterialObj",typeof(ComposeMaterialObj));
			}
			return ObjectReferences._ComposeMaterialObj;
		}
	}   
	
	static Object _PopupBtnObj = null;
	public static Object g_PopupBtnObj{
		get{
			if(_PopupBtnObj == null){
				// The property and field carry an Obj suffix, but the asset and type are both
				// PopupBtn.
				_PopupBtnObj = Resources.Load("ResGUI/MainWnd/PopupBtn",typeof(PopupBtn));
			}
			return ObjectReferences._PopupBtnObj;
		}
	}   

	static Object _NpcObj = null;
	public static Object g_NpcObj{
		get{
			if(_NpcObj == null){
				// Likewise, the asset and type here are both named Npc.
				_NpcObj = Resources.Load("ResGUI/UI/Npc",typeof(Npc));
			}
			return ObjectReferences._NpcObj;
		}
	}   

	static Object _SelectObj =null;
	public static Object g_SelectObj{
		get{
			if(_SelectObj == null){
				// Untyped load, so whatever object is found first at the path is cached. Selector
				// instantiates it and casts the clone with as GameObject, so it must be a
				// GameObject for that cast to succeed.
				_SelectObj = Resources.Load("ResGUI/UI/SelectObj");
			}
			return ObjectReferences._SelectObj;
		}
	}

	static Object _ShineObj = null;
	public static Object g_ShineObj{
		get{
			if(_ShineObj == null){
				// Untyped as well. Shiner instantiates it and casts the clone to GameObject in the
				// same way.
				_ShineObj = Resources.Load("ResGUI/UI/ShineObj");
			}
			return ObjectReferences._ShineObj;
		}
	}
	
	static Object _ObjText = null;
	public static Object g_ObjText{
		get{
			if(_ObjText == null){
				// Untyped, like the loads around it, so the cached object's type is whatever the
				// asset at this path is.
				_ObjText = Resources.Load("ResGUI/UI/ObjText");
			}
			return ObjectReferences._ObjText;
		}
	}

	static Object _DoneObj = null;
	public static Object g_DoneObj{
		get{
			if(_DoneObj == null){
				_DoneObj = Resources.Load("ResGUI/UI/DoneObj");
			}
			return ObjectReferences._DoneObj;
		}
	}
	
	static Object _CantUseObj = null;
	public static Object g_CantUseObj{
		get{
			if(_CantUseObj == null){
				_CantUseObj = Resources.Load("ResGUI/UI/CantUseObj");
			}
			return ObjectReferences._CantUseObj;
		}
	}

	static Object _ExchangeObj = null;
	public static Object g_ExchangeObj{
		get{
			if(_ExchangeObj == null){
				_ExchangeObj = Resources.Load("ResGUI/ExchangeWnd/ExchangeObj",typeof(ExchangeObj));
			}
			return ObjectReferences._ExchangeObj;
		}
	}

	static Object _GiftObj = null;
	public static Object g_GiftObj{
		get{
			if(_GiftObj == null){
				_GiftObj = Resources.Load("ResGUI/GiftBoxWnd/GiftObj",typeof(GiftObj));
			}
			return ObjectReferences._GiftObj;
		}
	}

	static Object _MachineObj = null;
	public static Object g_MachineObj{
		get{
			if(_MachineObj == null){
				_MachineObj = Resources.Load("ResGUI/MakeItemWnd/MachineObj",typeof(MachineObj));
			}
			return ObjectReferences._MachineObj;
		}
	} 

	static Object _SettingObj = null;
	public static Object g_SettingObj
	{
		get
		{
			if (_SettingObj == null)
			{
				_SettingObj = Resources.Load("ResGUI/SettingWnd/SettingObj", typeof(SettingObj));
			}
			return ObjectReferences._SettingObj;
		}
	}

	static Object _BuyCoinObj = null;
	public static Object g_BuyCoinObj{
		get{
			if(_BuyCoinObj == null){
				_BuyCoinObj = Resources.Load("ResGUI/BuyCoinWnd/BuyCoinObj",typeof(BuyCoinObj));
			}
			return ObjectReferences._BuyCoinObj;
		}
	} 

	static Object _FriendObj = null;
	public static Object g_FriendObj{
		get{
			if(_FriendObj == null){
				// FriendObj, FriendInviteObj and FriendInviteRandomObj are three FriendWnd assets
				// with three separate cache fields.
				_FriendObj = Resources.Load("ResGUI/FriendWnd/FriendObj",typeof(FriendObj));
			}
			return ObjectReferences._FriendObj;
		}
	} 

	static Object _FriendInviteObj = null;
	public static Object g_FriendInviteObj{
		get{
			if(_FriendInviteObj == null){
				_FriendInviteObj = Resources.Load("ResGUI/FriendWnd/FriendInviteObj",typeof(FriendInviteObj));
			}
			return ObjectReferences._FriendInviteObj;
		}
	}

	static Object _FriendInviteRandomObj = null;
	public static Object g_FriendInviteRandomObj{
		get{
			if(_FriendInviteRandomObj == null){
				_FriendInviteRandomObj = Resources.Load("ResGUI/FriendWnd/FriendInviteRandomObj",typeof(FriendInviteRandomObj));
			}
			return ObjectReferences._FriendInviteRandomObj;
		}
	}

	static Object _UnitObj = null;
	public static Object g_UnitObj{
		get{
			if(_UnitObj == null){
				_UnitObj = Resources.Load("ResGUI/BattleWnd/UnitObj",typeof(UnitObj));
			}
			return ObjectReferences._UnitObj;
		}
	} 

	static Object _MapBall = null;
	public static Object g_MapBall{
		get{
			if(_MapBall == null){
				_MapBall = Resources.Load("ResGUI/BattleWnd/MapBall",typeof(MapBall));
			}
			return ObjectReferences._MapBall;
		}
	}

	static Object _TeamUnit = null;
	public static Object g_TeamUnit{
		get{
			if(_TeamUnit == null){
				// TeamUnit and TeamUnitGroup come from EquipWnd, and each is typed to its own
				// component.
				_TeamUnit = Resources.Load("ResGUI/EquipWnd/TeamUnit",typeof(TeamUnit));
			}
			return ObjectReferences._TeamUnit;
		}
	}

	static Object _TeamUnitGroup = null;
	public static Object g_TeamUnitGroup{
		get{
			if(_TeamUnitGroup == null){
				_TeamUnitGroup = Resources.Load("ResGUI/EquipWnd/TeamUnitGroup",typeof(TeamUnitGroup));
			}
			return ObjectReferences._TeamUnitGroup;
		}
	}
	
	static Object _MechObj = null;
	public static Object g_MechObj{
		get{
			if(_MechObj == null){
				_MechObj = Resources.Load("ResGUI/MechWnd/MechObj",typeof(MechObj));
			}
			return ObjectReferences._MechObj;
		}
	}

	static Object _SetMechObj = null;
	public static Object g_SetMechObj{
		get{
			if(_SetMechObj == null){
				// The type passed is SetMechobj, with a lower-case o, while the asset name is
				// SetMechObj.
				_SetMechObj = Resources.Load("ResGUI/MechWnd/SetMechObj",typeof(SetMechobj));
			}
			return ObjectReferences._SetMechObj;
		}
	}
	
	static Object _SoldierChoiceObj = null;
	public static Object g_SoldierChoiceObj{
		get{
			if(_SoldierChoiceObj == null){
				_SoldierChoiceObj = Resources.Load("ResGUI/SoldierWnd/SoldierChoiceObj",typeof(SoldierChoiceObj));
			}
			return ObjectReferences._SoldierChoiceObj;
		}
	}

	static Object _WndTypeObj = null;
	public static Object g_WndTypeObj{
		get{
			if(_WndTypeObj == null){
				// WndTypeObj and WndNeedTypeObj load from the shared UI folder, each typed to the
				// component of the same name.
				_WndTypeObj = Resources.Load("ResGUI/UI/WndTypeObj",typeof(WndTypeObj));
			}
			return ObjectReferences._WndTypeObj;
		}
	}

	static Object _WndNeedTypeObj = null;
	public static Object g_WndNeedTypeObj{
		get{
			if(_WndNeedTypeObj == null){
				_WndNeedTypeObj = Resources.Load("ResGUI/UI/WndNeedTypeObj",typeof(WndNeedTypeObj));
			}
			return ObjectReferences._WndNeedTypeObj;
		}
	}

	static Object _SoldierUnitObj = null;
	public static Object g_SoldierUnitObj{
		get{
			if(_SoldierUnitObj == null){
				// The property is g_SoldierUnitObj, but the asset and type are SoldierUnit from
				// BattleWnd, which is separate from g_SoldierObj in the UI folder.
				_SoldierUnitObj = Resources.Load("ResGUI/BattleWnd/SoldierUnit",typeof(SoldierUnit));
			}
			return ObjectReferences._SoldierUnitObj;
		}
	}

	static Object _BeginerLabelObj = null;
	public static Object g_BeginerLabelObj{
		get{
			if(_BeginerLabelObj == null){
				_BeginerLabelObj = Resources.Load("ResGUI/BeginerWnd/BeginerLabelObj",typeof(BeginerLabelObj));
			}
			return ObjectReferences._BeginerLabelObj;
		}
	}

	static Object _TechArea = null;
	public static Object g_TechArea{
		get{
			if(_TechArea == null){
				// Like every getter here, this returns null for as long as nothing of type
				// TechArea can be loaded from the path, so callers must handle that case.
				_TechArea = Resources.Load("ResGUI/TechWnd/TechArea",typeof(TechArea));
			}
			return ObjectReferences._TechArea;
		}
	}
}
