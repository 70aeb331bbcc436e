/*
 * Each frame, clamps four serialized values into fixed ranges. It then writes them as shader
 * floats on the dynamic material of the draw call that renders this object's UITexture.
 */
using UnityEngine;

public class Effect_EmblemFlashAnimation : MonoBehaviour
{
	private UITexture _texture;
	[SerializeField]
	private float _rotation = 0f;

	[SerializeField]
	private float _distRate = 0f;

	[SerializeField]
	private float _colorRate = 0f;

	[SerializeField]
	private float _offset=1f;


	private UIPanel _panel = null;

	// Use this for initialization
	void Start ()
	{
		_texture = GetComponent<UITexture>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Clamping writes back into the fields, so an out-of-range value set elsewhere is
		// corrected in place: for example, an _offset of 1.5 becomes 1.
		_rotation = Mathf.Clamp( _rotation, 0.0f, 1.0f );
		_offset = Mathf.Clamp( _offset, -1.0f, 1.0f );
		_colorRate = Mathf.Clamp( _colorRate, 0.0f, 10.0f );
		_distRate = Mathf.Clamp( _distRate, 0.0f, 2.0f );

		UIDrawCall drawCall = null;

		if (_texture.panel != _panel || _panel == null || drawCall == null)
		{
			_panel = _texture.panel;
			if (_panel != null)
				drawCall = _panel.FindDrawCall(_texture);
		}

		if( drawCall != null )
		{
			Material material = drawCall.dynamicMaterial;

			if( material != null )
			{
				material.SetFloat( "_rotation", _rotation );
				material.SetFloat( "_offset", _offset );
				material.SetFloat( "_colorRate", _colorRate );
				material.SetFloat( "_distRate", _distRate );
			}
		}
	}
}
