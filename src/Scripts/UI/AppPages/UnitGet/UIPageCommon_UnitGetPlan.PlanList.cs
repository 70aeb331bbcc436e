// The game's own page, its part missing from the first commit (the class is partial), written from its callers: builds the schedule table of
// UIPageCommon_UnitGetPlan from the obtain plan of the locked-on units, one cell a day.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using WeldaNex;

public partial class UIPageCommon_UnitGetPlan
{
	/// <summary>
	/// The one text form accepted for current_date and START_DATE; ParsePlanDate turns any other
	/// text into null.
	/// </summary>
	private const string PLAN_DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

	/// <summary>
	/// キャラ入手予定からスケジュール一覧を作る（絞り込みで非表示のキャラは除く）。開始日までの日数ごとに1セル
	/// </summary>
	private IEnumerator setupLockList(API_chara_getObtainPlan.result planResult)
	{
		// The loading view stays on until the coroutine's last steps, covering the time between
		// clearing the old cells and showing the new ones.
		this._loadingView.SetActive(true);

		// 前回のセルを削除
		this._planCellList.ForEach(cell => UnityEngine.Object.Destroy(cell.gameObject));
		this._planCellList.Clear();
		// Waits one frame so the cells passed to Destroy are gone before the new cells are created
		// under the same root.
		yield return null;

		// A null result becomes an empty list, so no cells are made and the no-data view is shown.
		this._lockonUnitInfoList = planResult != null ? planResult.obtainMeansList : new List<API_common.obtainMeansUnitInfo>();
		// If current_date is missing or not in PLAN_DATE_FORMAT, the device clock is used as
		// today.
		DateTime currentTime = ParsePlanDate(planResult != null ? planResult.current_date : null) ?? DateTime.Now;

		// 開始日までの日数で分類
		this._dateInfoList = new Dictionary<int, List<API_common.obtainMeansDetailInfo>>();
		foreach (var unitInfo in this._lockonUnitInfoList)
		{
			FilterState state;
			// A unit is skipped only when it has a filter entry that is disabled; units with no
			// entry, or a null filter map, are kept.
			if (this._dispFilterState != null && this._dispFilterState.TryGetValue(unitInfo.ITEM_CODE, out state) && !state.IsEnabled)
			{
				continue;
			}
			foreach (var detail in unitInfo.obtainMeansList.SelectMany(means => means.obtainMeansDetailList))
			{
				DateTime? start = ParsePlanDate(detail.START_DATE);
				// Counts whole calendar days and ignores the time of day. A start tomorrow at any
				// hour gives key 1, a start that has already passed is clamped to 0, and a missing
				// or unparsable START_DATE also falls under 0 (today).
				int days = start.HasValue ? Math.Max(0, (start.Value.Date - currentTime.Date).Days) : 0;
				List<API_common.obtainMeansDetailInfo> list;
				if (!this._dateInfoList.TryGetValue(days, out list))
				{
					list = new List<API_common.obtainMeansDetailInfo>();
					this._dateInfoList.Add(days, list);
				}
				list.Add(detail);
			}
		}

		// 日ごとにセルを作る
		UnityEngine.GameObject cellPrefab = ContentRoot.GetResource<UnityEngine.GameObject>(RES_ID_UICOMMONOBJECT_UNITGETPLANCELL);
		// Cells are made in ascending day order; within one day the details are ordered by
		// MEANS_ORDER before their texts are joined.
		foreach (var dateInfo in this._dateInfoList.OrderBy(pair => pair.Key))
		{
			var text = new StringBuilder();
			dateInfo.Value.OrderBy(detail => detail.MEANS_ORDER).ForEach(detail => text.Append(this.getPlanInfoText(detail, currentTime)));

			var cell = SACustomBehaviour.CreateWork(cellPrefab, this._planTableRoot.transform).GetComponent<UICommonObject_UnitGetPlanCell>();
			// Trailing newlines are trimmed from the joined text so a cell does not end with a
			// blank line.
			cell.SetValue(dateInfo.Key, text.ToString().TrimEnd('\n'));
			this._planCellList.Add(cell);
		}

		this._noDataView.SetActive(this._planCellList.Count == 0);
		this.GenerateScrollView();
		this._loadingView.SetActive(false);
		// Clearing the handle marks the rebuild as finished.
		this._currentCoroutine = null;
	}

	/// <summary>
	/// Parses with the invariant culture, so the device locale has no effect; empty text skips
	/// parsing and returns null.
	/// </summary>
	static DateTime? ParsePlanDate(string text)
	{
		DateTime date;
		if (!string.IsNullOrEmpty(text) && DateTime.TryParseExact(text, PLAN_DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
		{
			return date;
		}
		return null;
	}
}
