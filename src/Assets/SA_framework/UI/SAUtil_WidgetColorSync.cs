/*
 * Each frame copies the target widget's color onto the UIWidget on this object, as long as both
 * exist.
 */
using UnityEngine;

public class SAUtil_WidgetColorSync : MonoBehaviour {

	[SerializeField] UIWidget _targetWidget;

	UIWidget _mine;

	void Start()
	{
		_mine = GetComponent<UIWidget>();
	}

	void Update()
	{
		if(_mine && _targetWidget) {
			_mine.color = _targetWidget.color;
		}
	}
}
