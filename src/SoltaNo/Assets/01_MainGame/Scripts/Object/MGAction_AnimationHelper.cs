// The game's own code, missing from the first commit, written from its callers: sits beside a 3D unit's Animator and
// passes the animation events of its clips (the hit, the end of an attack, the end of a motion) on to the callback
// that MGChrParam sets (MGObject_Char3dView.AnimatorHelper).
using UnityEngine;

public class MGAction_AnimationHelper : MonoBehaviour
{
	public enum TRIGGER
	{
		HIT,
		ATTACK_HIT,
		ATTACK_END,
		MOTION_END,
	}

	public delegate void MotionCallback(TRIGGER trg);

	private MotionCallback _callback;

	public void setTriggerCallback(MotionCallback callback)
	{
		_callback = callback;
	}

	// Animation event: a clip's event names the trigger it stands for.
	public void OnAnimationTrigger(TRIGGER trg)
	{
		if (_callback != null)
		{
			_callback(trg);
		}
	}
}
