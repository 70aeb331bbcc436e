/*
 * Each frame copies the target SpriteRenderer's color onto this object's SpriteRenderer. With
 * _alphaOnly set, it copies only the alpha and keeps this sprite's own RGB.
 */
using UnityEngine;

public class SAUtil_SpriteColorSync : MonoBehaviour {

	[SerializeField] SpriteRenderer _targetRenderer;
	[SerializeField] bool _alphaOnly;

	SpriteRenderer _mine;

	void Start()
	{
		_mine = GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		if(_mine && _targetRenderer) {
			if(_alphaOnly) {
				var col = _mine.color;
				col.a = _targetRenderer.color.a;
				_mine.color = col;
			} else {
				_mine.color = _targetRenderer.color;
			}
		}
	}
}
