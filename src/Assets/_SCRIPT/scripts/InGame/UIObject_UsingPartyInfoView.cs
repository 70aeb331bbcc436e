/*
 * Shows a party's name, its leader and its other members as character thumbnails. A thumbnail
 * prefab is loaded once, and one thumbnail is created for the leader root and one for each unit
 * root. Only then is the party info stream subscribed, so each later PartyInfo assignment refills
 * the existing thumbnails instead of creating new ones.
 */
using WeldaNex;
using System;
using System.Linq;
using UniRx;
using UnityEngine;

public class UIObject_UsingPartyInfoView : AppCustomBehaviour
{
    const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";

    #region SerializeField

    [SerializeField]
    private UILabel _partyNameLabel;

    [SerializeField]
    private UIWidget _heroThumbnailRootWidget;

    [SerializeField]
    private System.Collections.Generic.List<UIWidget> _unitThumbnailRootWidgetList;

    #endregion

    #region Property

    public StageProgressInfo.PartyInfo PartyInfo
    {
        get { return _partyInfoProperty.Value; }
        set { _partyInfoProperty.Value = value; }
    }

    private UICommonObject_CharacterThumbnail _heroThumbnail;
    private System.Collections.Generic.List<UICommonObject_CharacterThumbnail> _unitThumbnailList;

    private ReactiveProperty<StageProgressInfo.PartyInfo> _partyInfoProperty = new ReactiveProperty<StageProgressInfo.PartyInfo>();

    #endregion

    private void Start()
    {
        // Tints the thumbnail of a character whose HP is at or below zero red and leaves the
        // others white.
        Func<CharacterThumbnailInfo, UnityEngine.Color> ChangeCharacterColorFunction =
            info =>
            {
                if (info.HP <= 0)
                {
                    return new UnityEngine.Color(0.8f, 0.3f, 0.3f);
                }
                else
                {
                    return new UnityEngine.Color(1f, 1f, 1f);
                }
            };

        // Creating the thumbnails in Do before SelectMany means they exist when party info
        // arrives, and ReactiveProperty replays its current value, so a party set before loading
        // ends is still shown.
        SAResourceManager.LoadResourceObjectAsObservable<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL, false)
            .Do(prefab =>
                {
                    this._heroThumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(prefab, this._heroThumbnailRootWidget);
                    this._unitThumbnailList = this._unitThumbnailRootWidgetList.Select(rootWidget => UICommonObject_CharacterThumbnail.CreateThumbnail(prefab, rootWidget)).ToList();
                })
            .SelectMany(this._partyInfoProperty.WhereNotNull())
            .Subscribe(
                partyInfo =>
                {
                    this._partyNameLabel.text = partyInfo.HeroName;
                    // First throws if the list has no leader, so every party assigned here must
                    // contain one.
                    this._heroThumbnail.CharacterInfo = partyInfo.CharacterInfoList.First(charaInfo => charaInfo.IsLeader);
                    // Unit slot i shows the member whose DeckOrder is i + 2, so slot 0 takes
                    // DeckOrder 2; a slot with no match is given null.
                    this._unitThumbnailList.Indexed()
                        .Select(indexedThumbneil => new
                                {
                                    thumbnail = indexedThumbneil.Value,
                                    info = partyInfo.CharacterInfoList.FirstOrDefault(charaInfo => charaInfo.DeckOrder == indexedThumbneil.Index + 2),
                                }
                    ).ForEach(
                        selectedValue =>
                        {
                            selectedValue.thumbnail.ChangeCharacterColorFunction = ChangeCharacterColorFunction;
                            selectedValue.thumbnail.CharacterInfo = selectedValue.info;
                        });
                })
            .AddTo(this);
    }
}
