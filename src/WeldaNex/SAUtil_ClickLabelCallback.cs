/*
 * On click, asks the label found at Start for the link at the UI camera's last hit point and
 * passes it to the callback only when it is non-empty.
 */
using UnityEngine;

public class SAUtil_ClickLabelCallback : MonoBehaviour
{
	public delegate void ClickCallback( string str );

	private UILabel _label;

	[SerializeField]
	public ClickCallback _callback;

	void Start()
	{
		_label = GetComponent < UILabel >();
	}

	void OnClick()
	{
		if ( null != _callback && _label )
		{
			string url = _label.GetUrlAtPosition ( UICamera.lastHit.point );

			if ( ! string.IsNullOrEmpty ( url ) )
			{
				_callback( url );
			}
		}
	}
}
