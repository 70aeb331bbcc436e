/*
 * Holds a field drop's info and turns once in Start so its forward axis points away from
 * targetCamera. A camera assigned after Start changes nothing, because the object is never turned
 * again.
 */
using UnityEngine;

public class MGObject_Target : MonoBehaviour {
	public Camera targetCamera;

	public API_battle_getBattleInfo.FIELD_DROP_INFO item;

	// Use this for initialization
	void Start () {
		if(targetCamera)
		{
			//カメラを向く
			Vector3 vLookAt = new Vector3(this.transform.position.x, 
			                              this.transform.position.y + this.transform.position.y - targetCamera.transform.position.y,
			                              this.transform.position.z + this.transform.position.z - targetCamera.transform.position.z);
			this.transform.LookAt(vLookAt);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
