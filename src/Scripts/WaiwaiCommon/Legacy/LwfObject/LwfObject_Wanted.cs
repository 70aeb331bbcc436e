/*
 * Shows the wanted LWF movie and marks itself ready in Awake.
 */
using WeldaNex;
using UnityEngine;

public class LwfObject_Wanted : SALWFObjectBase
{
	protected override string LWFName
	{
		get
		{
			return "LWF_WANTED";
		}
	}

	private void Awake()
	{
		_isInitEnd = true;
	}
}
