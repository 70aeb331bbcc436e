/*
 * Shows the recording settings: each icon is tinted white when its setting is on and dark grey
 * when it is off, with the mic and wipe icons counting as on only while recording is on. A label
 * shows ON or OFF in orange or grey.
 */
using UnityEngine;
using Kayac.Lobi.SDK;

public class UICommonObject_RecSettingInfo : AppCustomBehaviour
{
	[SerializeField] private UISprite _sprIconRec;
	[SerializeField] private UISprite _sprIconMic;
	[SerializeField] private UISprite _sprIconWipe;
	[SerializeField] private UILabel _labelRecState;

	private Color COL_ICON_ENABLE = new Color(1f, 1f, 1f, 1f);
	private Color COL_ICON_DISABLE = new Color(0.2f, 0.2f, 0.2f, 1f);
	private Color COL_TEXT_ENABLE = new Color(1f, 0.43f, 0f, 1f);
	private Color COL_TEXT_DISABLE = new Color(0.5f, 0.5f, 0.5f, 1f);

	private void Awake()
	{
		// The wipe icon is shown only where LobiRecBridge reports face capture support, and
		// setRecInfo skips recoloring it while it is hidden.
		_sprIconWipe.gameObject.SetActive(LobiRecBridge.IsFaceCaptureSupported());
	}

	public void setRecInfo(bool isEnableRec = false, bool isEnableMic = false, bool isEnableWipe = false)
	{
		AppDebug.Log("setRecInfo(" + isEnableRec + ", " + isEnableMic + ", " + isEnableWipe + ")");

		_sprIconRec.color = isEnableRec ? COL_ICON_ENABLE : COL_ICON_DISABLE;
		_sprIconMic.color = (isEnableRec && isEnableMic) ? COL_ICON_ENABLE : COL_ICON_DISABLE;
		if(_sprIconWipe.gameObject.activeSelf)
			_sprIconWipe.color = (isEnableRec && isEnableWipe)? COL_ICON_ENABLE : COL_ICON_DISABLE;

		_labelRecState.text = "録画 : " + (isEnableRec ? "ON" : "OFF");
		_labelRecState.color = isEnableRec ? COL_TEXT_ENABLE : COL_TEXT_DISABLE;
	}
}
