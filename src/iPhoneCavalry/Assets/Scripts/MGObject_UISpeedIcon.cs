/*
 * Speed order icon. Init loads the unit's speed icon, tints the back by side and records the first
 * local position and scale, so resetTransform can restore them after the icon is moved.
 */
using UnityEngine;
using WeldaNex;

public class MGObject_UISpeedIcon : MGObject_UIUnitIconBase {
	[SerializeField] private UISprite _iconSprite;
	[SerializeField] private UISprite _backSprite;

	public Vector2 resetPosition = Vector2.zero;
	public Vector2 resetScale = Vector2.zero;


	protected override void Init () {
		var data = MGManager.BattleInfo.getAllChrParam(this.DeckID, this.IsEnemy);
		// The id wraps FILE_PATH, e.g. path 012 gives RES_ID_I012_SPDICON.
		MGManager.PrefabManager.get<SAResourceManager.SpritePair>("RES_ID_I" + data.FILE_PATH + "_SPDICON").SetSprite(_iconSprite);

		if(this._backSprite != null){
			if(this.IsEnemy){
				//Ｔ設定
				this._backSprite.color = new Color(0.84444445f, 0.0f, 240/255.0f);
			}else{
				//P設定
				this._backSprite.color = new Color(289/255.0f, 153/255.0f, 0.0f);
			}
		}

		// Zero means not yet recorded, so later Init calls keep the first values. A real position
		// of (0,0) is recorded again on each Init.
		if(resetPosition == Vector2.zero){
			resetPosition = this.transform.localPosition;
		}

		if(resetScale == Vector2.zero){
			resetScale = this.transform.localScale;
		}
	}

	public void resetTransform(){
		this.transform.localPosition = this.resetPosition;
		this.transform.localScale = this.resetScale;
	}
}
