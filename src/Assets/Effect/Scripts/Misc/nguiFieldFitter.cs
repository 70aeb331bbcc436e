using UnityEngine;

public class nguiFieldFitter : MonoBehaviour {

	public int fieldNumber;
	public bool isEnemy = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Read every frame, so the object follows any change in field position.
		Vector3 edlinePosS =  MGManager.StageInfo.getFieldPosNgui(fieldNumber,isEnemy); 
		transform.localPosition = edlinePosS;
	}
}
