/*
 * Shows a capture crystal before and after capture and spawns a success or fail effect. setSuccess
 * or setFail must run first, because it stores the item's file path that every resource id here is
 * built from. While that path is still empty (its starting value), the effect methods do nothing.
 * Ids are the path wrapped in fixed text, e.g. path 012 gives RES_ID_UNITY_SPRITE_I012_ICON and
 * RES_ID_GETCRYSTAL_MAIN_I012.
 */
using UnityEngine;
using WeldaNex;

public class MGObject_Crystal : SACustomBehaviour{

	[SerializeField] private SpriteRenderer _sprBefore;

	[SerializeField] private SpriteRenderer _sprAfter;
	private string _filePath = string.Empty;

	[SerializeField] private Transform _root;



	public void setSuccess(API_battle_getBattleInfo.captureItemInfo item){
		_filePath = item.FILE_PATH;

		if(!string.IsNullOrEmpty(_filePath)){
			if(_sprBefore != null){
				_sprBefore.sprite = MGManager.PrefabManager.get<Sprite>("RES_ID_UNITY_SPRITE_I" + _filePath + "_ICON");
			}
			if(_sprAfter != null){
				_sprAfter.sprite = MGManager.PrefabManager.get<Sprite>("RES_ID_UNITY_SPRITE_I" + _filePath + "_ICON_GET");
			}
		}
	}

	/// <summary>
	/// Only the before sprite is set, so the after sprite keeps whatever it already showed.
	/// </summary>
	public void setFail(API_battle_getBattleInfo.captureItemInfo item){
		_filePath = item.FILE_PATH;
		if(!string.IsNullOrEmpty(_filePath)){
			if(_sprBefore != null){
				_sprBefore.sprite = MGManager.PrefabManager.get<Sprite>("RES_ID_UNITY_SPRITE_I" + _filePath + "_ICON");
			}
		}
	}

	public void animation_CreateGetEffect(){
		if(!string.IsNullOrEmpty(_filePath)){
			CreateWork(MGManager.PrefabManager.get<GameObject>("RES_ID_GETCRYSTAL_MAIN_I" + _filePath), transform);
		}
	}

	public void animation_CreateFailEffect(){
		if(!string.IsNullOrEmpty(_filePath)){
			CreateWork(MGManager.PrefabManager.get<GameObject>("RES_ID_FAILCRYSTAL_MAIN_I" + _filePath), transform);
		}
	}
}
