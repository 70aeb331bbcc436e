/*
 * Shows a turn banner. setTurnNum clamps the number to 1 through 999 and setLastTurn switches the
 * banner to its "Last" form. When the movie raises "SetTurnNum", the handler picks a one-, two- or
 * three-digit layout and moves each digit clip to its "numN" frame.
 */
using System;
using LWF;
using WeldaNex;
using UniRx;
using UnityEngine;

public class LwfObject_Turn : SALWFObjectBase
{
	private const int TURN_MIN = 1;

	private const int TURN_MAX = 999;

	/// <summary>
	/// Once set, it stays set and overrides any turn number.
	/// </summary>
	private bool _lastTurn;

	private int _turnNum = 1;

	protected override string LWFName
	{
		get
		{
			return "LWF_TURN";
		}
	}

	private void Awake()
	{
		OnMovieEventPostLoadAsObservable().Subscribe(delegate
		{
			AppDebug.Log("postLoad : " + lwf.rootMovie.currentFrame);
			AddEventHandler("SetTurnNum", delegate
			{
				SADebug.Log("_turnNum : " + _turnNum);
				if (_lastTurn)
				{
					// The last-turn label wins over the number.
					lwf["_root.lwf_Turn_Set"].GotoAndStop("Last");
				}
				else if (_turnNum < 10)
				{
					lwf["_root.lwf_Turn_Set"].GotoAndStop("SingleDigit");
					lwf["_root.lwf_Turn_Set.lwf_Turn_Number_set_1"].GotoAndStop("num" + _turnNum);
				}
				else if (_turnNum < 100)
				{
					lwf["_root.lwf_Turn_Set"].GotoAndStop("DoubleDigit");
					// For 47 the ones clip shows num7 and the tens clip num4.
					lwf["_root.lwf_Turn_Set.lwf_Turn_Number_set_1"].GotoAndStop("num" + _turnNum % 10);
					lwf["_root.lwf_Turn_Set.lwf_Turn_Number_set_2"].GotoAndStop("num" + _turnNum / 10);
				}
				else
				{
					// For 305 the clips show num5, num0 and num3, from ones to hundreds.
					lwf["_root.lwf_Turn_Set"].GotoAndStop("ThreeDigit");
					lwf["_root.lwf_Turn_Set.lwf_Turn_Number_set_1"].GotoAndStop("num" + _turnNum % 10);
					lwf["_root.lwf_Turn_Set.lwf_Turn_Number_set_2"].GotoAndStop("num" + _turnNum / 10 % 10);
					lwf["_root.lwf_Turn_Set.lwf_Turn_Number_set_3"].GotoAndStop("num" + _turnNum / 100);
				}
			});
		});
		// Marked ready at once; the digit handler is attached later, when the movie loads.
		_isInitEnd = true;
	}

	/// <summary>
	/// Out-of-range values are clamped, so 0 becomes 1 and 1500 becomes 999.
	/// </summary>
	public void setTurnNum(int num)
	{
		if (num < 1)
		{
			num = 1;
		}
		if (999 < num)
		{
			num = 999;
		}
		_turnNum = num;
	}

	public void setLastTurn()
	{
		_lastTurn = true;
	}
}
