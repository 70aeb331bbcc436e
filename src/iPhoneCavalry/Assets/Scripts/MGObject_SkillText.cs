/*
 * Shows a floating skill name whose animation depends on the side, and destroys its own GameObject
 * when the helper reports MOTION_END. SetSkillText only sets the label and animator flag, so it
 * does not need Start to have run.
 */
using UnityEngine;

using Skill;

public class MGObject_SkillText : MonoBehaviour {
	[SerializeField] private SAUtil_AnimatorHelper _helper;
	[SerializeField] private Animator _anim;
	[SerializeField] private UILabel _label;
	// Use this for initialization
	void Start () {

		_helper.setTriggerCallback(delegate(SAUtil_AnimatorHelper.TRIGGER trigger){
			if(trigger == SAUtil_AnimatorHelper.TRIGGER.MOTION_END){
				Destroy(this.gameObject);
			}
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetSkillText(string text, bool isEnemy){
		_label.text = text;
		_anim.SetBool("isEnemy", isEnemy);
	}


}
