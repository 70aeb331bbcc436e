/*
 * Draws a value of up to three digits as digit sprites plus a text sprite. Values of 100 or more
 * are red and all others white, and the animator gets a HIGH or NORMAL flag only when isNotHave is
 * true.
 */
using UnityEngine;
using System.Collections.Generic;

public class MGObject_HuntRaitoText : MonoBehaviour {

	[SerializeField] private SpriteRenderer _num01;
	[SerializeField] private SpriteRenderer _num02;
	[SerializeField] private SpriteRenderer _num03;
	[SerializeField] private SpriteRenderer _textText;
	[SerializeField] private Animator _anim;

	List<SpriteRenderer> textList = new List<SpriteRenderer>();

	public void setParam(int value, bool isNotHave = false){
		textList = new List<SpriteRenderer>() {_num01, _num02, _num03};

		textList.ForEach(rs => rs.gameObject.SetActive(false));

		// The list is narrowed to the rightmost renderers so digits are right-aligned: 7 uses
		// _num03 alone, 42 uses _num02 and _num03, and 100 to 999 use all three. Values outside 0
		// to 999 give more characters than the list holds.
		if(value >= 100){
			SetColorHight(true, isNotHave);

		}else if(value < 10){
			//1の位
			textList = new List<SpriteRenderer>() {_num03};
			SetColorHight(false, isNotHave);

		}else{
			textList = new List<SpriteRenderer>() {_num02, _num03};
			SetColorHight(false, isNotHave);
			
		}

		string num_str = value.ToString();
		for(int i = 0; i < num_str.Length; i++){
			textList[i].sprite = MGManager.PrefabManager.get<Sprite>("RES_ID_UNITY_SPRITE_MAINGAMESCREEN_NUM_04_0" + num_str[i]);
			textList[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// This colors only the current textList, so it must run after the list is narrowed; neither
	/// animator flag is cleared here.
	/// </summary>
	private void SetColorHight(bool isHight, bool isNotHave){
		Color textColor = new Color();

		if(isHight){
			textColor = new Color(1.0f, 0.0f, 0.0f);
			if(isNotHave)_anim.SetBool("HIGH", true);
		}else{
			textColor = new Color(1.0f, 1.0f, 1.0f);
			if(isNotHave)_anim.SetBool("NORMAL", true);
		}

		foreach(var v in textList){
			v.color = textColor;
		}

		_textText.color = textColor;
	}

}
