/*
 * A dialog page that lets the user pick one sort key, a sort direction, attribute filters, cost
 * filters and a search text for a list of LibraryInfo supplied by the caller, then hands the
 * resulting sequence back through a callback. OpenDialog wraps the list and callback in a Sender
 * and opens the page. UIInit reads that Sender and subscribes the buttons to four reactive
 * properties so their on/off look follows the state. UIButtonClicked changes those properties, and
 * on confirm CreateSortedEnumerable builds a deferred LINQ query from lookup tables. Each table
 * entry pairs a key selector or predicate with the name of the button it belongs to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UIPageOther_LibrarySort : UIAnimatorPageAppBase
{
	const string RES_ID_DIALOG = "RES_ID_UIPAGEOTHER_LIBRARYSORT";

	/// <summary>
	/// These bounds make six contiguous cost bands covering every integer: at most 7, 8 to 11, 12
	/// to 15, 16 to 19, 20 to 23, and 24 or more. For example, a cost of 13 passes only
	/// CostFilter_From6_To7, since 12 &lt;= 13 &lt;= 15.
	/// </summary>
	const int COST_3 = 7;
	const int COST_4 = 8;
	const int COST_5 = 11;
	const int COST_6 = 12;
	const int COST_7 = 15;
	const int COST_8 = 16;
	const int COST_9 = 19;
	const int COST_10 = 20;
	const int COST_11 = 23;
	const int COST_12 = 24;

	/// <summary>
	/// AsReadOnly wraps the caller's list without copying it, so later changes the caller makes to
	/// that list are seen when the query runs; a null list throws here.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		public Sender(List<LibraryInfo> defaultLibraryInfoList, Action<IEnumerable<LibraryInfo>> onSort)
		{
			this.DefaultLibraryInfoList = defaultLibraryInfoList.AsReadOnly();
			this.OnSort = onSort;
		}

		public System.Collections.ObjectModel.ReadOnlyCollection<LibraryInfo> DefaultLibraryInfoList { get; private set; }
		public Action<IEnumerable<LibraryInfo>> OnSort { get; private set; }
	}


	/// <summary>
	/// None sorts on a constant key of 0, and OrderBy/OrderByDescending are stable sorts, so None
	/// keeps the caller's order in both directions.
	/// </summary>
	enum SortType { None, Cost, Rarity, Newness, Atk, Hp, Spd }
	enum SortMode { Ascending, Descending }

	enum AttributeFilter { Rock, Paper, Scissors }
	enum CostFilter { To3, From4_To5, From6_To7, From8_To9, From10_To11, From12 }

	/// <summary>
	/// The string in each entry is a button name used both ways: UIInit compares it to button names
	/// to light the selected button, and UIButtonClicked searches for it to turn a click back into
	/// a SortType.
	/// </summary>
	static readonly Dictionary<SortType, UniRx.Tuple<Func<LibraryInfo, int>, string>> SortTypeFunctionsDictionary =
		new Dictionary<SortType, UniRx.Tuple<Func<LibraryInfo, int>, string>>
		{
			{SortType.None,		new UniRx.Tuple<Func<LibraryInfo, int>, string>(SortType_None,	string.Empty)},
			{SortType.Cost,		new UniRx.Tuple<Func<LibraryInfo, int>, string>(SortType_Cost,	"btSortCost")},
			{SortType.Rarity,	new UniRx.Tuple<Func<LibraryInfo, int>, string>(SortType_Rarity,"btSortRarity")},
			{SortType.Newness,	new UniRx.Tuple<Func<LibraryInfo, int>, string>(SortType_Newness,"btSortNewness")},
			{SortType.Atk,		new UniRx.Tuple<Func<LibraryInfo, int>, string>(SortType_Atk,	"btSortAtk")},
			{SortType.Hp,		new UniRx.Tuple<Func<LibraryInfo, int>, string>(SortType_Hp,	"btSortHp")},
			{SortType.Spd,		new UniRx.Tuple<Func<LibraryInfo, int>, string>(SortType_Spd,	"btSortSpd")}
		};

	/// <summary>
	/// Same pairing as the sort table; within this group, enabled predicates are OR'ed together in
	/// CreateSortedEnumerable.
	/// </summary>
	static readonly Dictionary<AttributeFilter, UniRx.Tuple<Func<LibraryInfo, bool>, string>> AttributeFilterFunctionsDictionary =
		new Dictionary<AttributeFilter, UniRx.Tuple<Func<LibraryInfo, bool>, string>>
		{
			{AttributeFilter.Rock,		new UniRx.Tuple<Func<LibraryInfo, bool>, string>(AttributeFilter_Rock,		"btFilterRock")},
			{AttributeFilter.Paper,		new UniRx.Tuple<Func<LibraryInfo, bool>, string>(AttributeFilter_Paper,		"btFilterPaper")},
			{AttributeFilter.Scissors,	new UniRx.Tuple<Func<LibraryInfo, bool>, string>(AttributeFilter_Scissors,	"btFilterScissors")}
		};

	static readonly Dictionary<CostFilter, UniRx.Tuple<Func<LibraryInfo, bool>, string>> CostFilterFunctionsDictionary =
		new Dictionary<CostFilter, UniRx.Tuple<Func<LibraryInfo, bool>, string>>
		{
			{CostFilter.To3,		new UniRx.Tuple<Func<LibraryInfo, bool>, string>(CostFilter_To3,		"btFilter_To3")},
			{CostFilter.From4_To5,	new UniRx.Tuple<Func<LibraryInfo, bool>, string>(CostFilter_From4_To5,	"btFilter_From4_To5")},
			{CostFilter.From6_To7,	new UniRx.Tuple<Func<LibraryInfo, bool>, string>(CostFilter_From6_To7,	"btFilter_From6_To7")},
			{CostFilter.From8_To9,	new UniRx.Tuple<Func<LibraryInfo, bool>, string>(CostFilter_From8_To9,	"btFilter_From8_To9")},
			{CostFilter.From10_To11,new UniRx.Tuple<Func<LibraryInfo, bool>, string>(CostFilter_From10_To11,"btFilter_From10_To11")},
			{CostFilter.From12,		new UniRx.Tuple<Func<LibraryInfo, bool>, string>(CostFilter_From12,		"btFilter_From12")}
		};


	/// <summary>
	/// Opens the page as an overlay when the manager is an SAUIOverFrameManager, otherwise as a
	/// normal page; an error is logged when opening fails, and the result is returned either way.
	/// </summary>
	public static bool OpenDialog(SAUIContentManager mng, List<LibraryInfo> defaultLibraryInfoList, Action<IEnumerable<LibraryInfo>> onSort)
	{
		var outFrame = mng as SAUIOverFrameManager;
		bool res = false;

		var sender = new Sender(defaultLibraryInfoList, onSort);
		if (outFrame != null)
		{
			res = outFrame.PageOpenOverFrame(RES_ID_DIALOG, sender);
		}
		else
		{
			res = mng.PageOpen(RES_ID_DIALOG, sender, true);
		}

		if (res == false)
		{
			AppDebug.LogError("UIPageOther_LibrarySort.OpenDialog: ダイアログのオープンに失敗");
		}

		return res;
	}

	protected override IEnumerator UIInit()
	{
		// Must be read before any click, because the confirm handler relies on _sender for the
		// list and callback.
		_sender = GetSenderObject<Sender>();

		// A UniRx ReactiveProperty sends its current value to a new subscriber, so each button
		// group is drawn as soon as it subscribes.
		_selectedSortTypeProperty
			.Subscribe(
				sortType =>
				{
					_sortTypeButtonList.ForEach(button => button.SetBool(SortTypeFunctionsDictionary[sortType].Item2 == button.name));
				});

		_selectedSortModeProperty
			.Subscribe(
				sortMode =>
				{
					switch (sortMode)
					{
					case SortMode.Ascending:
						_sortModeButton_Ascending.SetOn();
						_sortModeButton_Descending.SetOff();
						break;

					case SortMode.Descending:
						_sortModeButton_Ascending.SetOff();
						_sortModeButton_Descending.SetOn();
						break;
					}
				});

		// The filter dictionaries start as null and only get values in ResetButton, so
		// WhereNotNull skips that initial null.
		_attributeFilterSettingProperty
			.WhereNotNull()
			.Subscribe(
				attributeFilterSetting =>
				{
					// First throws if a button's name matches no key in the setting, so every
					// button in this list needs a name that appears in
					// AttributeFilterFunctionsDictionary.
					_attributeFilterButtonList.ForEach(
						button => button.SetBool(
							attributeFilterSetting.First(setting => AttributeFilterFunctionsDictionary[setting.Key].Item2 == button.name).Value));
				});

		_costFilterSettingProperty
			.WhereNotNull()
			.Subscribe(
				costFilterSetting =>
				{
					_costFilterButtonList.ForEach(
						button => button.SetBool(
							costFilterSetting.First(setting => CostFilterFunctionsDictionary[setting.Key].Item2 == button.name).Value));
				});

		// Runs after the subscriptions so the fresh default dictionaries are pushed to the
		// buttons.
		ResetButton();

		yield return null;
	}

	/// <summary>
	/// Restores the defaults: no sort key, ascending, every attribute and cost band enabled, and an
	/// empty search text. It is used at startup and by Cancel, which leaves the dialog open.
	/// </summary>
	void ResetButton()
	{
		this._selectedSortTypeProperty.Value = SortType.None;
		this._selectedSortModeProperty.Value = SortMode.Ascending;
		// A new dictionary is assigned rather than the old one being edited, because the property
		// only notifies on assignment.
		this._attributeFilterSettingProperty.Value = new Dictionary<AttributeFilter, bool>
		{
			{AttributeFilter.Rock, true},
			{AttributeFilter.Paper, true},
			{AttributeFilter.Scissors, true}
		};
		this._costFilterSettingProperty.Value = new Dictionary<CostFilter, bool>
		{
			{CostFilter.To3, true},
			{CostFilter.From4_To5, true},
			{CostFilter.From6_To7, true},
			{CostFilter.From8_To9, true},
			{CostFilter.From10_To11, true},
			{CostFilter.From12, true}
		};
		_filterTextInput.value = string.Empty;
	}

	private Sender _sender;

	[SerializeField] private List<UIObjectFormation_ButtonOnOff> _sortTypeButtonList;
	[SerializeField] private UIObjectFormation_ButtonOnOff _sortModeButton_Ascending;
	[SerializeField] private UIObjectFormation_ButtonOnOff _sortModeButton_Descending;

	[SerializeField] private List<UIObjectFormation_ButtonOnOff> _attributeFilterButtonList;
	[SerializeField] private List<UIObjectFormation_ButtonOnOff> _costFilterButtonList;

	[SerializeField] private UIInput _filterTextInput;

	private UniRx.ReactiveProperty<SortType> _selectedSortTypeProperty = new UniRx.ReactiveProperty<SortType>(SortType.None);
	private UniRx.ReactiveProperty<SortMode> _selectedSortModeProperty = new UniRx.ReactiveProperty<SortMode>(SortMode.Ascending);
	private UniRx.ReactiveProperty<Dictionary<AttributeFilter, bool>> _attributeFilterSettingProperty = new UniRx.ReactiveProperty<Dictionary<AttributeFilter, bool>>();
	private UniRx.ReactiveProperty<Dictionary<CostFilter, bool>> _costFilterSettingProperty = new UniRx.ReactiveProperty<Dictionary<CostFilter, bool>>();

	/// <summary>
	/// Clicks are dispatched by the GameObject name of the button, so these strings must match both
	/// the scene objects and the names in the lookup tables.
	/// </summary>
	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btSortCost":
		case "btSortRarity":
		case "btSortNewness":
		case "btSortAtk":
		case "btSortHp":
		case "btSortSpd":
			{
				// Pressing the sort button that is already on clears the sort key back to None;
				// pressing any other one selects its SortType, found by matching the button name
				// in the table.
				var button = _sortTypeButtonList.First(i => i.name == btn.name);
				if (button.isOn)
				{
					SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2f);
					_selectedSortTypeProperty.Value = SortType.None;
				}
				else
				{
					SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
					_selectedSortTypeProperty.Value =
						SortTypeFunctionsDictionary.First(
							setting => setting.Value.Item2 == btn.name).Key;
				}
			}
			break;

		case "btFilterRock":
		case "btFilterScissors":
		case "btFilterPaper":
			// Builds a new dictionary with only the clicked entry flipped. For example,
			// {Rock:true, Paper:true, Scissors:true} with btFilterPaper becomes Paper:false.
			// Assigning the new instance triggers the subscription that redraws the buttons.
			_attributeFilterSettingProperty.Value =
				_attributeFilterSettingProperty.Value.Select(
					setting => new KeyValuePair<AttributeFilter, bool>(
						setting.Key,
						btn.name == AttributeFilterFunctionsDictionary[setting.Key].Item2 ? !setting.Value : setting.Value))
					.ToDictionary(i => i.Key, i => i.Value);
			break;

		case "btFilter_To3":
		case "btFilter_From4_To5":
		case "btFilter_From6_To7":
		case "btFilter_From8_To9":
		case "btFilter_From10_To11":
		case "btFilter_From12":
			_costFilterSettingProperty.Value =
				_costFilterSettingProperty.Value.Select(
					setting => new KeyValuePair<CostFilter, bool>(
						setting.Key,
						btn.name == CostFilterFunctionsDictionary[setting.Key].Item2 ? !setting.Value : setting.Value))
					.ToDictionary(i => i.Key, i => i.Value);
			break;

		case "btSortAscend":
			// The sound plays and the value changes only when the direction actually changes, so
			// pressing the active direction again does nothing.
			if (this._selectedSortModeProperty.Value != SortMode.Ascending)
			{
				SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
				this._selectedSortModeProperty.Value = SortMode.Ascending;
			}
			break;

		case "btSortDescend":
			if (this._selectedSortModeProperty.Value != SortMode.Descending)
			{
				SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
				this._selectedSortModeProperty.Value = SortMode.Descending;
			}
			break;

		case "btSortConfirm":
			if (_sender != null)
			{
				// Only the enabled filter keys are passed in. The returned query is deferred: it
				// is evaluated when the callback enumerates it.
				var sortedEnumerable = CreateSortedEnumerable(
					infoList: _sender.DefaultLibraryInfoList,
					sortType: _selectedSortTypeProperty.Value,
					sortMode: _selectedSortModeProperty.Value,
					attributeFilterList: _attributeFilterSettingProperty.Value.Where(i => i.Value).Select(i => i.Key),
					costFilterList: _costFilterSettingProperty.Value.Where(i => i.Value).Select(i => i.Key),
					filterText: _filterTextInput.value);

				if (_sender.OnSort != null)
				{
					_sender.OnSort(sortedEnumerable);
				}
			}
			// The page closes even when no sender or callback exists.
			ContentRoot.BackPage();
			break;

		case "btSortCancel":
			// Cancel resets every choice to its default but keeps the dialog open; btBack closes
			// it without calling OnSort.
			ResetButton();
			break;

		case "btBack":
			ContentRoot.BackPage();
			break;
		}
	}

	protected override void GNaviSetting()
	{
	}


	// ソート用メソッド

	static IEnumerable<LibraryInfo> CreateSortedEnumerable(IEnumerable<LibraryInfo> infoList,
		SortType sortType,
		SortMode sortMode,
		IEnumerable<AttributeFilter> attributeFilterList,
		IEnumerable<CostFilter> costFilterList,
		string filterText)
	{
		// Entries with null ServantData are removed first, because every key selector and
		// predicate below reads ServantData.
		var sortedEnumerable = infoList.Where(libInfo => libInfo.ServantData != null);

		switch (sortMode)
		{
		case SortMode.Ascending:
			sortedEnumerable = sortedEnumerable.OrderBy(SortTypeFunctionsDictionary[sortType].Item1);
			break;

		case SortMode.Descending:
			sortedEnumerable = sortedEnumerable.OrderByDescending(SortTypeFunctionsDictionary[sortType].Item1);
			break;

		default:
			// Any SortMode value other than the two handled ones gives an empty result.
			return EnumerableGenerator.Empty<LibraryInfo>();
		}


		// Groups combine as AND: an item must match at least one enabled attribute, at least one
		// enabled cost band, and the search text.
		return sortedEnumerable
			.Where(libInfo =>
			{
				// An empty filter list rejects every item, so turning off all attribute buttons,
				// or all cost buttons, gives an empty result rather than no filtering.
				if (attributeFilterList.Count() > 0)
				{
					return attributeFilterList.Any(attributeFilter => AttributeFilterFunctionsDictionary[attributeFilter].Item1.Invoke(libInfo));
				}
				return false;
			})
			.Where(libInfo =>
			{
				if (costFilterList.Count() > 0)
				{
					return costFilterList.Any(costFilter => CostFilterFunctionsDictionary[costFilter].Item1.Invoke(libInfo));
				}
				return false;
			})
			.Where(CreateTextFilterFunction(filterText));
	}

	#region Sort

	/// <summary>
	/// A constant key, so the stable sort keeps the input order.
	/// </summary>
	static int SortType_None(LibraryInfo info)
	{
		return 0;
	}

	static int SortType_Cost(LibraryInfo info)
	{
		return info.ServantData.COST;
	}

	static int SortType_Rarity(LibraryInfo info)
	{
		return info.ServantData.RARE;
	}

	static int SortType_Newness(LibraryInfo info)
	{
		return info.ServantData.GET_TIME;
	}

	static int SortType_Atk(LibraryInfo info)
	{
		return info.ServantData.ATK;
	}

	static int SortType_Hp(LibraryInfo info)
	{
		return info.ServantData.HP;
	}

	static int SortType_Spd(LibraryInfo info)
	{
		return info.ServantData.SPD;
	}

	#endregion

	#region Filter

	/// <summary>
	/// Each attribute predicate tests ServantData.ATTRIBUTE for one fixed value; the three values
	/// differ, so an item can match at most one of them.
	/// </summary>
	static bool AttributeFilter_Rock(LibraryInfo info)
	{
		return info.ServantData.ATTRIBUTE == 1;
	}

	static bool AttributeFilter_Paper(LibraryInfo info)
	{
		return info.ServantData.ATTRIBUTE == 3;
	}

	static bool AttributeFilter_Scissors(LibraryInfo info)
	{
		return info.ServantData.ATTRIBUTE == 2;
	}

	/// <summary>
	/// Inclusive at the top end: a cost of exactly 7 passes here, and 8 falls into the next band.
	/// </summary>
	static bool CostFilter_To3(LibraryInfo info)
	{
		return info.ServantData.COST <= COST_3;
	}

	static bool CostFilter_From4_To5(LibraryInfo info)
	{
		return COST_4 <= info.ServantData.COST && info.ServantData.COST <= COST_5;
	}

	static bool CostFilter_From6_To7(LibraryInfo info)
	{
		return COST_6 <= info.ServantData.COST && info.ServantData.COST <= COST_7;
	}

	static bool CostFilter_From8_To9(LibraryInfo info)
	{
		return COST_8 <= info.ServantData.COST && info.ServantData.COST <= COST_9;
	}

	static bool CostFilter_From10_To11(LibraryInfo info)
	{
		return COST_10 <= info.ServantData.COST && info.ServantData.COST <= COST_11;
	}

	/// <summary>
	/// No upper bound, so any cost from 24 up lands here.
	/// </summary>
	static bool CostFilter_From12(LibraryInfo info)
	{
		return COST_12 <= info.ServantData.COST;
	}
	#endregion

	/// <summary>
	/// A null or empty search string gives a predicate that accepts everything. Otherwise the
	/// search is a case-sensitive ordinal Contains over the item's texts.
	/// </summary>
	static Func<LibraryInfo, bool> CreateTextFilterFunction(string filterString)
	{
		if (string.IsNullOrEmpty(filterString))
		{
			return info => true;
		}
		else
		{
			return info =>
			{
				// Collects the skills of both the ABILITY and CHARGE divisions so their detail
				// text can be searched along with the name fields.
				var skillInfoList =
					info.ServantData.GetSelectSkillInfo(MGDef.SKILL.SKILL_DIV.ABILITY)
						.Concat(info.ServantData.GetSelectSkillInfo(MGDef.SKILL.SKILL_DIV.CHARGE));

				var textList = skillInfoList.Select(skillInfo => skillInfo.SKILL_DETAIL)
					.Concat(new string[] {
						info.ServantData.Name,
						info.ServantData.ITEM_DETAIL,
						info.ServantData.UNIT_TYPE_NAME_1,
						info.ServantData.UNIT_TYPE_NAME_2,
						info.ServantData.UNIT_TYPE_NAME_3}
					);

				// An item passes when any one of its skill details, name, item detail or three
				// unit-type names contains the search string; Any stops at the first match.
				return textList.Any(text => text.Contains(filterString));
			};
		}
	}
}
