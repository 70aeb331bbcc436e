/*
 * A draggable debug window that loads a JSON list of swap templates and turns each template into
 * the resource names it matches. It then shows those entries by category in a scrolling list of
 * swap cells. Start requests the cell prefab and the template JSON and waits for both to load. It
 * then tests every resource name from the resource ID table against each template's regex and
 * keeps capture group 1 as a swap target. Entries are grouped by category text, and choosing a
 * category rebuilds the list from that group.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using WeldaNex;
using UniRx;

/// <summary>
/// テスト：ゲーム内リソースの差し替え
/// </summary>
public class UIPageDebug_SwapTexture : SACustomBehaviour
{
	#region Const Variables

	/// <summary>ダイアログを出すリソースID</summary>
	const string RES_ID_DIALOG = "RES_ID_UIPAGEDEBUG_SWAPTEXTURE";

	/// <summary>セルを出すリソースID</summary>
	const string RES_ID_UIOBJECT_DEBUGTOOL_SWAPCELL = "RES_ID_UIOBJECT_DEBUGTOOL_SWAPCELL";

	/// <summary>テンプレートのJSONリソースID</summary>
	const string RES_ID_TEMPLATELIST = "RES_ID_TEMPLATELIST";

	#endregion // Const Variables


	#region Member Variables

	/// <summary>カテゴリを選択するポップアップリスト</summary>
	[SerializeField]
	UIPopupList _categoryPopupList;

	/// <summary>テクスチャを変更できる nguiAtlas スクロールルート</summary>
	[SerializeField]
	UITemplate_ScrollViewGenerator _scrollRoot;

	#endregion // Member Variables

	/// <summary>
	/// Groups keyed by CategoryText in first-seen order; _groupList holds the same keys in the same
	/// order for the category popup.
	/// </summary>
	List<IGrouping<string, ResourceSwapInfo>> _groupedSwapInfoList;
	List<string> _groupList = new List<string>();
	SAResourceLoadHelper Loader = new SAResourceLoadHelper();

	IEnumerator Start()
	{
		Loader.Request<GameObject>(RES_ID_UIOBJECT_DEBUGTOOL_SWAPCELL);
		Loader.Request<TextAsset>(RES_ID_TEMPLATELIST);

		// If the JSON asset is missing, the coroutine ends early and leaves the window empty.
		yield return new WaitWhile(() => !Loader.IsLoadEnd);

		TextAsset json = Loader.Get<TextAsset>(RES_ID_TEMPLATELIST);
		if (json == null)
		{
			yield break;
		}

		List<SAParsedInfo_ResIDInfo> allResInfo = SADataParser_ResIDInfo.Instance.ParseList();
		List<TemplateInfo> templateList = JsonMapper.ToObject<List<TemplateInfo>>(json.text);

		List<ResourceSwapInfo> _resourceSwapInfoList = templateList.Select(template => new ResourceSwapInfo()
		{
			Template = template,
			SwapTargetList = allResInfo
				// パターンに一致する名前を取ってくる
				.Where(resInfo => Regex.IsMatch(resInfo._resourceName, template.RegexText))
				// ワイルドカード部分の文字列を取り出す
				.Select(resInfo => Regex.Match(resInfo._resourceName, template.RegexText).Groups[1].Value)
				.ToList(),
		}).ToList();

		_groupedSwapInfoList = _resourceSwapInfoList.GroupBy(info => info.Template.CategoryText).ToList();
		_groupList = _groupedSwapInfoList.Select(roupedSwapInfo => roupedSwapInfo.Key).ToList();

		_categoryPopupList.items = _groupList;
		_categoryPopupList.onChange.Add(new EventDelegate(() =>
		{
			// The entry objects are kept between rebuilds, so a cell's Filter and Selected values
			// survive switching categories.
			_scrollRoot.SetUp(Loader.Get<GameObject>(RES_ID_UIOBJECT_DEBUGTOOL_SWAPCELL), _groupedSwapInfoList.FirstOrDefault(g => g.Key == _categoryPopupList.value).Cast<object>().ToList(), null, null);
		}));
		_categoryPopupList.value = _groupList.FirstOrDefault();

		// ドラッグで位置を移動できるようにする
		this.NGUIEventListener()
			.OnDragAsObservable()
			.Subscribe(delta =>
			{
				// The drag delta is added to the local position, so the whole window moves.
				base.transform.localPosition += new Vector3(delta.x, delta.y);
			})
			.AddTo(this);

		yield return 0;
	}

	#region UI Operator

	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	public void CloseWindow()
	{
		GameObject.Destroy(this.gameObject);
	}

	/// <summary>
	/// パネルの表示
	/// </summary>
	public static void OpenDialog()
	{
		GameObject dialogPrefab = Resources.Load("Temp/UIPageDebug_SwapTexture") as GameObject;
		// GameObject.Find returns null when no active object named Mask exists, and the next line
		// then throws.
		GameObject uiRoot = GameObject.Find("Mask");

		CreateWork(dialogPrefab, uiRoot.transform);
	}

	#endregion // UI Operator


	#region Inner classes

	/// <summary>
	/// テンプレート情報
	/// json から自動生成するために値名を縛っている。
	/// JsonMapper.ToObject に渡して自動生成させている。
	/// </summary>
	public class TemplateInfo
	{
		/// <summary>
		/// Field names match the JSON keys, because JsonMapper maps by name.
		/// </summary>
		public string CategoryText;
		public string OverviewText;
		public string RegexText;
	}

	/// <summary>
	/// リソース情報
	/// </summary>
	public class ResourceSwapInfo
	{
		public TemplateInfo Template;

		/// <summary>差し替え対象ID名のリスト</summary>
		public List<string> SwapTargetList;

		/// <summary>選択中のもの</summary>
		public string Selected = string.Empty;

		/// <summary>絞り込み条件</summary>
		public ReactiveProperty<string> Filter = new ReactiveProperty<string>();
	}

	#endregion // Inner classes

}
