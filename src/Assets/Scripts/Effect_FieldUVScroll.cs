/*
 * Scrolls its UITexture's UV rectangle horizontally at _scrollSpeed units per second, wrapping x
 * into the 0 to 1 range.
 */
using UnityEngine;

public class Effect_FieldUVScroll : MonoBehaviour
{
	private UITexture _targetTexture;
	[SerializeField]
	private float _scrollSpeed = 0.5f;

	// Use this for initialization
	void Start ()
	{
		_targetTexture = GetComponent<UITexture>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( _targetTexture != null )
		{
			Rect texRect = _targetTexture.uvRect;

			texRect.x += _scrollSpeed * Time.deltaTime;

			float plusMinusFlag = 1.0f;

			if( texRect.x < 0.0f )
			{
				plusMinusFlag = -1.0f;
			}

			// The C# remainder keeps the sign, so a negative x is shifted up by 1 afterwards:
			// -0.25 becomes 0.75.
			texRect.x = texRect.x % 1.0f;

			if( plusMinusFlag < 0.0f )
			{
				texRect.x = 1.0f + texRect.x;
			}

			_targetTexture.uvRect = texRect;
		}
	}
}
