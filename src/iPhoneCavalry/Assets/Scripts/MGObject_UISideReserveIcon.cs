/*
 * Shows one side reserve slot as either a unit portrait with a frame or a side-specific
 * placeholder with the frame hidden.
 */
using UnityEngine;
using WeldaNex;

public class MGObject_UISideReserveIcon : MonoBehaviour {
	[SerializeField] private UISprite _charaIcon;	//キャラアイコン
	[SerializeField] private UISprite _frame;	//フレームスプライト
	
	public void setIconSprite(MGChrParam prm){
		// A null parameter leaves the slot unchanged.
		if(prm != null){
			MGManager.PrefabManager.get<SAResourceManager.SpritePair>("RES_ID_" + prm.ChrImgPath).SetSprite(_charaIcon);
            // Heroes always get the base frame here, with no level steps. Others use the tens of
            // RARE_RANK, e.g. 40 gives MaingameScreen_thumb_frame_04.
            if (prm.IsHero) {
                this._frame.spriteName = "MaingameScreen_thumb_frame_00";
            } else {
                this._frame.spriteName = "MaingameScreen_thumb_frame_0" + prm.RARE_RANK / 10;
            }
			_frame.gameObject.SetActive(true);
		}
	}

	public void clearIcon(bool isEnemy){
		if(isEnemy){
			MGManager.PrefabManager.get<SAResourceManager.SpritePair>("RES_ID_MAINGAMESCREEN_DECO_RESERVE_ENEMY_02").SetSprite(_charaIcon);
		}else{
			MGManager.PrefabManager.get<SAResourceManager.SpritePair>("RES_ID_MAINGAMESCREEN_DECO_RESERVE_PLAYER_02").SetSprite(_charaIcon);
		}
		_frame.gameObject.SetActive(false);
	}
}
