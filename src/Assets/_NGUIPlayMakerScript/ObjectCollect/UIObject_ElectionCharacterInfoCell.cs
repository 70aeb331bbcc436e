/*
 * Cell that shows one character's thumbnail, HP and ATK. Assigning CharacterInfo pushes a value
 * into a reactive property, and Start subscribes to that property. A null value shows the empty
 * object and hides every other widget. A non-null value reveals the widgets and loads the
 * thumbnail asynchronously through the info's cached sprite observable.
 */
using UnityEngine;
using UniRx;
using WeldaNex;
using System.Collections.Generic;

/// <summary>
/// キャラ情報のセル
/// </summary>
public class UIObject_ElectionCharacterInfoCell : AppCustomBehaviour
{
	/* ========================================================================== */
	//   変数定義
	/* ========================================================================== */
    // キャラ情報
	ReactiveProperty<ElectionCharacterInfo> _characterInfoProperty = new ReactiveProperty<ElectionCharacterInfo>();

	[SerializeField]
	UISprite _characterThumbnailSprite;     // キャラのサムネイル
	[SerializeField]
	GameObject _emptyObject;                // 未設定時に表示するオブジェクト
	[SerializeField]
	UILabel _hpLabel;                       // HP
	[SerializeField]
	UILabel _atkLabel;                      // ATK
	[SerializeField]
	List<UISprite> _skillPointSpriteList;      //スキルポイント x Max値

    //キャラ情報を設定
    public ElectionCharacterInfo CharacterInfo
    {
        get { return _characterInfoProperty.Value; }
        // Only a changed value reaches the Start subscription, because a UniRx ReactiveProperty
        // skips a value equal to its current one. Assigning the same instance again does nothing.
        set { _characterInfoProperty.Value = value; }
    }

    /// <summary>
    /// A UniRx ReactiveProperty sends its current value to each new subscriber. With no info
    /// assigned before Start, that value is null, so the cell begins in its empty state.
    /// </summary>
    void Start()
    {
		//キャラ情報が設定された時のサムネイル差し替え表示を行う
        _characterInfoProperty.Do(charaInfo =>
        {
            // This visibility step runs for every value, including null. Clearing CharacterInfo
            // therefore switches back to the empty display without waiting for any load.
            _emptyObject.SetActive(charaInfo == null);
            _characterThumbnailSprite.cachedGameObject.SetActive(charaInfo != null);
            _hpLabel.cachedGameObject.SetActive(charaInfo != null);
            _atkLabel.cachedGameObject.SetActive(charaInfo != null);
            _skillPointSpriteList.ForEach(skillPointSprite =>
            {
                skillPointSprite.cachedGameObject.SetActive(charaInfo != null);
            });
        }).Where(charaInfo => charaInfo != null).SelectMany(charaInfo => charaInfo.GetCacheCharacterThumbnailSpritePairObservable()).Subscribe(spritePair =>
        {
            // This runs only for non-null info, once its sprite pair has arrived. The labels get a
            // placeholder rather than values read from the info.
            spritePair.SetSprite(_characterThumbnailSprite);
            _hpLabel.text = "?";
            _atkLabel.text = "?";
        });
    }
}
