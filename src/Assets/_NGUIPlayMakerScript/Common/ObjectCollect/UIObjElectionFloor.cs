/*
 * Drop target that accepts election swipe units and holds a floor ID and a reference to one swipe
 * unit.
 */
using UnityEngine;

/// <summary>
/// ドロップターゲット用オブジェクト
/// </summary>
public class UIObjElectionFloor : UICommonObjDropTargetBase<UIObjElectionSwipeUnit>
{
	public int floorId;
	public UIObjElectionSwipeUnit mountSwipeUnit;
}
