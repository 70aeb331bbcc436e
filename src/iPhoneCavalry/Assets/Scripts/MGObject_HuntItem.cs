/*
 * Binds one capture item entry to a name label, count label and icon. It keeps its own copy of the
 * count, which DecrementItemCount lowers and redisplays without writing back to ItemData.
 */
using UnityEngine;
using WeldaNex;

public class MGObject_HuntItem : MonoBehaviour{

	[SerializeField] private UILabel _nameLabel;
	[SerializeField] private UILabel _countLabel;
	[SerializeField] private UISprite _itemSprite;

	private int _itemCount;

	public int ItemCount{
		get{
			return _itemCount;
		}
	}

    public API_battle_getBattleInfo.captureItemInfo ItemData { get; set; }

	public void SetItemData(API_battle_getBattleInfo.captureItemInfo data){
        ItemData = data;
		_nameLabel.text = data.ITEM_NAME;
		_itemCount = data.COUNT;
		_countLabel.text = "個数:" + _itemCount;

		// The icon id wraps FILE_PATH, e.g. path 012 gives RES_ID_I012_ICON.
		MGManager.PrefabManager.get<SAResourceManager.SpritePair>("RES_ID_I"+ data.FILE_PATH + "_ICON").SetSprite(_itemSprite);
	}

	public void DecrementItemCount(){
		_itemCount--;
		_countLabel.text = "個数:" + _itemCount;
	}
}
