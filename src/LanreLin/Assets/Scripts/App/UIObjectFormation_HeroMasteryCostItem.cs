/*
 * Fills one row of a cost breakdown: an item icon loaded from FILE_PATH and a name label,
 * optionally comparing the owned amount with the required amount.
 */
using UnityEngine;
using System;
using WeldaNex;
using UniRx;

/// <summary>
/// コスト内訳のアイテムパーツ
/// </summary>
public class UIObjectFormation_HeroMasteryCostItem : SACustomBehaviour
{
    [SerializeField]
    private UISprite    _sprItem;                         //アイテムアイコン
    [SerializeField]
    private UILabel     _labelItemName;                   //アイテム名

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Setup(API_common.itemInfo itemInfo, bool isShowOwnerInfo = false)
    {
        //画像
        bool isSpriteActive = !String.IsNullOrEmpty(itemInfo.FILE_PATH);
        // With no FILE_PATH the sprite is neither loaded nor hidden, so it keeps whatever it
        // showed before.
        if(isSpriteActive)
        {
            string path = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.ITEM_ICON, itemInfo.FILE_PATH);
            SAResourceManager.SetSprite(path, _sprItem);
        }

        // The owned amount is white when it covers AMOUNT and red when short: AMOUNT 5 with
        // OWNER_AMOUNT 3 is red, 5 with 5 is white. Without owner info, an empty UNIT_NAME shows
        // the name alone.
        if(isShowOwnerInfo)
        {
            //UI設定に所持数表示あり
            string COLOR_CODE_FOR_UPDATE = itemInfo.OWNER_AMOUNT >= itemInfo.AMOUNT ? "FFFFFFFF" : "FF0000FF";
            _labelItemName.text = String.Format("{0}{1}{2} (所持 [{3}]{4}[-]{5})",
                itemInfo.ITEM_NAME,
                itemInfo.AMOUNT,
                itemInfo.UNIT_NAME,
                COLOR_CODE_FOR_UPDATE,
                itemInfo.OWNER_AMOUNT,
                itemInfo.UNIT_NAME);
        }
        else
        {
            //材料名だけ
            _labelItemName.text = String.IsNullOrEmpty(itemInfo.UNIT_NAME) ? itemInfo.ITEM_NAME :
                (itemInfo.ITEM_NAME + itemInfo.AMOUNT + itemInfo.UNIT_NAME);
        }
    }
}
