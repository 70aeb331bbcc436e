/*
 * Keeps this object's renderer, or all child renderers, at the render queue of the assigned
 * widget's draw call plus an offset. The widget must be assigned in the Inspector, because nothing
 * looks it up. Update waits while the widget has no draw call and reapplies the values only when
 * its queue changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SAUtil_SetRenderQueueByNGUIWidget : MonoBehaviour {

	[SerializeField] UIWidget	_targetWidget;
	[SerializeField] int		_offsetParam;
	[SerializeField] bool		_checkChield;
	List<Renderer> _rendererList = new List<Renderer>();

	int _targetRenderQue;

	void Start()
	{
		if(_checkChield) {
			_rendererList.AddRange(GetComponentsInChildren<Renderer>());
		} else {
			_rendererList.Add(GetComponent<Renderer>());
		}

		if( _targetWidget == null || _rendererList.Count == 0 )
		{
			Destroy( this );

		}
	}

	void Update()
	{
		if( _targetWidget.drawCall != null && _targetRenderQue != _targetWidget.drawCall.renderQueue )
		{
			// The new queue is stored before the loop. For example, a queue of 3005 with an offset
			// of -1 gives 3004 for each renderer.
			_targetRenderQue = _targetWidget.drawCall.renderQueue;
			foreach(var it in _rendererList) {
				it.material.renderQueue    = _targetRenderQue + _offsetParam;
			}
		}
	}
}
