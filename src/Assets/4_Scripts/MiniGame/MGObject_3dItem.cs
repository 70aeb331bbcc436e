/*
 * Shows a dropped item's icon sprite on a field panel and turns it toward the battle camera once
 * at start; MGObject_3dFieldPanel.SetCurrentItem supplies the camera, icon path and drop data.
 */
using UnityEngine;
using CommonDefinition;
using WeldaNex;
using UnityExtension;


public class MGObject_3dItem : MonoBehaviour {

	[SerializeField]
	private	SpriteRenderer	_sprite;
	public Camera targetCamera;
	public API_battle_getBattleInfo.FIELD_DROP_INFO item;

	// Use this for initialization
	void Start () {
		if( targetCamera )
		{
			// Looks at the camera position mirrored through the item in y and z, with x unchanged,
			// so the forward axis points straight away from the camera in that plane.
			Vector3 slashPos = new Vector3( transform.position.x , transform.position.y + ( transform.position.y - targetCamera.transform.position.y ),  transform.position.z + ( transform.position.z - targetCamera.transform.position.z ) );
			transform.LookAt( slashPos );
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void setItemImagePath( string imagePath ){
		// The resource ID wraps the drop's file path between a fixed prefix and suffix.
		_sprite.sprite = MGManager.PrefabManager.get<Sprite>("RES_ID_UNITY_SPRITE_I" + imagePath + "_ICON");
	}
}
