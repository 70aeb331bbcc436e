/*
 * Destroys its own GameObject once the child animator helper reports the end of its motion; Start
 * needs an SAUtil_AnimatorHelper among the children.
 */
using UnityEngine;

using WeldaNex;

public class MGEndDeleteObject : SACustomBehaviour {


	// Use this for initialization
	void Start () {
		SAUtil_AnimatorHelper helper = GetComponentInChildren<SAUtil_AnimatorHelper>();
		helper.setTriggerCallback( MotionCallback );
	}

	private void MotionCallback( SAUtil_AnimatorHelper.TRIGGER trg )
	{
		if( trg == SAUtil_AnimatorHelper.TRIGGER.MOTION_END )
		{
			Destroy( gameObject );
		}
	}
}
