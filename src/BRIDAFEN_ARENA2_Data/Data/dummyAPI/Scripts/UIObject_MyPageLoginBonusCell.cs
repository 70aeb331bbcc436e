/*
 * Shows one login campaign reward. SetUp stores the info and resolves the item icon. For character
 * rewards it also picks a unit frame from the item division code and rarity, and shows the frame
 * and details and enables the button. Received and current flags toggle their markers. Nothing is
 * shown until SetUp runs.
 */
using UnityEngine;

using WeldaNex;

public class UIObject_MyPageLoginBonusCell : MonoBehaviour
{
	[SerializeField] UIButton _button = null;
	[SerializeField] UISprite _itemSprite = null;
	[SerializeField] UISprite _unitframeSprite = null;
	[SerializeField] GameObject _detailsSprite = null;
	[SerializeField] GameObject _getSprite = null;
	[SerializeField] GameObject _selectSprite = null;
	[SerializeField] UILabel _countLabel = null;

	
	API_user_mainPage.loginCampItemInfo _info;
	
	public API_user_mainPage.loginCampItemInfo ItemInfo { get { return _info; } }

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	public void SetUp(API_user_mainPage.loginCampItemInfo info)
	{
		_info = info;
		// The file path becomes a resource id of the item-icon type, and the sprite is then set by
		// that id.
		string resName = AppManager.GetFilePathToResourceID 
			(AppDefine.RESOURCE_TYPE.ITEM_ICON , info.itemInfo.FILE_PATH);
		SAResourceManager.SetSprite(resName, _itemSprite);
		
		if(info.itemInfo.charaInfo != null) {
			string frameResName = UIPageGem_PurchaseYesNoDialog.getUnitFrameResName(info.itemInfo.charaInfo.ITEM_DIV_CODE, info.itemInfo.charaInfo.RARE_RANK);
			_unitframeSprite.spriteName = frameResName;
			// Only character rewards toggle the count label here: it shows only for amounts above
			// 1, so a single unit hides it.
			_countLabel.gameObject.SetActive(info.itemInfo.AMOUNT>1); // >1 ... 1未満はないはず、、、
		}
		// The text is always set; an AMOUNT of 3 gives "×3".
		_countLabel.text = "×"+info.itemInfo.AMOUNT;
	
		bool isChara = info.itemInfo.charaInfo != null;
		_unitframeSprite.gameObject.SetActive(isChara);
		_detailsSprite.gameObject.SetActive(isChara);
		_unitframeSprite.gameObject.SetActive(isChara);
		_itemSprite.gameObject.SetActive(true);
		
		// The click handler is active only for character rewards.
		_button.enabled = info.itemInfo.charaInfo != null;
		// Any positive flag shows the marker: GET_FLG for received, CURRENT_FLG for the current
		// day.
		_getSprite.SetActive(info.GET_FLG>0);
		_selectSprite.SetActive(info.CURRENT_FLG>0);
	}
}
