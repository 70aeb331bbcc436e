/*
 * Renders one present item on the my page. Whenever the cell info changes, it sets the surprise
 * overlay, the amount and name labels, the item icon and a rarity frame.
 */
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIObject_MypagePresentCell : AppCustomBehaviour {

    private const string RANDOM_ITEM = "80100007";

    [SerializeField]
	UISprite _spThumbnail;

    [SerializeField]
    UISprite _spRandom;

	[SerializeField]
	UILabel _labelAmount;

    [SerializeField]
    UILabel _labelName;

    [SerializeField]
    UISprite _spriteFrame;


	/// <summary>
	/// Subscribing in Start emits the current value immediately, so a value assigned before Start
	/// is drawn at that point.
	/// </summary>
	readonly ReactiveProperty<API_user_mainPage.presentItemInfo> _cellInfoProperty =
		new ReactiveProperty<API_user_mainPage.presentItemInfo>();

	SAResourceLoadHelper _loader;


	public API_user_mainPage.presentItemInfo CellInfo{
		get { return _cellInfoProperty.Value; }
		set { _cellInfoProperty.Value = value; }
	}

	public string ThumbnailResID { get; private set; }

	void Start(){

		_loader = new SAResourceLoadHelper ();

		_cellInfoProperty.Subscribe((itemInfo) => {

            //サプライズアイテム「はてな」なら
            if (itemInfo.PRESENT_DISP_TYPE == 1)
            {
                _spRandom.gameObject.SetActive(true);
            }
            else
            {
                _spRandom.gameObject.SetActive(false);
            }
            // Items whose FILE_PATH equals RANDOM_ITEM show "？" instead of their count,
            // independent of the PRESENT_DISP_TYPE overlay set above.
            _labelAmount.text = string.Format ("{0}個", itemInfo.FILE_PATH == RANDOM_ITEM ? "？" : itemInfo.COUNT.ToString());
            _labelName.text = itemInfo.ITEM_NAME;

			//アイコンテクスチャ
			ThumbnailResID = AppManager.GetFilePathToResourceID (AppDefine.RESOURCE_TYPE.ITEM_ICON,
				itemInfo.FILE_PATH);

			SAResourceManager.SetSprite (ThumbnailResID,_spThumbnail);
		    

            //レアリティによるアイコンの変更
		    var resName = UIPageGem_PurchaseYesNoDialog.getUnitFrameResName(
                itemInfo.ITEM_DIV_CODE, itemInfo.RARE_RANK);
		    // An empty frame name hides the frame instead of showing a blank sprite.
		    _spriteFrame.gameObject.SetActive(!string.IsNullOrEmpty(resName));
			_spriteFrame.spriteName = resName;
		});
	}
}
