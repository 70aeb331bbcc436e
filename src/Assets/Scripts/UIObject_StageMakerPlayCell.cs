/*
 * Fills one row of a scrollable stage list from a DataObject: title, author, challenger, winner
 * and good counts, favorite state, tag icons and enemy unit icons. The scroll view hands row data
 * in through SetValue and reads it back with GetValue, and GetTransform gives the cached
 * transform. Tag and unit sprites are all hidden first and then only those present in the data are
 * shown, so a reused row keeps no old icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using WeldaNex;
using WeldaNex.Server;

public class UIObject_StageMakerPlayCell : AppCustomBehaviour, IScrollableCell<object>
{
    /// <summary>
    /// Row payload; Loder is passed on to each unit icon for loading its sprite.
    /// </summary>
    public class DataObject
    {
        public API_maker_getStageList.stageInfo StageInfo { get; set; }
        public SAResourceLoadHelper Loder { get; set; }
        public bool IsMyStage { get; set; }
    }

    private const string StageMakerIcon = "StageMakerScreen_ico_tag_0";
    private const string StageMakerIconFrame = "CommonUI_thumb_frame_0";

    private const string FavoriteIconON = "StageMakerScreen_ico_02";
    private const string FavoriteIconOFF = "StageMakerScreen_ico_03";

    private DataObject _object;

    [SerializeField]
    private UILabel _userNameLabel;
    [SerializeField]
    private UILabel _stageNameLabel;
    [SerializeField]
    private UILabel _challengerLabel;
    [SerializeField]
    private UILabel _winnerLabel;
    [SerializeField]
    private UILabel _goodLabel;

    [SerializeField]
    private UIButton _favoriteButton;

    [SerializeField]
    private List<UISprite> _tagList;
    [SerializeField]
    private List<UISprite> _unitList;
    [SerializeField]
    private List<UISprite> _unitFrameList;

    [SerializeField]
    private UISprite _challengeSprite;
    [SerializeField]
    private UISprite _clearSprite;
    [SerializeField]
    private UISprite _goodSprite;

    private Color _onColor = new Color(1, 1, 1);
    /// <summary>
    /// Dark colour for the challenge, clear and good indicators when their flag is off.
    /// </summary>
    private Color _offColor = new Color(0.49019607843137254901960784313725f, 0, 0);

    private void Start ()
    {

    }

    private void Update()
    {

    }

    public void SetValue(object value)
    {
        // A value that is not a DataObject throws an InvalidCastException here.
        this._object = (DataObject)value;

        _stageNameLabel.text = _object.StageInfo.TITLE;
        _userNameLabel.text = _object.StageInfo.USER_NAME;
        _challengerLabel.text = _object.StageInfo.CHALLENGER_COUNT.ToString();
        _winnerLabel.text = _object.StageInfo.WINNER_COUNT.ToString();
        _goodLabel.text = _object.StageInfo.GOOD_COUNT.ToString();

        // Any positive flag counts as on, here and for the three indicator sprites.
        _favoriteButton.normalSprite = _object.StageInfo.FAVORITE_FLG > 0 ? FavoriteIconON : FavoriteIconOFF;
        // The favorite button is hidden on the viewer's own stages.
        _favoriteButton.gameObject.SetActive(!this._object.IsMyStage);

        _challengeSprite.color = _object.StageInfo.CHALLENGER_FLG > 0 ? _onColor : _offColor;
        _clearSprite.color = _object.StageInfo.WINNER_FLG > 0 ? _onColor : _offColor;
        _goodSprite.color = _object.StageInfo.GOOD_FLG > 0 ? _onColor : _offColor;

        foreach(var sprite in this._tagList)
        {
            sprite.gameObject.SetActive(false);
        }
        // The stage's tag count must not exceed the _tagList entries, since index i is used for
        // both lists.
        for(int i = 0; i < this._object.StageInfo.tagList.Count; i++)
        {
            // Tag codes start at 0 while sprite names start at 1, so TAG_CODE 0 shows
            // "StageMakerScreen_ico_tag_01".
            this._tagList[i].spriteName = StageMakerIcon + (this._object.StageInfo.tagList[i].TAG_CODE+1);
            this._tagList[i].gameObject.SetActive(true);
        }

        foreach(var sprite in this._unitList)
        {
            sprite.gameObject.SetActive(false);
        }
        foreach (var enemyDeck in this._object.StageInfo.enemyDeckList)
        {
            // Negative position codes are skipped; others index _unitList directly, so they must
            // be below its count.
            if(enemyDeck.POSITION_CODE >= 0)
            {
                var icon = this._unitList[enemyDeck.POSITION_CODE].GetComponent<UIObject_StageMakerCellUnitIcon>();
                // The icon loads its sprite asynchronously and shows its object once loaded.
                icon.SetSprite(this._object.Loder, enemyDeck.charaInfo.FILE_PATH, enemyDeck.charaInfo.RARE_RANK);
            }
        }

    }

    /// <summary>
    /// Only the sprite changes; the stored FAVORITE_FLG keeps its old value.
    /// </summary>
    public void changeSpriteFavoriteButton(bool isFavorite)
    {
        _favoriteButton.normalSprite = isFavorite ? FavoriteIconON : FavoriteIconOFF;
    }

    public object GetValue()
    {
        return _object;
    }

    public Transform GetTransform()
    {
        return CacheTransform;
    }
}
