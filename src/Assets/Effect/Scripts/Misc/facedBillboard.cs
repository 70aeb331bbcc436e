/*
 * Each frame, points its object along the camera-to-object direction with the x difference
 * dropped. The camera used is the stage 3D camera found at Start.
 */
using UnityEngine;

public class facedBillboard : MonoBehaviour {

	[SerializeField]
	public Camera targetCamera ;
	// Use this for initialization
	void Start () {
		// Replaces any camera assigned in the Inspector.
		targetCamera = MGManager.StageInfo.camera3D.GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		if(targetCamera)
		{
			Vector3 targetPosS = new Vector3(transform.position.x , transform.position.y + transform.position.y - targetCamera.transform.position.y ,transform.position.z + transform.position.z - targetCamera.transform.position.z) ;
			transform.LookAt( targetPosS ) ;
		}
	}
}
