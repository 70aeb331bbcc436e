using UnityEngine;
using WeldaNex;

using Skill;

public class MGObject_SkillIcon : SACustomBehaviour {
	[SerializeField] private UILabel _label;
	[SerializeField] private UISprite _image;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpadateSkillIcon(int turn){
		if(turn > 0){
			_label.text = turn.ToString();
		}else{
			_label.text = string.Empty;
		}
	}
}
