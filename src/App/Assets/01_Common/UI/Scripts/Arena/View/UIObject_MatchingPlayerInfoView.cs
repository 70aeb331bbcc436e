/*
 * Shows a matched opponent's season, name, rating, emblem and deck name. Every non-null value
 * assigned to UserInfo is copied into the serialized labels and emblem.
 */
using UnityEngine;

using UniRx;
using WeldaNex;

/// <summary>
/// マッチ対戦相手の情報を表示するためのキャラクター情報ビュー<br/>
/// matching_player_info<br/>
/// </summary>
/// <description>
/// global.
/// </description>
public class UIObject_MatchingPlayerInfoView : SACustomBehaviour
{
	/////////////////
	/// Properties
	/////////////////


	// プレイヤー情報.
	ReactiveProperty<MatchingPlayerInfo> _userInfoProperty = new ReactiveProperty<MatchingPlayerInfo>();
	public MatchingPlayerInfo UserInfo {
		get {
			return _userInfoProperty.Value;
		}
		set {
			_userInfoProperty.Value = value;
		}
	}

	// シーズン.
	[SerializeField]
	UILabel _periodLabel;

	[SerializeField]
	UILabel _userNameLabel;

	[SerializeField]
	UILabel _ratingLabel;

	[SerializeField]
	UIObject_Emblem _emblem;

	// 使用中のデッキ名.
	[SerializeField]
	UILabel _labelDeckName;

	public SAResourceLoadHelper _loader;


	/////////////////
	/// Public Methods
	/////////////////

	void Start()
	{
		// Assigning null leaves the last values on screen; the first update happens only when a
		// non-null value is set after Start.
		_userInfoProperty.WhereNotNull().Subscribe(userInfo => {
			_periodLabel.text = userInfo.PeriodText;
			_userNameLabel.text = userInfo.UserName;
			_ratingLabel.text = userInfo.RatingText;
			_emblem.EmblemPartsList = userInfo.EmblemPartsList;
			_labelDeckName.text = userInfo.DeckName;
		});
	}
}
