using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;

public class UIPageFormation_SetUnitSort : UIAnimatorPageAppBase
{
	public class Sender : SAUIContentBase.SenderBase
	{
		public List<ParsedData_ServantUniq> list;
		public ParsedData_ServantUniq hero;
		public bool isAlreadyUse = true;
	}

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

	protected override IEnumerator UIInit()
	{
		base.ContentRoot.Stack.set<List<ParsedData_ServantUniq>>(null);
		_sender = GetSenderObject<Sender>();
		SortInfo sortInfo = base.ContentRoot.Stack.get<SortInfo>();
		if (sortInfo == null)
		{
			_btSortAscend.SetOn();
			_btSortDescend.SetOff();
			UIObjectFormation_ButtonOnOff[] array = _arraySort;
			foreach (UIObjectFormation_ButtonOnOff btnOnOff in array)
			{
				btnOnOff.SetOff();
			}
			UIObjectFormation_ButtonOnOff[] array2 = _arrayAttribute;
			foreach (UIObjectFormation_ButtonOnOff btnOnOff2 in array2)
			{
				btnOnOff2.SetOn();
			}
			UIObjectFormation_ButtonOnOff[] array3 = _arrayCost;
			foreach (UIObjectFormation_ButtonOnOff btnOnOff3 in array3)
			{
				btnOnOff3.SetOn();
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
			btn.gameObject.GetComponent<UIObjectFormation_ButtonOnOff>().Press();
			break;
		case "btSortConfirm":
		{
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
			UIObjectFormation_ButtonOnOff[] array = _arraySort;
			foreach (UIObjectFormation_ButtonOnOff btnOnOff in array)
			{
				btnOnOff.SetOff();
			}
			UIObjectFormation_ButtonOnOff[] array2 = _arrayAttribute;
			foreach (UIObjectFormation_ButtonOnOff btnOnOff2 in array2)
			{
				btnOnOff2.SetOn();
			}
			UIObjectFormation_ButtonOnOff[] array3 = _arrayCost;
			foreach (UIObjectFormation_ButtonOnOff btnOnOff3 in array3)
			{
				btnOnOff3.SetOn();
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

	public List<ParsedData_ServantUniq> GetSortCreatureList()
	{
		List<ParsedData_ServantUniq> result = new List<ParsedData_ServantUniq>();
		List<ParsedData_ServantUniq> list = _sender.list;
		List<ParsedData_ServantUniq> list2;
		FormationInfo formationInfo = base.ContentRoot.Stack.get<FormationInfo>();
		if (_sender.isAlreadyUse)
		{
			list2 = _sender.list;
		}
		else
		{
			list2 = new List<ParsedData_ServantUniq>();
			if (_sender.hero != null)
			{
				foreach (ParsedData_ServantUniq item in list)
				{
					if (!formationInfo.isAtMainParty(_sender.hero.Code, item._uniqID))
					{
						list2.Add(item);
					}
				}
			}
		}
		foreach (ParsedData_ServantUniq item2 in list2)
		{
			for (int i = 0; i < _arrayAttribute.Length; i++)
			{
				if (_arrayAttribute[i].isOn && item2.ATTRIBUTE == i + 1)
				{
					result.Add(item2);
				}
			}
		}
		for (int c = 0; c < _arrayCost.Length; c++)
		{
			if (_arrayCost[c].isOn)
			{
				continue;
			}
			foreach (ParsedData_ServantUniq item3 in list2)
			{
				int value = 0;
				if (_sender.hero != null)
				{
					value = item3.GetAffinityCost(_sender.hero);
				}
				switch (c)
				{
				case 0:
					if (value <= COST_3)
					{
						CheckRemoveListToServant(result, item3);
					}
					break;
				case 1:
					if (value >= COST_4 && value <= COST_5)
					{
						CheckRemoveListToServant(result, item3);
					}
					break;
				case 2:
					if (value >= COST_6 && value <= COST_7)
					{
						CheckRemoveListToServant(result, item3);
					}
					break;
				case 3:
					if (value >= COST_8 && value <= COST_9)
					{
						CheckRemoveListToServant(result, item3);
					}
					break;
				case 4:
					if (value >= COST_10 && value <= COST_11)
					{
						CheckRemoveListToServant(result, item3);
					}
					break;
				case 5:
					if (value >= COST_12)
					{
						CheckRemoveListToServant(result, item3);
					}
					break;
				}
			}
		}
		if (0 < _labelKeyword.text.Length)
		{
			foreach (ParsedData_ServantUniq item4 in list2)
			{
				bool flag = true;
				API_common.charaInfo chrInfo = item4.ChrInfo;
				List<API_common.skillInfo> selectSkillInfo = item4.GetSelectSkillInfo(MGDef.SKILL.SKILL_DIV.ABILITY);
				List<API_common.skillInfo> selectSkillInfo2 = item4.GetSelectSkillInfo(MGDef.SKILL.SKILL_DIV.CHARGE);
				if (chrInfo.ITEM_NAME.IndexOf(_labelKeyword.text) != -1 || chrInfo.ITEM_DETAIL.IndexOf(_labelKeyword.text) != -1)
				{
					flag = false;
				}
				if (chrInfo.UNIT_TYPE_NAME_1.IndexOf(_labelKeyword.text) != -1 || chrInfo.UNIT_TYPE_NAME_2.IndexOf(_labelKeyword.text) != -1 || chrInfo.UNIT_TYPE_NAME_3.IndexOf(_labelKeyword.text) != -1)
				{
					flag = false;
				}
				if (0 < selectSkillInfo.Count)
				{
					foreach (API_common.skillInfo item5 in selectSkillInfo)
					{
						if (item5 != null && item5.SKILL_DETAIL.IndexOf(_labelKeyword.text) != -1)
						{
							flag = false;
							break;
						}
					}
				}
				if (0 < selectSkillInfo2.Count)
				{
					foreach (API_common.skillInfo item6 in selectSkillInfo2)
					{
						if (item6 != null && item6.SKILL_DETAIL.IndexOf(_labelKeyword.text) != -1)
						{
							flag = false;
							break;
						}
					}
				}
				if (flag)
				{
					CheckRemoveListToServant(result, item4);
				}
			}
		}
		int num = 6;
		for (int j = 0; j < _arraySort.Length; j++)
		{
			UIObjectFormation_ButtonOnOff uIObjectFormation_ButtonOnOff = _arraySort[j];
			if (uIObjectFormation_ButtonOnOff.isOn)
			{
				num = j;
				break;
			}
		}
		switch (num)
		{
		case 0:
			if (_btSortAscend.isOn)
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => a.GetAffinityCost(_sender.hero) - b.GetAffinityCost(_sender.hero));
			}
			else
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => b.GetAffinityCost(_sender.hero) - a.GetAffinityCost(_sender.hero));
			}
			break;
		case 1:
			if (_btSortAscend.isOn)
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => a.RARE - b.RARE);
			}
			else
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => b.RARE - a.RARE);
			}
			break;
		case 2:
			if (_btSortAscend.isOn)
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => b.GET_TIME - a.GET_TIME);
			}
			else
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => a.GET_TIME - b.GET_TIME);
			}
			break;
		case 3:
			if (_btSortAscend.isOn)
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => a.ATK - b.ATK);
			}
			else
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => b.ATK - a.ATK);
			}
			break;
		case 4:
			if (_btSortAscend.isOn)
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => a.HP - b.HP);
			}
			else
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => b.HP - a.HP);
			}
			break;
		case 5:
			if (_btSortAscend.isOn)
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => a.SPD - b.SPD);
			}
			else
			{
				result.Sort((ParsedData_ServantUniq a, ParsedData_ServantUniq b) => b.SPD - a.SPD);
			}
			break;
		case 6:
		{
			List<ParsedData_ServantUniq> list3 = new List<ParsedData_ServantUniq>();
			List<ParsedData_ServantUniq> list4 = new List<ParsedData_ServantUniq>(result);
			for (int k = 0; k < result.Count; k++)
			{
				ParsedData_ServantUniq parsedData_ServantUniq = result[k];
				if (_sender.hero != null && formationInfo.isAtMainParty(_sender.hero.Code, parsedData_ServantUniq._uniqID))
				{
					list3.Add(parsedData_ServantUniq);
					for (int l = 0; l < list4.Count; l++)
					{
						if (parsedData_ServantUniq._uniqID == list4[l]._uniqID)
						{
							list4.RemoveAt(l);
						}
					}
				}
			}
			list3.AddRange(list4);
			result = list3;
			break;
		}
		}
		return result;
	}

	private List<ParsedData_ServantUniq> CheckRemoveListToServant(List<ParsedData_ServantUniq> list, ParsedData_ServantUniq chkServant)
	{
		int num = -1;
		for (int i = 0; i < list.Count; i++)
		{
			ParsedData_ServantUniq parsedData_ServantUniq = list[i];
			if (parsedData_ServantUniq.Code == chkServant.Code)
			{
				num = i;
				break;
			}
		}
		if (num != -1)
		{
			list.RemoveAt(num);
		}
		return list;
	}

	protected override void GNaviSetting()
	{
	}
}
