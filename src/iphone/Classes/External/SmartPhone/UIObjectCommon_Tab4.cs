/*
 * Shows one tab as enabled or disabled by toggling two border objects and the title color, and
 * records the state in IsEnable.
 */
using UnityEngine;

public class UICommonObject_Tab4 : MonoBehaviour
{
	// タブのラベル
	[SerializeField]
	private UILabel _titleLabel = null;
	// オンの場合の枠・背景
	[SerializeField]
	private GameObject _enableBorder = null;
	// オフの場合の枠・背景
	[SerializeField]
	private GameObject _disableBorder = null;

	// 該当タブが押下の可能かどうか
	private bool _isEnable = true;
	/// <summary>
	/// Only reflects the last InitButton or ChangeStatus call; nothing in this class blocks taps on
	/// a disabled tab.
	/// </summary>
	public bool IsEnable { get { return this._isEnable; } }

	//有効時の文字色
	public Color _enableTextColor = new Color( 1f, 1f, 1f );
	//無効時の文字色
	public Color _dsableTextColor = new Color( 0.7647059f, 0.7058824f, 0.627451f );

	public void InitButton( string buttonTitle, bool isEnable )
	{
		this._titleLabel.text = buttonTitle;

		this._enableBorder.SetActive( isEnable );
		this._disableBorder.SetActive( !isEnable );

		this._isEnable = isEnable;
		
		if (isEnable  == true)
			this._titleLabel.color = _enableTextColor;
		else
			this._titleLabel.color = _dsableTextColor;
	}
	
	/// <summary>
	/// Same as InitButton but leaves the title unchanged, for state changes after setup.
	/// </summary>
	public void ChangeStatus( bool isEnable )
	{
		this._enableBorder.SetActive( isEnable );
		this._disableBorder.SetActive( !isEnable );
		this._isEnable = isEnable;
		
		if (isEnable  == true)
			this._titleLabel.color = _enableTextColor;
		else
			this._titleLabel.color = _dsableTextColor;
	}
}
