/*
 * Shows the recording icon when recording is on, and the mic icon only when both recording and mic
 * are on; Awake hides both.
 */
using UnityEngine;
public class UICommonObject_RecInfo : AppCustomBehaviour
{
	[SerializeField] private GameObject _objIconRec;
	[SerializeField] private GameObject _objIconMic;

	private void Awake()
	{
		this.setRecInfo(false, false, false);
	}

	public void setRecInfo(bool isEnableRec = false, bool isEnableMic = false, bool isEnableWipe = false)
	{
		_objIconRec.SetActive(isEnableRec);
		_objIconMic.SetActive(isEnableRec && isEnableMic);
	}
}
