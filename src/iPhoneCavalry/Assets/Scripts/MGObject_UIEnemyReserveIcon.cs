using UnityEngine;

public class MGObject_UIEnemyReserveIcon : MGObject_UIUnitIconBase {

	// Use this for initialization
	protected override void Init () {
		return;
	}
}
