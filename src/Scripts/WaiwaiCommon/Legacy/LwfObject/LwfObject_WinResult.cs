/*
 * Shows the win result LWF movie and marks itself ready in Awake.
 */
using WeldaNex;
using UnityEngine;

public class LwfObject_WinResult : SALWFObjectBase
{
	protected override string LWFName
	{
		get
		{
			return "LWF_WINRESULT";
		}
	}

	private void Awake()
	{
		_isInitEnd = true;
	}
}
