/*
 * Writes a number into the UILabel on the same object, either at once or as an animation. Start
 * launches a coroutine that waits until SetUp has supplied a type other than NONE. It then counts
 * up, reveals the number digit by digit, or sets the text directly. When that finishes it sets
 * IsComplete.
 */
using UnityEngine;
using System.Collections;

public class SAUtil_LabelStringSetter : MonoBehaviour
{
	public enum TYPE
	{
		NONE = 0,
		DIRECT = 1,
		COUNT_UP = 2,
		SINGLE_DIGIT = 3,
	}

	private UILabel _targetLabel;
	private bool _isComplete= false;
	
	private TYPE _type;
	private int _baseParam;
	private float _secBase = 1.0f;

	public bool IsComplete{
		get{ 
			return _isComplete;
		}
	}
	
	public void SetUp( int param, TYPE type, float sec = 1.0f )
	{
		_baseParam		= param;
		_secBase		= sec;
		_type			= type;
	}
	
	void Start()
	{
		_targetLabel = GetComponent<UILabel>();
		StartCoroutine(SetTextFunc_Base());
	}

	IEnumerator SetTextFunc_Base()
	{
		// SetUp may be called after Start, so the coroutine checks each frame until both the label
		// and a type exist.
		while(_targetLabel == null || _type == TYPE.NONE)
		{
			yield return null;
		}

		switch(_type)
		{
		case TYPE.COUNT_UP:
			yield return StartCoroutine(SetTextFunc_CountUp());
			break;
		case TYPE.SINGLE_DIGIT:
			yield return StartCoroutine(SetTextFunc_SingleDigit());
			break;
		default:
			_targetLabel.text = _baseParam.ToString();
			break;
		}

		_isComplete = true;
	}

	IEnumerator SetTextFunc_CountUp()
	{
		int tempNum = 0;
		while( tempNum < _baseParam )
		{
			_targetLabel.text = tempNum.ToString();
			yield return null;
			// Each frame adds _baseParam / _secBase * deltaTime, and at least 1. For example, 600
			// over 1 s at 0.016 s frames steps by 9, and the line after the loop shows the exact
			// final value.
			tempNum += Mathf.Max( 1, (int)( _baseParam / _secBase * Time.deltaTime ) );
		}
		_targetLabel.text = _baseParam.ToString();
    }

	IEnumerator SetTextFunc_SingleDigit()
	{
		string tempText = string.Empty;
        int tempNum = _baseParam;
		int count = 0;
        while (tempNum > 0)
        {
			int num = 0;
			// Works from the lowest digit upward. Each digit counts up from 0 to its value, one
			// step per frame, and is shown in front of the digits already fixed. For example, 305
			// shows 1 to 5, then the 0 adds no steps, then 105, 205 and 305.
			while(num != (tempNum % 10))
			{
				yield return null;
				num++;
				_targetLabel.text = num.ToString() + tempText;
			}
			yield return null;
            tempNum /= 10;
			tempText = num.ToString() + tempText;
            _targetLabel.text = tempText;
			count++;
		}
	}
}
