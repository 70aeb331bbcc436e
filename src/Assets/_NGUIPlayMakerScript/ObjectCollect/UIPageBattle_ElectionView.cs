/*
 * Holds what a selection-screen cell needs for one character: deck order, leader flag and
 * thumbnail resource ID. It also keeps a lazily filled cache of the loaded thumbnail sprite. Cells
 * get the sprite through GetCacheCharacterThumbnailSpritePairObservable, which loads the sprite
 * the first time and afterwards replays the cached pair.
 */
using System;
using WeldaNex;
using UniRx;
using UnityEngine;

/// <summary>
/// 選出画面で扱う情報.
/// </summary>
public class ElectionCharacterInfo
{
	/* ========================================================================== */
	//   変数定義
	/* ========================================================================== */
	// キャラクターのサムネイル画像リソースID.
	public string CharacterThumbnailResID { get; private set; }
	// デッキに所属する順番.
	public int DeckOrder { get; private set; }
    // 先頭に配置されているかどうか.
	public bool IsLeader { get; private set; }

	// キャラクターのサムネイル画像リソースのキャッシュ情報.
	SAResourceManager.SpritePair _cacheCharacterThumbnailSpritePair = null;

	/* ========================================================================== */
	//   Public Method
	/* ========================================================================== */
	public ElectionCharacterInfo(int deckOrder, string characterThumbnailResID, bool isLeader)
	{
		DeckOrder = deckOrder;
		CharacterThumbnailResID = characterThumbnailResID;
        IsLeader = isLeader;
    }

	/// <summary>
	/// キャラクターのサムネイル画像リソースを返すObservable.
    /// 結果はキャッシュしておく.
	/// </summary>
	public IObservable<SAResourceManager.SpritePair> GetCacheCharacterThumbnailSpritePairObservable()
	{
		// The cache is written only when the load observable emits. Any call made before a load
		// has finished starts another load.
		if (_cacheCharacterThumbnailSpritePair == null)
		{
			return SAResourceManager.LoadSpritePairAsObservable(CharacterThumbnailResID, false).Do(spritePair => _cacheCharacterThumbnailSpritePair = spritePair);
		}
		else
		{
			// Once the cache is filled, each call emits the stored pair synchronously and
			// completes without touching resources.
			return Observable.Return(_cacheCharacterThumbnailSpritePair);
		}
	}
}
