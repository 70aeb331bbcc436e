/*
 * Election swipe unit that keeps a reference to a unit frame.
 */
using UnityEngine;

public class UIObjElectionSwipeUnit : UICommonObjSwipeUnit
{
	public UIObjElectionUnitFrame frame;
}
