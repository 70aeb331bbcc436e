using UnityEngine;

/// <summary>
/// UIRootのスケールをこのオブジェクトに反映させる
/// </summary>
public class SAUtil_2DCameraAdjastUIRoot : MonoBehaviour {

	[SerializeField] Transform _uiRootTrs;
	private Transform _trs;

	// Use this for initialization
	void Start () {

		_trs = transform;

		if( _uiRootTrs == null)
		{
			// When no transform is assigned, an object named UIRoot must exist in the scene.
			_uiRootTrs = GameObject.Find("UIRoot").transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( _uiRootTrs != null)
		{
			// Copied every frame so that later changes to the UIRoot scale are followed.
			_trs.localScale = _uiRootTrs.transform.localScale;
		}
	}
}
