/*
 * Drop target that accepts election swipe units and holds a unit ID and a reference to a swipe
 * object.
 */
using UnityEngine;

/// <summary>
/// ドロップターゲット用オブジェクト
/// </summary>
public class UIObjElectionUnitFrame : UICommonObjDropTargetBase<UIObjElectionSwipeUnit>
{
	public UICommonObjSwipeUnit swipeObj;
	public int unitId;
}
