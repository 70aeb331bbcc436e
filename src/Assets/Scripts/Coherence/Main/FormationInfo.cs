/*
 * Keeps the player's servant list and one party record per hero, and lets screens look up, replace
 * and reassign them. setServantList must run first: it creates the servant list that
 * setGetHeroListResult, UpdateServant and GetServant rely on. Each party record is handed that
 * list when it is built.
 */
using System;
using System.Collections.Generic;
using WeldaNex;


public class FormationInfo
{
	private List< ParsedData_ServantUniq> _servantData;

	private List< ParsedData_PartyData > _partyData = new List<ParsedData_PartyData>();

	public FormationInfo()
	{
	}

	public List< ParsedData_PartyData >		PartyDataList	{ get { return this._partyData; }	}
	public List< ParsedData_ServantUniq >	ServantDataList { get { return this._servantData; }	}

	public void								UpdateServant( ParsedData_ServantUniq servant )
	{
		// Replaces the first servant with the same _uniqID in place; a servant that is not in the
		// list is ignored, not added.
		for( int i = 0; i < this._servantData.Count; i++ )
		{
			ParsedData_ServantUniq info = _servantData[ i ];
			if( info._uniqID == servant._uniqID )	// Object comparison is more heavy.
			{
				this._servantData[ i ] = servant;	// Update servant info.
				break;
			}
		}
	}

	/// <summary>
	/// Appends without clearing, so each call adds one party entry per charaInfo in the result.
	/// </summary>
	public void	setGetHeroListResult( API_unit_getHeroList.result result, SAResourceLoadHelper loader )
	{
		foreach( API_common.charaInfo wk_chr in result.aryCharaInfo )
		{
			ParsedData_PartyData wkOneData = new ParsedData_PartyData();
			wkOneData.setHeroParam( wk_chr, loader );
			wkOneData.setDeckInfo ( result.aryDeckInfo, this._servantData );

			this._partyData.Add( wkOneData );
		}
	}


	public void setServantList( API_unit_getList.result chrList, SAResourceLoadHelper	loader)
	{
		this._servantData = new List< ParsedData_ServantUniq>();

		// The comparer puts larger GET_TIME first, e.g. 200 before 100, so the newest servants
		// come first.
		SAUtility.chain( 
				chrList.aryCharaInfo,
				list => list.Sort( ( x, y ) => y.GET_TIME - x.GET_TIME ))
				.ForEach( info => this._servantData.Add( new ParsedData_ServantUniq( info, loader ) ) );
	}

	/// <summary>
	/// Returns null when no servant has the given unique ID.
	/// </summary>
	public ParsedData_ServantUniq GetServant( int uniqID )
	{
		foreach ( ParsedData_ServantUniq data in this._servantData )
		{
			if ( data._uniqID == uniqID )
			{
				return data;
			}
		}
		return null;
	}

	public void		UpdateSelectedHeroDeck( ParsedData_PartyData heroData , int index )
	{
		foreach( ParsedData_PartyData data in this.PartyDataList )
		{
			if ( heroData._heroParam.Code == data._heroParam.Code )
			{
				// SelectPartyIndex is zero-based while MAIN_DECK_CODE keeps the one-based index,
				// e.g. index 2 stores 1 and 2. Only the first hero with a matching Code changes.
				data.SelectPartyIndex = index -1;
				data._heroParam.MAIN_DECK_CODE = index;
				break;
			}
		}
	}

	public void UpdatePartyData( ParsedData_PartyData partyData )
	{
		foreach( ParsedData_PartyData data in this.PartyDataList )
		{
			// No break here: every party entry with the same TargetHeroID is updated.
			if( partyData._heroParam.TargetHeroID == data._heroParam.TargetHeroID )
			{
				data.UpdatePartyData( partyData );
			}
		}
	}

	public bool	isAtMainParty( int heroId, int uniqId )
	{
		foreach ( ParsedData_PartyData data in PartyDataList )
		{
			if ( data._heroParam.Code != heroId )
			{// 付与対象の英雄ではない
				continue;
			}

			// Null cells are skipped, and the first servant under that hero with a matching unique
			// ID returns true.
			UIDataServantCellInfo[] cellInfo = data.GetPartyServantInfo( -1 );
			foreach( UIDataServantCellInfo loop in cellInfo )
			{
				if ( loop == null )
				{
					continue;
				}

				if ( loop._uniqID == uniqId )
				{ // 付与対象の英雄のメインパーティーに既に装備されている
					return true;
				}
			}
		}
		return false;
	}
}
