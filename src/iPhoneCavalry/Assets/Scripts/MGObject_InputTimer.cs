/*
 * Shows the time left rounded up, so 2.1 seconds displays as 3.
 */
using UnityEngine;
using WeldaNex;

public class MGObject_InputTimer : SACustomBehaviour {
	[SerializeField] private UILabel timerLabel;

	public void SetTimerLabel(float time){
		timerLabel.text = "残り " + ((int)Mathf.Ceil(time)).ToString() + " 秒";
	}
}
