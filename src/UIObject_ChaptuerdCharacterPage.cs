/*
 * Fills one page with character thumbnails. Once both the thumbnail prefab and the character list
 * are non-null, and on any later change, the subscription destroys the page's previous thumbnails.
 * It then creates a new thumbnail for each character paired with a slot widget and sets that
 * thumbnail's character info. The list view sets both inputs right after it creates the page.
 */
using System.Collections.Generic;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIObject_ChaptuerdCharacterPageView : AppCustomBehaviour
{
    [SerializeField]
    private List<UIWidget> _thumbnailRootWidgetList;
    private ReactiveProperty<GameObject> _thumbnailPrefabProperty = new ReactiveProperty<GameObject>();
    private ReactiveProperty<List<CharacterThumbnailInfo>> _capturedCharacterInfoListProperty = new ReactiveProperty<List<CharacterThumbnailInfo>>();

    public GameObject ThumbnailPrefab { get { return _thumbnailPrefabProperty.Value; } set { _thumbnailPrefabProperty.Value = value; } }
    public List<CharacterThumbnailInfo> CapturedCharacterInfoList { get { return _capturedCharacterInfoListProperty.Value; } set { _capturedCharacterInfoListProperty.Value = value; } }
    private List<UICommonObject_CharacterThumbnail> _thumbnailList = new List<UICommonObject_CharacterThumbnail>();


    private void Start()
    {
        _thumbnailPrefabProperty
        .WhereNotNull()
        .CombineLatest(
            _capturedCharacterInfoListProperty.WhereNotNull(),
            (x, y) => new { thumbnailPrefab = x, capturedCharacterInfoList = y })
            .Subscribe(zipedValue =>
            {
                // Old thumbnails are destroyed before new ones are made so a changed list never
                // leaves stale entries.
                _thumbnailList.ForEach(thumbnail => Destroy(thumbnail.CacheGameObject));
                _thumbnailList.Clear();

                // Pairs characters with slot widgets by position: First is the character info and
                // Second is the slot the thumbnail is created under.
                zipedValue.capturedCharacterInfoList
                .WrapedZip(_thumbnailRootWidgetList)
                .ForEach(zipedThumbnailValue =>
                {
                    var thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(zipedValue.thumbnailPrefab, zipedThumbnailValue.Second, false, false, false, false, false, true);
                    thumbnail.CharacterInfo = zipedThumbnailValue.First;
                    _thumbnailList.Add(thumbnail);
                });
            });
    }
}
