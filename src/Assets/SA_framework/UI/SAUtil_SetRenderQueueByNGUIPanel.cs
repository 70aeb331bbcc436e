/*
 * Keeps the material render queue of this object's renderer, or of all child renderers, at the
 * panel's starting render queue plus an offset, so these renderers sort among NGUI draws. If no
 * panel is set, Start looks for one in the parents. Start removes this component when there is no
 * panel or the renderer list is empty. Update reapplies the values only when the panel's starting
 * queue changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SAUtil_SetRenderQueueByNGUIPanel : MonoBehaviour {

	[SerializeField] UIPanel	_targetPanel;
	[SerializeField] int	_offsetParam;
	[SerializeField] bool	_checkChield;
	List<Renderer> _rendererList = new List<Renderer>();

	int _targetRenderQue;

	void Start()
	{
		if ( _targetPanel == null ) {
			_targetPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		}

		if(_checkChield) {
			_rendererList.AddRange(GetComponentsInChildren<Renderer>());
		} else {
			_rendererList.Add(GetComponent<Renderer>());
		}

		if( _targetPanel == null || _rendererList.Count == 0 )
		{
			Destroy( this );
		}
	}

	void Update()
	{
		if( _targetRenderQue != _targetPanel.startingRenderQueue )
		{
			foreach(var it in _rendererList) {
				// For example, a starting queue of 3000 with an offset of 2 gives 3002.
				it.material.renderQueue    = _targetPanel.startingRenderQueue + _offsetParam;
			}
			// Storing the applied queue makes the check above skip every frame until the panel's
			// queue changes.
			_targetRenderQue = _targetPanel.startingRenderQueue;
		}
	}
}
