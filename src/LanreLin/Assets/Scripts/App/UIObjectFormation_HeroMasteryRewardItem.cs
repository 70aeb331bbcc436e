/*
 * Fills one reward row: a character thumbnail when the item carries charaInfo, otherwise an item
 * sprite, plus a name label that adds amount and unit only when both are meaningful.
 */
using UnityEngine;
using System;
using WeldaNex;
using UniRx;

/// <summary>
/// ご褒美のアイテムパーツ
/// </summary>
public class UIObjectFormation_HeroMasteryRewardItem : SACustomBehaviour
{
    [SerializeField]
    private UIWidget    _thumbnailRoot;                 //サムネイル生成位置
    [SerializeField]
    private UISprite    _sprItem;                       //アイテム画像
    [SerializeField]
    private UILabel     _labelItemName;                 //アイテム名

    private UICommonObject_CharacterThumbnail _thumbnail;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The name gets amount and unit only for AMOUNT above 1 with a non-empty UNIT_NAME: AMOUNT 3
    /// gives name, space, 3, unit; AMOUNT 1 gives the bare name.
    /// </summary>
    public void Setup(API_common.itemInfo itemInfo, GameObject thumbnailPrefab)
    {
        // Each call with charaInfo builds a new thumbnail under _thumbnailRoot; _thumbnail keeps
        // only the latest.
        if(itemInfo.charaInfo != null)
        {
            //武将アイテムの場合はサムネイルを描画する
            _thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(thumbnailPrefab, _thumbnailRoot, true, true, false, false, false, true);
            _thumbnail.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(itemInfo.charaInfo);
        }
        else
        {
            //画像
            bool isSpriteActive = !String.IsNullOrEmpty(itemInfo.FILE_PATH);
            // Unlike the cost item, the sprite is hidden when FILE_PATH is empty.
            _sprItem.gameObject.SetActive(isSpriteActive);
            if(isSpriteActive)
            {
                string path = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.ITEM_ICON, itemInfo.FILE_PATH);
                SAResourceManager.SetSprite(path, _sprItem);
            }
        }

        //アイテム名
        _labelItemName.text = itemInfo.AMOUNT > 1 && !String.IsNullOrEmpty(itemInfo.UNIT_NAME) ?
            (itemInfo.ITEM_NAME + " " + itemInfo.AMOUNT + itemInfo.UNIT_NAME) : itemInfo.ITEM_NAME;
    }
}
