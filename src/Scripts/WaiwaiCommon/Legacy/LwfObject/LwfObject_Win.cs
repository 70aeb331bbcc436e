/*
 * Plays the win LWF. Any touch plays the button sound and pushes a value to the end-event subject,
 * so a caller watching that event learns of the tap.
 */
using System;
using WeldaNex;
using UniRx;
using UnityEngine;

public class LwfObject_Win : SALWFObjectBase
{
	protected override string LWFName
	{
		get
		{
			return "LWF_WIN";
		}
	}

	private void Awake()
	{
		OnTouchEndAsObservable().Subscribe(delegate
		{
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
			((Subject<Unit>)OnEndEventAsObservable()).OnNext(Unit.Default);
		});
		_isInitEnd = true;
	}
}
