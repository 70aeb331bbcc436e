/*
 * Steps through the tutorial LWF on taps. Until a "TouchWait" event, a tap jumps to the next
 * "skip_N" label if it exists. While waiting, a tap advances one frame, increments N and plays the
 * cursor sound. After "EndWait", each tap also advances a frame and publishes to the end-event
 * subject.
 */
using System;
using LWF;
using WeldaNex;
using UniRx;
using UnityEngine;

public class LwfObject_Tutorial : SALWFObjectBase
{
	private bool _isInputWait;

	private bool _isPlayComplete;

	/// <summary>
	/// Numbers the next "skip_" label, starting at "skip_1".
	/// </summary>
	private int _flagCount = 1;

	protected override string LWFName
	{
		get
		{
			return "LWF_TUTORIAL";
		}
	}

	protected Movie LWFRoot
	{
		get
		{
			return lwf[ROOT_INSTANCE_NAME];
		}
	}

	protected int RootTotalFrame
	{
		get
		{
			return LWFRoot.totalFrames;
		}
	}

	protected int RootNowFrame
	{
		get
		{
			return LWFRoot.currentFrame;
		}
	}

	public bool isPlayEnd
	{
		get
		{
			return _isPlayComplete;
		}
	}

	private void Awake()
	{
		// Runs only after "EndWait". Both touch subscriptions fire on the same tap, and the cast
		// expects the base class's end event to be a Subject.
		OnTouchEndAsObservable().Where(_ => _isPlayComplete).Subscribe(delegate
		{
			if (lwf[ROOT_INSTANCE_NAME].currentFrame < lwf[ROOT_INSTANCE_NAME].totalFrames - 1)
			{
				lwf[ROOT_INSTANCE_NAME].GotoAndPlay(lwf[ROOT_INSTANCE_NAME].currentFrame + 1);
			}
			((Subject<Unit>)OnEndEventAsObservable()).OnNext(Unit.Default);
		});
		OnTouchEndAsObservable().Subscribe(delegate
		{
			if (!_isInputWait)
			{
				// SearchFrame returns a negative value when the label is missing, and then the tap
				// does nothing.
				if (LWFRoot.SearchFrame("skip_" + _flagCount) >= 0)
				{
					LWFRoot.GotoAndPlay("skip_" + _flagCount);
					_isInputWait = true;
				}
			}
			else
			{
				// Never advances past the last frame, but the counter and sound still change.
				if (RootNowFrame < RootTotalFrame - 1)
				{
					GotoAndPlayMovie(ROOT_INSTANCE_NAME, RootNowFrame + 1);
				}
				_flagCount++;
				_isInputWait = false;
				SAAudioManager.Play("RES_ID_SE_UI_TextCursor");
			}
		});
		AddEventHandler("TouchWait", delegate
		{
			_isInputWait = true;
		});
		AddEventHandler("EndWait", delegate
		{
			if (!_isPlayComplete)
			{
				_isPlayComplete = true;
			}
		});
		_isInitEnd = true;
	}
}
