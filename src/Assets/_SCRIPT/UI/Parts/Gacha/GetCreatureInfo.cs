/*
 * Holds a copy of unit results built up from one or more lists, plus a cursor that callers advance
 * with SetNextUnit to step through them one at a time.
 */
using System.Collections.Generic;

public class GetCreatureInfo
{
	private int _unitIndex;

	private readonly List<API_common.getUnitResult> _unitData = new List<API_common.getUnitResult>();

	public GetCreatureInfo()
	{
	}

	public GetCreatureInfo(List<API_common.getUnitResult> unitList)
	{
		SetUnitData(unitList);
	}

	public List<API_common.getUnitResult> UnitDataList
	{
		get
		{
			return _unitData;
		}
	}

	public int UnitIndex
	{
		get
		{
			return _unitIndex;
		}
	}

	public API_common.getUnitResult GetCurrentUnitData()
	{
		// Returns null once the cursor passes the end; with 3 units, after three SetNextUnit calls
		// the index is 3.
		if (_unitData.Count <= _unitIndex)
		{
			return null;
		}
		return _unitData[_unitIndex];
	}

	public void SetNextUnit()
	{
		_unitIndex++;
	}

	public void SetUnitData(List<API_common.getUnitResult> unitList)
	{
		// Appends to any existing units without resetting the cursor.
		for (int i = 0; i < unitList.Count; i++)
		{
			_unitData.Add(unitList[i]);
		}
	}
}
