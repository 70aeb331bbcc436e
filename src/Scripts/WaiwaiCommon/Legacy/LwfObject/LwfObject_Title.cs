/*
 * Shows the title LWF movie and marks itself ready in Awake.
 */
using WeldaNex;
using UnityEngine;

public class LwfObject_Title : SALWFObjectBase
{
	protected override string LWFName
	{
		get
		{
			return "LWF_TITLE";
		}
	}

	private void Awake()
	{
		_isInitEnd = true;
	}
}
