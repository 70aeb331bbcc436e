/*
 * Shows a shield count as one or two digit sprites and turns the number root toward the 3D stage
 * camera every frame. The camera is looked up only in Start, so if it is missing then, Update
 * never turns the digits.
 */
using UnityEngine;

public class MGObject_Shield : MonoBehaviour {
	[SerializeField] private Transform numberRoot;
	[SerializeField] private SpriteRenderer sprShield1;
	[SerializeField] private SpriteRenderer sprShield2;
	
	Camera targetCamera;
	// Use this for initialization
	void Start () {
		if(MGManager.StageInfo.camera3D)
			targetCamera = MGManager.StageInfo.camera3D.GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		// The target point mirrors the position away from the camera in y and z, with x unchanged.
		// This makes the root's forward axis point from the camera through the object.
		if(targetCamera)
		{
			//カメラを向く
			Vector3 vLookAt = new Vector3(transform.position.x, 
			                              transform.position.y + transform.position.y - targetCamera.transform.position.y,
			                              transform.position.z + transform.position.z - targetCamera.transform.position.z);
			numberRoot.LookAt(vLookAt);
		}
	}

	public void setShieldNumber(int shieldNum){
		// Counts of 0 or 1 hide both digits; the branches below adjust visibility for larger
		// counts.
		sprShield1.gameObject.SetActive(shieldNum > 1);
		sprShield2.gameObject.SetActive(shieldNum > 1);

		// Clamped to two digits, so 150 shows as 99.
		if (99 < shieldNum) {
			shieldNum = 99;
		}

		Sprite shieldTexture;
		if (shieldNum < 10){
			//1桁
			shieldTexture = MGManager.PrefabManager.get<Sprite>("RES_ID_UNITY_SPRITE_MAINGAMESCREEN_NUM_05_" + string.Format("{0:D2}", shieldNum));
			if(shieldTexture){
				sprShield1.sprite = shieldTexture;
				sprShield1.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			}
			sprShield2.gameObject.SetActive(false);

		}else{
			//2桁
			int shieldNum1 = shieldNum%10;
			shieldTexture = MGManager.PrefabManager.get<Sprite>("RES_ID_UNITY_SPRITE_MAINGAMESCREEN_NUM_05_" + string.Format("{0:D2}", shieldNum1));
			if(shieldTexture){
				sprShield1.sprite = shieldTexture;
				sprShield1.transform.localPosition = new Vector3(0.19f, 0.0f, 0.0f);
				sprShield1.gameObject.SetActive(true);
			}

			int shieldNum2 = shieldNum/10;
			Sprite shieldTexture2 = MGManager.PrefabManager.get<Sprite>("RES_ID_UNITY_SPRITE_MAINGAMESCREEN_NUM_05_" + string.Format("{0:D2}", shieldNum2));
			if(shieldTexture2){
				sprShield2.sprite = shieldTexture2;
				sprShield2.transform.localPosition = new Vector3(-0.19f, 0.0f, 0.0f);
				sprShield2.gameObject.SetActive(true);
			}
		}


	}
}
