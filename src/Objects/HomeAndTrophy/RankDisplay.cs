/*
 * Shows one battle participant's profile in the watching list: name, emblem, rating, rank, deck
 * name and character thumbnails. It also forwards thumbnail taps to OnClickThumbnailObservable.
 * Start waits for the first non-null ThumbnailPrefab and builds the hero and servant thumbnails
 * once. It then follows PlayerInfo and redraws whenever a non-null value arrives. Both values are
 * reactive properties, so either may be set before or after Start, and the current PlayerInfo is
 * picked up as soon as the thumbnails exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UniRx;
using UnityEngine;
using CountAnimation;

public class UIObject_WatchingUserInfoView : AppCustomBehaviour
{
	[SerializeField] private GameObject _userInfoViewObject;
	[SerializeField] private GameObject _rivalUserInfoViewObject;
	[SerializeField] private UILabel _userNameLabel;
	[SerializeField] private UILabel _rivalUserNameLabel;
	[SerializeField] private UIObject_Emblem _emblemRoot;
	[SerializeField] private UILabel _ratingLabel;
	[SerializeField] private UILabel _rankLabel;
	[SerializeField] private UIWidget _heroThumbnailRoot;
	[SerializeField] private List<UIWidget> _servantThumbnailRootList;
	[SerializeField] private UILabel _labelDeckName;

	//プレファブ
	private UICommonObject_CharacterThumbnail _heroThumbnail;
	private List<UICommonObject_CharacterThumbnail> _servantThumbnailList;

	/// <summary>
	/// Only the first non-null prefab is used; assigning another one later does not rebuild the
	/// thumbnails.
	/// </summary>
	private UniRx.ReactiveProperty<GameObject> _thumbnailPrefabProperty = new UniRx.ReactiveProperty<GameObject>();
	public GameObject ThumbnailPrefab
	{
		set { _thumbnailPrefabProperty.Value = value; }
		get { return _thumbnailPrefabProperty.Value; }
	}

	/// <summary>
	/// Each non-null assignment redraws the view; null is filtered out and leaves the previous
	/// display in place.
	/// </summary>
	private UniRx.ReactiveProperty<WatchingInfo.BattlePlayerInfo> _playerInfoProperty = new UniRx.ReactiveProperty<WatchingInfo.BattlePlayerInfo>();
	public WatchingInfo.BattlePlayerInfo PlayerInfo
	{
		get { return _playerInfoProperty.Value; }
		set { _playerInfoProperty.Value = value; }
	}

	/// <summary>
	/// Every created thumbnail pushes its clicked info here, so one subscription covers the hero
	/// and all servants.
	/// </summary>
	private UniRx.Subject<CharacterThumbnailInfo> _onClickThumbnailSubject = new UniRx.Subject<CharacterThumbnailInfo>();
	public IObservable<CharacterThumbnailInfo> OnClickThumbnailObservable { get { return _onClickThumbnailSubject; } }

	//-------------------------------------------------------------------------------
	void Start()
	{
		// アイコン表示.
		_thumbnailPrefabProperty.WhereNotNull().Take(1).Do(thumbnailPrefab =>
		{
			//プレハブを各サムネイルのルートに生成
			_heroThumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(thumbnailPrefab, _heroThumbnailRoot, true, true, false, true, false, true);
			// One thumbnail is built per servant root, in list order, so entry i of
			// _servantThumbnailList sits under root i.
			_servantThumbnailList = _servantThumbnailRootList
				.Select(root => UICommonObject_CharacterThumbnail.CreateThumbnail(thumbnailPrefab, root, true, true, false, true, false, true))
				.ToList();

			// A single shared callback relays each thumbnail click into _onClickThumbnailSubject.
			Action<CharacterThumbnailInfo> thumbnailOnClick = cInfo => _onClickThumbnailSubject.OnNext(cInfo);
			_heroThumbnail.OnClick = thumbnailOnClick;
			_servantThumbnailList.ForEach(thumbnail => thumbnail.OnClick = thumbnailOnClick);
		}).SelectMany(_ => _playerInfoProperty.Where(pInfo => pInfo != null)).Subscribe(playerInfo =>
		{
			// IsRival decides which of the two views is shown, and both name labels are written
			// below so the visible one has the name.
			_userInfoViewObject.SetActive(!playerInfo.IsRival);
			_rivalUserInfoViewObject.SetActive(playerInfo.IsRival);

			// ユーザー名表示
			_userNameLabel.text = playerInfo.UserName;
			_rivalUserNameLabel.text = playerInfo.UserName;

			// エンブレム表示
			{
				_emblemRoot.EmblemPartsList = playerInfo.EmblemPartsList;
			}

			// 成績-レーティング表示
			{
				int ratingCount = playerInfo.Ratio;

				// Ratio is held in tenths: 1234 splits into 123 and 4 and is shown as "123.4".
				_ratingLabel.text = (ratingCount / 10) + "." + (ratingCount % 10);
			}
			// 成績-ランク表示
			{
				_rankLabel.text = "ランク " + playerInfo.RankName;
			}

			//顔アイコン
			_heroThumbnail.CharacterInfo = playerInfo.DeckThumbnailInfo.FirstOrDefault(cInfo => cInfo.IsLeader);
			// デッキ名
			_labelDeckName.text = playerInfo.DeckName;

			//サーバントアイコン
			_servantThumbnailList.ForEach(thumbnail => thumbnail.CharacterInfo = null);
			// All servant slots are cleared first, so a slot with no matching entry shows nothing
			// instead of the previous player's character. Non-leader entries, in deck order, then
			// go to the slots WrapedZip pairs them with. The hero slot above gets the first leader
			// entry, or null if there is none.
			_servantThumbnailList.WrapedZip(playerInfo.DeckThumbnailInfo.Where(cInfo => !cInfo.IsLeader)).ForEach(zipedValue => zipedValue.First.CharacterInfo = zipedValue.Second);
		});
	}
}
