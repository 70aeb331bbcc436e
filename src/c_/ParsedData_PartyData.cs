/*
 * Holds a hero's three parties of eight servant slots each and edits whichever one is selected.
 * setDeckInfo fills the slots and the selection from server deck data, and it must follow
 * setHeroParam because it reads the hero's code and main deck. Most edit methods act on
 * _arrayParty[_selectPartyIndex] and set _updateFlag so callers know the parties changed.
 * CancelUpdate clears the flag without undoing any edit. GetPartyServantInfo with an in-range
 * index also moves the selection, which changes what later edits touch.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using WeldaNex;

public class ParsedData_PartyData
{
	public ParsedData_ServantUniq _heroParam;
	public bool	 _updateFlag;
	/// <summary>
	/// Three decks indexed by DECK_CODE - 1, each with slots indexed by POSITION_CODE - 2. A null
	/// entry is an empty slot with no cell object.
	/// </summary>
	public UIDataServantCellInfo[][] _arrayParty =  new UIDataServantCellInfo[][]{
		new UIDataServantCellInfo[8],
		new UIDataServantCellInfo[8],
		new UIDataServantCellInfo[8]
	};
	public List<string> _deckNameList = new List<string>();
	private int _selectPartyIndex;

	public ParsedData_PartyData(){
	}

	public int SelectPartyIndex{
		get{ return _selectPartyIndex; }
		set{ _selectPartyIndex = value; }
	}

	/// <summary>
	/// Copies references, not contents, so both objects then share the same deck arrays and name
	/// list.
	/// </summary>
	public void setPartyData(ParsedData_PartyData data)
	{	
		_heroParam = data._heroParam;
		_deckNameList = data._deckNameList;
		_arrayParty = data._arrayParty;	
		this._selectPartyIndex = data.SelectPartyIndex;
	}

    public void setHeroParam(API_common.charaInfo chrInfo, SAResourceLoadHelper loader)
    {
        _heroParam = new ParsedData_ServantUniq(chrInfo, loader);
    }

	public void setDeckInfo(List<API_unit_getHeroList.deckInfo> aryDeckInfo, List<ParsedData_ServantUniq> servantList){

        // A hero with MAIN_DECK_CODE 0 leaves the deck names, slots and selection unchanged.
        if (_heroParam.MAIN_DECK_CODE == 0) {
            return;
        }

        _deckNameList = new List<string> ();
		aryDeckInfo.Where (info => info.DECK_GROUP_CODE == _heroParam.Code)
            .ForEach (info => _deckNameList.Add (info.DECK_NAME));

		foreach ( API_unit_getHeroList.deckInfo deckInfo in aryDeckInfo){
			if (_heroParam == null || deckInfo.DECK_GROUP_CODE != _heroParam.Code) {
				continue;
			}

			// Each matching deck gets a fresh array, so slots absent from CHARA_INFO_LIST end up
			// null rather than keeping old cells.
			UIDataServantCellInfo[] listCellInfo = new UIDataServantCellInfo[8];
			foreach(API_unit_getHeroList.positionInfo position in deckInfo.CHARA_INFO_LIST){
                // Positions with a nonzero LEADER_FLG are left out of the slots.
                if (position.LEADER_FLG != 0) {
					continue;
                }
                UIDataServantCellInfo cellInfo = new UIDataServantCellInfo();

                cellInfo._uniqID = position.CHARA_ID;
				cellInfo._partyID = deckInfo.DECK_CODE;
				// POSITION_CODE 2 maps to slot 0 and POSITION_CODE 9 to slot 7.
				cellInfo._indexID = (position.POSITION_CODE - 2);

				// If no servant has this CHARA_ID, the cell keeps the id but gets no servant, so
				// other methods treat it as empty.
				foreach (ParsedData_ServantUniq servant in servantList) {
					if (servant._uniqID == cellInfo._uniqID) {
						cellInfo.SetServant (servant);
						break;
					}
				}

				// Runs after SetServant so the cell caches the affinity cost for this servant
				// against this hero.
				cellInfo.SetHeroID (this._heroParam);

				listCellInfo [(position.POSITION_CODE - 2)] = cellInfo;
			}
            this._arrayParty [(deckInfo.DECK_CODE - 1)] = listCellInfo;

		}

		// MAIN_DECK_CODE 2 selects deck index 1.
		_selectPartyIndex = _heroParam.MAIN_DECK_CODE - 1;
	}

	public void UpdatePartyData(ParsedData_PartyData partyData){
		// Takes the other object's currently selected deck array by reference.
		_arrayParty[_selectPartyIndex] = partyData.GetPartyServantInfo();
		_updateFlag = true;
	}

    public void UpdatePartyData(UIDataServantCellInfo info, ParsedData_ServantUniq servant){
        // Ignores cells built for a different hero. The target cell at info._indexID must already
        // exist.
        if (_heroParam.Code != info.HeroID) {
            return;
        }

        UIDataServantCellInfo cell = null;
        cell = _arrayParty[_selectPartyIndex][info._indexID];
        cell.SetServant(servant);
        _updateFlag = true;
    }

    public void SetServantData(ParsedData_ServantUniq servant){
        UIDataServantCellInfo[] cellList = _arrayParty[_selectPartyIndex];
        int index = 0;
	    // Fills the first slot that is null or has no servant, creating the cell when needed. With
	    // all eight slots filled nothing changes and the flag stays as it was.
	    foreach (UIDataServantCellInfo cell in cellList) {
            if (cell == null || cell.Servant == null) {
                if (cell == null) {
                    _arrayParty[_selectPartyIndex][index] = new UIDataServantCellInfo ();
                }
                _arrayParty[_selectPartyIndex][index].SetServant(servant);
                _updateFlag = true;
	            break;
            }
		    ++index;
        }
    }

	public void SetCurrentPartyData(UIDataServantCellInfo[] partyData){
		_arrayParty [_selectPartyIndex] = partyData;
        _updateFlag = true;
	}

    public void RemoveServantData(ParsedData_ServantUniq servant){
        UIDataServantCellInfo[] cellList = _arrayParty[_selectPartyIndex];

        if (servant == null) {
            return;
        }

        int index = 0;
        foreach (UIDataServantCellInfo cell in cellList) {
            // Only the first matching slot is cleared, and its cell is kept. The flag is set even
            // when no slot matched.
            if (cell != null && cell.Servant != null && cell._uniqID == servant._uniqID) {
                _arrayParty[_selectPartyIndex][index].SetServant(null);
                break;
            }
            ++index;
        }
        _updateFlag = true;
    }

    public void ClearServantData(){
        UIDataServantCellInfo[] cellList = _arrayParty[_selectPartyIndex];
        for(int ii = 0; ii < cellList.Length; ++ii){
            if (cellList[ii] == null) {
                continue;
            }
            // Keeps the cell objects and clears only their servants.
            _arrayParty[_selectPartyIndex][ii].SetServant(null);
        }
        _updateFlag = true;
    }

    public void CancelUpdate(){
        _updateFlag       = false;
    }

	public void CreateCurrentPartyCell(){
		UIDataServantCellInfo[] cellList = _arrayParty [_selectPartyIndex];
		for(int ii = 0; ii < cellList.Length; ++ii){
			if (_arrayParty [_selectPartyIndex][ii] == null) {
				_arrayParty [_selectPartyIndex][ii] = new UIDataServantCellInfo ();
			}
		}
	}

	public int GetMainPartyCost()
	{
		int result = 0;
        UIDataServantCellInfo[] partyServantCellInfo = this.GetPartyServantInfo();
        foreach (UIDataServantCellInfo info in partyServantCellInfo) {
			if (info == null) {
				continue;
			}

            if (info.Servant != null) {
				// Recomputes each servant's cost against the hero rather than using the cell's
				// cached value.
				result += info.Servant.GetAffinityCost(this._heroParam);
			}
		}

        return result;
	}

	public UIDataServantCellInfo[] GetPartyServantInfo(int index=-1)
	{
		// An out-of-range or default index returns the selected deck without changing the
		// selection. With three decks, index 3 returns the selected deck, while index 1 selects
		// deck 1 and returns it.
		if (index < 0 || _arrayParty.Length <= index) {
			return _arrayParty[_selectPartyIndex];
		}

		this._selectPartyIndex = index;
		return _arrayParty[index];
	}

	public int getAttachedMemberNum(UIDataServantCellInfo[] servantList)
	{

		int result = 0;
		foreach(UIDataServantCellInfo cell in servantList)
		{
			if (cell != null && cell.Servant != null) {
				++result;
			}
		}

		return result;
	}
}
