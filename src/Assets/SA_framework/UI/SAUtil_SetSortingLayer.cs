/*
 * Once, at Start, gives this object's renderer, or every child renderer, the chosen sorting layer
 * name and order in layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class SAUtil_SetSortingLayer : MonoBehaviour {

	[SerializeField] int OrderInLayer;
	[SerializeField] bool _checkChield;
	[SerializeField] string layerName = "Default";

	void Start()
	{
		var rendererList = new List<Renderer>();
		if(_checkChield) {
			rendererList.AddRange(GetComponentsInChildren<Renderer>());
		} else {
			rendererList.Add(GetComponent<Renderer>());
		}

		foreach(var it in rendererList) {
			// Without _checkChield, GetComponent adds null when this object has no Renderer, so
			// null entries are skipped.
			if( it == null ) {
				continue;
			}
			it.sortingLayerName = layerName;
			it.sortingOrder = OrderInLayer;
		}
	}
}
