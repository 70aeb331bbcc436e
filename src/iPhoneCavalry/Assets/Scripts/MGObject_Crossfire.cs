/*
 * Wraps a cut-in object's Animator and its helper, setting the IsEnemy and number parameters that
 * the animation controller reads when choosing what to play.
 */
using UnityEngine;
using WeldaNex;

public class MGObject_Crossfire_cutin : SACustomBehaviour {

	[SerializeField] private SAUtil_AnimatorHelper _animatorHelper;
	[SerializeField] private Animator _animator;

	public SAUtil_AnimatorHelper AnimatorHelper{
		get{
			return _animatorHelper;
		}
	}

	void Start () {
	}

	void Update () {
	}

	public void SetAnimationFlg(bool isEnemy, int number){
		_animator.SetBool("IsEnemy", isEnemy);
		_animator.SetInteger("number", number);
	}
}
