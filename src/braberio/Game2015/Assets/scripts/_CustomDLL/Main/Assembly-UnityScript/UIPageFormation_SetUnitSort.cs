/*
 * A sort-and-filter page for a servant list passed in through a Sender. UIInit restores the button
 * states from a SortInfo kept on the content root's stack, or applies defaults if there is none.
 * UIButtonClicked toggles the sort, direction and filter buttons. On confirm, GetSortCreatureList
 * builds the result from the current button states, and the page stores it on the stack with a new
 * SortInfo before going back. Filtering runs in order: attribute inclusion, cost-band removal and
 * keyword removal, then sorting on the first active sort button.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;

public class UIPageFormation_SetUnitSort : UIAnimatorPageAppBase
{
	/// <summary>
	/// Input from the opening page: the candidate list, the hero used for affinity cost and
	/// main-party checks, and whether units already in the hero's main party stay in the
	/// candidates.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		public List<ParsedData_ServantUniq> list;
		public ParsedData_ServantUniq hero;
		public bool isAlreadyUse = true;
	}

	/// <summary>
	/// Button state stored on the stack between visits; array lengths match BTN_SORT without NONE,
	/// BTN_ATTRIBUTE and BTN_COST, and index i maps to button i of the matching serialized array.
	/// </summary>
	public class SortInfo : SAUIContentBase.SenderBase
	{
		public bool[] sortInfo = new bool[6];
		public bool[] filterAttr = new bool[3];
		public bool[] filterCost = new bool[6];
		public bool isAscend = true;
	}

	private enum BTN_SORT
	{
		COST = 0,
		RARE = 1,
		NEW = 2,
		ATK = 3,
		HP = 4,
		SPD = 5,
		NONE = 6,
	}

	private enum BTN_ATTRIBUTE
	{
		GO = 0,
		CHOKI = 1,
		PA = 2,
	}

	private enum BTN_COST
	{
		under3 = 0,
		_4to5 = 1,
		_6to7 = 2,
		_8to9 = 3,
		_10to11 = 4,
		over12 = 5,
	}

	/// <summary>
	/// Band edges for affinity cost, which together cover every value: up to 7, 8–11, 12–15, 16–19,
	/// 20–23, and 24 or more.
	/// </summary>
	private const int COST_3 = 7;

	private const int COST_4 = 8;

	private const int COST_5 = 11;

	private const int COST_6 = 12;

	private const int COST_7 = 15;

	private const int COST_8 = 16;

	private const int COST_9 = 19;

	private const int COST_10 = 20;

	private const int COST_11 = 23;

	private const int COST_12 = 24;

	[SerializeField]
	private UIObjectFormation_ButtonOnOff _btSortAscend;

	[SerializeField]
	private UIObjectFormation_ButtonOnOff _btSortDescend;

	[SerializeField]
	private UIObjectFormation_ButtonOnOff[] _arraySort;

	[SerializeField]
	private UIObjectFormation_ButtonOnOff[] _arrayAttribute;

	[SerializeField]
	private UIObjectFormation_ButtonOnOff[] _arrayCost;

	[SerializeField]
	private UILabel _labelKeyword;

	private Sender _sender;

	/// <summary>
	/// The serialized button arrays must have at least as many entries as the SortInfo arrays,
	/// because restoring indexes them by the SortInfo positions.
	/// </summary>
	protected override IEnumerator UIInit()
	{
		// Clears the previous result so the stack holds no stale list if the page is left without
		// confirming.
		base.ContentRoot.Stack.set<List<ParsedData_ServantUniq>>(null);
		_sender = GetSenderObject<Sender>();
		SortInfo sortInfo = base.ContentRoot.Stack.get<SortInfo>();
		if (sortInfo == null)
		{
			_btSortAscend.SetOn();
			_btSortDescend.SetOff();
			foreach (UIObjectFormation_ButtonOnOff sortButton in _arraySort)
			{
				sortButton.SetOff();
			}
			foreach (UIObjectFormation_ButtonOnOff attributeButton in _arrayAttribute)
			{
				attributeButton.SetOn();
			}
			foreach (UIObjectFormation_ButtonOnOff costButton in _arrayCost)
			{
				costButton.SetOn();
			}
		}
		else
		{
			if (sortInfo.isAscend)
			{
				_btSortAscend.SetOn();
				_btSortDescend.SetOff();
			}
			else
			{
				_btSortAscend.SetOff();
				_btSortDescend.SetOn();
			}
			int i = 0;
			while (i < sortInfo.sortInfo.Length)
			{
				if (sortInfo.sortInfo[i])
				{
					_arraySort[i].SetOn();
				}
				else
				{
					_arraySort[i].SetOff();
				}
				i++;
			}
			for (i = 0; i < sortInfo.filterAttr.Length; i++)
			{
				if (sortInfo.filterAttr[i])
				{
					_arrayAttribute[i].SetOn();
				}
				else
				{
					_arrayAttribute[i].SetOff();
				}
			}
			for (i = 0; i < sortInfo.filterCost.Length; i++)
			{
				if (sortInfo.filterCost[i])
				{
					_arrayCost[i].SetOn();
				}
				else
				{
					_arrayCost[i].SetOff();
				}
			}
		}
		// Waits for the content root to finish loading before init completes.
		while (!base.ContentRoot.IsLoadEnd)
		{
			yield return 0;
		}
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btSortAscend":
			// Pressing the direction that is already active does nothing; the two buttons act as a
			// radio pair.
			if (!_btSortAscend.isOn)
			{
				SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
				_btSortAscend.SetOn();
				_btSortDescend.SetOff();
			}
			break;
		case "btSortDescend":
			if (!_btSortDescend.isOn)
			{
				SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
				_btSortAscend.SetOff();
				_btSortDescend.SetOn();
			}
			break;
		case "btSortCost":
		case "btSortRare":
		case "btSortGet":
		case "btSortAtk":
		case "btSortHp":
		case "btSortSpd":
			// Sort keys are exclusive: pressing the active key turns it off, leaving no key, and
			// pressing another key turns all keys off and then turns that one on.
			if (btn.gameObject.GetComponent<UIObjectFormation_ButtonOnOff>().isOn)
			{
				SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2f);
				btn.gameObject.GetComponent<UIObjectFormation_ButtonOnOff>().SetOff();
				break;
			}
			foreach (UIObjectFormation_ButtonOnOff item in _arraySort)
			{
				item.SetOff();
			}
			SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
			btn.gameObject.GetComponent<UIObjectFormation_ButtonOnOff>().SetOn();
			break;
		case "btFilterGu":
		case "btFilterChoki":
		case "btFilterPa":
		case "btFilter_3under":
		case "btFilter_4_5":
		case "btFilter_6_7":
		case "btFilter_8_9":
		case "btFilter_10_11":
		case "btFilter_12over":
			// Filter buttons toggle on their own, so any mix of attributes and cost bands can be
			// enabled.
			btn.gameObject.GetComponent<UIObjectFormation_ButtonOnOff>().Press();
			break;
		case "btSortConfirm":
		{
			// The list is built from the buttons' current states before those states are copied
			// into SortInfo, and both go on the stack before BackPage.
			base.ContentRoot.Stack.set<List<ParsedData_ServantUniq>>(GetSortCreatureList());
			SortInfo sortInfo = new SortInfo();
			for (int j = 0; j < sortInfo.sortInfo.Length; j++)
			{
				sortInfo.sortInfo[j] = _arraySort[j].isOn;
			}
			for (int k = 0; k < sortInfo.filterAttr.Length; k++)
			{
				sortInfo.filterAttr[k] = _arrayAttribute[k].isOn;
			}
			for (int l = 0; l < sortInfo.filterCost.Length; l++)
			{
				sortInfo.filterCost[l] = _arrayCost[l].isOn;
			}
			sortInfo.isAscend = _btSortAscend.isOn;
			base.ContentRoot.Stack.set<SortInfo>(sortInfo);
			base.ContentRoot.BackPage();
			break;
		}
		case "btSortCancel":
		{
			// Resets the key and filters to defaults but leaves the ascending/descending choice as
			// it is.
			foreach (UIObjectFormation_ButtonOnOff sortButton in _arraySort)
			{
				sortButton.SetOff();
			}
			foreach (UIObjectFormation_ButtonOnOff attributeButton in _arrayAttribute)
			{
				attributeButton.SetOn();
			}
			foreach (UIObjectFormation_ButtonOnOff costButton in _arrayCost)
			{
				costButton.SetOn();
			}
			break;
		}
		case "btBack":
			base.ContentRoot.BackPage();
			break;
		}
	}

	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		switch (btn.name)
		{
		case "btSortConfirm":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
			break;
		case "btSortCancel":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2f);
			break;
		}
	}

	/// <summary>
	/// Builds the result from the current button states. With isAlreadyUse false, units in the
	/// hero's main party are dropped first, and a null hero gives an empty list.
	/// </summary>
	public List<ParsedData_ServantUniq> GetSortCreatureList()
	{
		List<ParsedData_ServantUniq> result = new List<ParsedData_ServantUniq>();
		List<ParsedData_ServantUniq> targetList;
		FormationInfo formationInfo = base.ContentRoot.Stack.get<FormationInfo>();
		if (_sender.isAlreadyUse)
		{
			targetList = _sender.list;
		}
		else
		{
			targetList = new List<ParsedData_ServantUniq>();
			if (_sender.hero != null)
			{
				foreach (ParsedData_ServantUniq item in _sender.list)
				{
					if (!formationInfo.isAtMainParty(_sender.hero.Code, item._uniqID))
					{
						targetList.Add(item);
					}
				}
			}
		}
		// Inclusion pass: a unit is added when its ATTRIBUTE (1 to 3) matches an enabled attribute
		// button. ATTRIBUTE 2 with CHOKI on is added once, and a unit with any other value is
		// never added.
		foreach (ParsedData_ServantUniq unit in targetList)
		{
			for (int i = 0; i < _arrayAttribute.Length; i++)
			{
				if (_arrayAttribute[i].isOn && unit.ATTRIBUTE == i + 1)
				{
					result.Add(unit);
				}
			}
		}
		// Removal pass: only disabled cost bands are checked, and every candidate whose cost falls
		// in such a band is removed from the result.
		for (int c = 0; c < _arrayCost.Length; c++)
		{
			if (_arrayCost[c].isOn)
			{
				continue;
			}
			foreach (ParsedData_ServantUniq unit in targetList)
			{
				int cost = 0;
				// Without a hero the cost stays 0, so every unit falls in the lowest band and is
				// removed only when that band is off.
				if (_sender.hero != null)
				{
					cost = unit.GetAffinityCost(_sender.hero);
				}
				switch (c)
				{
				case (int)BTN_COST.under3:
					if (cost <= COST_3)
					{
						CheckRemoveListToServant(result, unit);
					}
					break;
				case (int)BTN_COST._4to5:
					if (cost >= COST_4 && cost <= COST_5)
					{
						CheckRemoveListToServant(result, unit);
					}
					break;
				case (int)BTN_COST._6to7:
					if (cost >= COST_6 && cost <= COST_7)
					{
						CheckRemoveListToServant(result, unit);
					}
					break;
				case (int)BTN_COST._8to9:
					if (cost >= COST_8 && cost <= COST_9)
					{
						CheckRemoveListToServant(result, unit);
					}
					break;
				case (int)BTN_COST._10to11:
					if (cost >= COST_10 && cost <= COST_11)
					{
						CheckRemoveListToServant(result, unit);
					}
					break;
				case (int)BTN_COST.over12:
					if (cost >= COST_12)
					{
						CheckRemoveListToServant(result, unit);
					}
					break;
				}
			}
		}
		// Keyword pass, run only when the label has text: a unit is removed unless the keyword
		// appears in its name, detail, any of its three unit type names, or the detail of one of
		// its ability or charge skills.
		if (0 < _labelKeyword.text.Length)
		{
			foreach (ParsedData_ServantUniq unit in targetList)
			{
				bool isUnmatched = true;
				API_common.charaInfo chrInfo = unit.ChrInfo;
				List<API_common.skillInfo> abilitySkillInfo = unit.GetSelectSkillInfo(MGDef.SKILL.SKILL_DIV.ABILITY);
				List<API_common.skillInfo> chargeSkillInfo = unit.GetSelectSkillInfo(MGDef.SKILL.SKILL_DIV.CHARGE);
				if (chrInfo.ITEM_NAME.IndexOf(_labelKeyword.text) != -1 || chrInfo.ITEM_DETAIL.IndexOf(_labelKeyword.text) != -1)
				{
					isUnmatched = false;
				}
				if (chrInfo.UNIT_TYPE_NAME_1.IndexOf(_labelKeyword.text) != -1 || chrInfo.UNIT_TYPE_NAME_2.IndexOf(_labelKeyword.text) != -1 || chrInfo.UNIT_TYPE_NAME_3.IndexOf(_labelKeyword.text) != -1)
				{
					isUnmatched = false;
				}
				if (0 < abilitySkillInfo.Count)
				{
					foreach (API_common.skillInfo abilitySkill in abilitySkillInfo)
					{
						if (abilitySkill != null && abilitySkill.SKILL_DETAIL.IndexOf(_labelKeyword.text) != -1)
						{
							isUnmatched = false;
							break;
						}
					}
				}
				if (0 < chargeSkillInfo.Count)
				{
					foreach (API_common.skillInfo chargeSkill in chargeSkillInfo)
					{
						if (chargeSkill != null && chargeSkill.SKILL_DETAIL.IndexOf(_labelKeyword.text) != -1)
						{
							isUnmatched = false;
							break;
						}
					}
				}
				if (isUnmatched)
				{
					CheckRemoveListToServant(result, unit);
				}
			}
		}
		// The first active sort button decides the order; with none active the main-party grouping
		// below is used.
		int sortIndex = (int)BTN_SORT.NONE;
		for (int j = 0; j < _arraySort.Length; j++)
		{
			if (_arraySort[j].isOn)
			{
				sortIndex = j;
				break;
			}
		}
		switch (sortIndex)
		{
		case (int)BTN_SORT.COST:
			if (_btSortAscend.isOn)
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => a.GetAffinityCost(_sender.hero) - b.GetAffinityCost(_sender.hero));
			}
			else
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => b.GetAffinityCost(_sender.hero) - a.GetAffinityCost(_sender.hero));
			}
			break;
		case (int)BTN_SORT.RARE:
			if (_btSortAscend.isOn)
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => a.RARE - b.RARE);
			}
			else
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => b.RARE - a.RARE);
			}
			break;
		// Here ascending puts larger GET_TIME values first, and descending puts smaller ones
		// first.
		case (int)BTN_SORT.NEW:
			if (_btSortAscend.isOn)
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => b.GET_TIME - a.GET_TIME);
			}
			else
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => a.GET_TIME - b.GET_TIME);
			}
			break;
		case (int)BTN_SORT.ATK:
			if (_btSortAscend.isOn)
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => a.ATK - b.ATK);
			}
			else
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => b.ATK - a.ATK);
			}
			break;
		case (int)BTN_SORT.HP:
			if (_btSortAscend.isOn)
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => a.HP - b.HP);
			}
			else
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => b.HP - a.HP);
			}
			break;
		case (int)BTN_SORT.SPD:
			if (_btSortAscend.isOn)
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => a.SPD - b.SPD);
			}
			else
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => b.SPD - a.SPD);
			}
			break;
		// Units in the hero's main party move to the front in their current order, and the others
		// follow. Every entry of otherUnits with the same unique ID is removed, and with a null
		// hero nothing moves.
		case (int)BTN_SORT.NONE:
		{
			List<ParsedData_ServantUniq> mainPartyUnits = new List<ParsedData_ServantUniq>();
			List<ParsedData_ServantUniq> otherUnits = new List<ParsedData_ServantUniq>(result);
			for (int k = 0; k < result.Count; k++)
			{
				ParsedData_ServantUniq unit = result[k];
				if (_sender.hero != null && formationInfo.isAtMainParty(_sender.hero.Code, unit._uniqID))
				{
					mainPartyUnits.Add(unit);
					for (int l = 0; l < otherUnits.Count; l++)
					{
						if (unit._uniqID == otherUnits[l]._uniqID)
						{
							otherUnits.RemoveAt(l);
						}
					}
				}
			}
			mainPartyUnits.AddRange(otherUnits);
			result = mainPartyUnits;
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// Removes only the first entry whose Code matches, comparing Code rather than unique ID, and
	/// returns the same list. If nothing matches, the list is unchanged.
	/// </summary>
	private List<ParsedData_ServantUniq> CheckRemoveListToServant(List<ParsedData_ServantUniq> list, ParsedData_ServantUniq chkServant)
	{
		int index = -1;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].Code == chkServant.Code)
			{
				index = i;
				break;
			}
		}
		if (index != -1)
		{
			list.RemoveAt(index);
		}
		return list;
	}

	protected override void GNaviSetting()
	{
	}
}
