/*
 * A scroll-list cell that shows one resource-swap entry and lets the user pick a replacement and
 * apply it to live UI objects. The list passes in a ResourceSwapInfo through SetValue, which
 * stores it in a reactive property. Start subscribes to that property and, for each new entry,
 * fills the labels, rebuilds the target popup and binds the entry's Filter so that typing narrows
 * the popup. The input, popup and execute handlers read from and write back into the current
 * entry, so the filter text and the selection live on the entry, not on the cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using WeldaNex;
using UniRx;
using System;

/// <summary>
/// テスト：ゲーム内リソースの差し替え Cell
/// </summary>
public class UIObject_DebugTool_SwapCell : SACustomBehaviour, IScrollableCell<object>
{
	#region Member Variables

	/// <summary>カテゴリ テキストラベル</summary>
	[SerializeField]
	UILabel _categoryLabel;

	/// <summary>概要 テキストラベル</summary>
	[SerializeField]
	UILabel _overviewLabel;

	/// <summary>正規表現 テキストラベル</summary>
	[SerializeField]
	UILabel _regexLabel;

	[SerializeField]
	UIPopupList _swapTargetPopupList;

	[SerializeField]
	UIInput _filterInput;

	[SerializeField]
	UIButton _excuteButton;

	[SerializeField]
	UIButton _selectUpButton;

	[SerializeField]
	UIButton _selectDownButton;

	#endregion // Member Variables


	#region IScrollableCell<T> implements

	Transform IScrollableCell<object>.GetTransform()
	{
		return this.CacheTransform;
	}

	object IScrollableCell<object>.GetValue()
	{
		return _swapInfoProperty.Value;
	}

	void IScrollableCell<object>.SetValue(object value)
	{
		// The as cast yields null for any other type; WhereNotNull in Start drops that.
		_swapInfoProperty.Value = value as UIPageDebug_SwapTexture.ResourceSwapInfo;
	}

	readonly ReactiveProperty<UIPageDebug_SwapTexture.ResourceSwapInfo> _swapInfoProperty = new ReactiveProperty<UIPageDebug_SwapTexture.ResourceSwapInfo>();

	#endregion // IScrollableCell<T> implements


	#region UI Operator

	//----------------------------------------------
	// UI操作
	//----------------------------------------------

	void Start()
	{
		// CompositeDisposableの作成
		CompositeDisposable swapInfoBindDisposable = null;

		// For each new entry, the previous entry's Filter subscription is disposed first, so only
		// the current entry's filter drives the popup.
		_swapInfoProperty
			.WhereNotNull() // SetValue 時に null がセットされる可能性があるのでフィルタリングする
			.Subscribe(swapInfo =>
			{
				// 古い CompositeDisposable を破壊する
				if (swapInfoBindDisposable != null)
				{
					swapInfoBindDisposable.Dispose();
					swapInfoBindDisposable = null;
				}

				// 更新があったので生成しなおす
				swapInfoBindDisposable = new CompositeDisposable();

				_categoryLabel.text = swapInfo.Template.CategoryText;
				_overviewLabel.text = swapInfo.Template.OverviewText;
				_regexLabel.text = swapInfo.Template.RegexText;
				this.SetSwapTargetPopup(string.Empty, swapInfo.SwapTargetList, swapInfo.Selected);
				// Shows the first item after sorting; FirstOrDefault gives null when the list is
				// empty.
				_swapTargetPopupList.value = _swapTargetPopupList.items.FirstOrDefault();
				_filterInput.value = string.Empty;

				// ReactiveProperty sends its current value on subscribe, so the popup is rebuilt
				// at once with the entry's existing filter. The subscription is tied to the
				// per-entry disposable and dropped when the next entry arrives.
				swapInfo.Filter
					.Subscribe(filter =>
					{
						this.SetSwapTargetPopup(filter, swapInfo.SwapTargetList, swapInfo.Selected);
					})
					.AddTo(swapInfoBindDisposable);
			});

		_filterInput.onChange.Add(new EventDelegate(() =>
		{
			// Typing updates the entry's Filter, which triggers the subscription above and
			// refilters the popup; this needs an entry to have been set.
			_swapInfoProperty.Value.Filter.Value = _filterInput.value;
		}));

		_swapTargetPopupList.onChange.Add(new EventDelegate(() =>
		{
			_swapInfoProperty.Value.Selected = _swapTargetPopupList.value;
		}));

		_excuteButton.onClick.Add(new EventDelegate(() =>
		{
			this.ExcuteSwap(_swapInfoProperty.Value.Template.RegexText, _swapInfoProperty.Value.Selected);
		}));
	}

	/// <summary>
	/// 差し替え対象ポップアップを設定する
	/// </summary>
	/// <param name="filter">フィルタテキスト</param>
	/// <param name="swapTargetList">差し替え対象のリスト</param>
	void SetSwapTargetPopup(string filter, List<string> swapTargetList, string selected)
	{
		// An empty filter keeps every target; otherwise a target is kept if it contains the filter
		// or is the current selection. For example, targets b01, a02 and a01 with filter a and
		// selection b01 give a01, a02, b01.
		_swapTargetPopupList.items = (filter.IsNullOrEmpty() ? swapTargetList : swapTargetList.Where(target => (target.Contains(filter) || target == selected)))
			.OrderBy(a => a)
			.Distinct()
			.ToList();

		// Clearing before re-adding leaves one handler per button after each rebuild, so handlers
		// don't stack.
		_selectUpButton.onClick.Clear();
		_selectDownButton.onClick.Clear();

		_selectUpButton.onClick.Add(new EventDelegate(() =>
		{
			// Steps up one item and stops at the first; a value not in the list (IndexOf -1) also
			// lands on the first item.
			int currentIndex = _swapTargetPopupList.items.IndexOf(_swapTargetPopupList.value);
			currentIndex--;
			if (currentIndex < 0)
			{
				currentIndex = 0;
			}

			_swapTargetPopupList.value = _swapTargetPopupList.items[currentIndex];
		}));

		_selectDownButton.onClick.Add(new EventDelegate(() =>
		{
			// Steps down one item and stops at the last; with 3 items, index 2 stays at 2.
			int currentIndex = _swapTargetPopupList.items.IndexOf(_swapTargetPopupList.value);
			currentIndex++;
			if (currentIndex >= _swapTargetPopupList.items.Count)
			{
				currentIndex = (_swapTargetPopupList.items.Count - 1);
			}

			_swapTargetPopupList.value = _swapTargetPopupList.items[currentIndex];
		}));

	}

	/// <summary>
	/// 実行
	/// </summary>
	/// <param name="regexText"></param>
	/// <param name="selected"></param>
	void ExcuteSwap(string regexText, string selected)
	{
		// Only the exact text ([^&]+) is replaced. For example, regex icon_([^&]+) with selection
		// 01 gives RES_ID_icon_01.
		var resourceId = "RES_ID_" + regexText.Replace("([^&]+)", selected);

		SAParsedInfo_ResIDInfo resIdInfo = SAResourceManager.makeLoadInfo(resourceId);

		// Atlas resources swap sprites; any other pack type is loaded as a Texture2D.
		if (resIdInfo._packType == SAParsedInfo_ResIDInfo.PackType.NGUIAtlas)
		{

			// スプライトの差し替え
			IEnumerable<UISprite> swapTargetObj = GameObject.FindObjectsOfType<GameObject>()
				.Select(obj => obj.GetComponent<UISprite>())
				.Where(spriteObj => (spriteObj != null) && Regex.IsMatch(spriteObj.spriteName, regexText));

			SAResourceManager.LoadSpritePairAsObservable(resourceId)
				.Subscribe(spritePair => {
					swapTargetObj.ForEach(spriteObj => spritePair.SetSprite(spriteObj));
				});

		}
		else
		{

			// テクスチャの差し替え
			IEnumerable<UITexture> swapTargetObj = GameObject.FindObjectsOfType<GameObject>()
				.Select(obj => obj.GetComponent<UITexture>())
				.Where(textureObj => (textureObj != null) && (textureObj.mainTexture != null) && Regex.IsMatch(textureObj.mainTexture.name, regexText));

			SAResourceManager.LoadResourceAsObservable<Texture2D>(resourceId)
				.Subscribe(texture => {
					swapTargetObj.ForEach(textureObj => textureObj.mainTexture = texture);
				});

		}

	}

	#endregion // UI Operator

}
