/*
 * Plays a story LWF whose name is set at runtime and pauses at "TouchWait" and "EndWait" events.
 * The caller polls IsInputWait, calls PlayNextFrame to resume from the frame after the pause, and
 * checks isSwfPlayEnd once "EndWait" has fired.
 */
using LWF;
using WeldaNex;
using UnityEngine;

public class LwfObject_StoryBack : SALWFObjectBase
{
	private bool _isInputWait;

	private bool _isPlayEnd;

	private bool _isTouchEnable;

	/// <summary>
	/// LWFName returns this field, so it stays empty until SetLWFName is called.
	/// </summary>
	private string _lwfName = string.Empty;

	protected override string LWFName
	{
		get
		{
			return _lwfName;
		}
	}

	public bool isSwfPlayEnd
	{
		get
		{
			return _isPlayEnd;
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

	public bool IsInputWait
	{
		get
		{
			return _isInputWait;
		}
	}

	public bool IsTouchEnable
	{
		set
		{
			_isTouchEnable = value;
		}
	}

	private void Awake()
	{
		AddEventHandler("TouchWait", delegate
		{
			_isInputWait = true;
		});
		AddEventHandler("EndWait", delegate
		{
			_isInputWait = true;
			_isPlayEnd = true;
		});
		// Marked ready in Awake right away, with no post-load step.
		_isInitEnd = true;
	}

	public void PlayNextFrame()
	{
		_isInputWait = false;
		// Clears the wait flag and resumes from one frame past the current frame.
		GotoAndPlayMovie(ROOT_INSTANCE_NAME, RootNowFrame + 1);
	}

	public void SetLWFName(string name)
	{
		_lwfName = name;
	}
}
