/*
 * Holds up to four tab components and initializes them from a list of TabObject descriptions.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICommonObject_TabList4 : MonoBehaviour
{
	public class TabObject
	{
		public int TabNumber = 0;
		public string TabName = string.Empty;
		public string TabObjectName = string.Empty;
		public bool IsEnable = false;

		public UICommonObject_Tab4 Tab4 = null;

		public TabObject( UICommonObject_Tab4 tab, string tabName, int tabNumber, bool isEnable )
		{
			this.TabName = tabName;
			this.TabNumber = tabNumber;
			this.IsEnable = isEnable;
			this.Tab4 = tab;

			// Tab names are one-based, so TabNumber 0 becomes Tab1.
			this.TabObjectName = string.Format( "Tab{0}", this.TabNumber + 1 );
		}
	}

	private enum TAB_NUMBER : int
	{
		TAB_1 = 0,
		TAB_2,
		TAB_3,
		TAB_4,
	}

	// サーバにて割当られているキャラの件数に応じてタブを順次設定してください
	[SerializeField]
	// 最初のタブ
	private UICommonObject_Tab4 _tab1 = null;
	// 二番目のタブ
	[SerializeField]
	private UICommonObject_Tab4 _tab2 = null;
	// 三番目のタブ
	[SerializeField]
	private UICommonObject_Tab4 _tab3 = null;
	// 四番目のタブ
	[SerializeField]
	private UICommonObject_Tab4 _tab4 = null;

	public void InitTabList( List<TabObject> tabList )
	{
		// Uses each entry's own Tab4 reference rather than the four serialized fields, and ignores
		// TabNumber.
		foreach ( TabObject tabObj in tabList )
		{
			tabObj.Tab4.InitButton( tabObj.TabName, tabObj.IsEnable );
		}
	}
	
	public UICommonObject_Tab4 GetTab(int tabNumber)
	{
		UICommonObject_Tab4 tabNum = null;
		// Values 0 to 2 pick the first three tabs; any other value, including negatives or numbers
		// past 3, returns the fourth.
		switch((TAB_NUMBER)tabNumber)
		{
		case TAB_NUMBER.TAB_1:
			tabNum = _tab1;
			break;
		
		case TAB_NUMBER.TAB_2:
			tabNum = _tab2;
			break;
		
		case TAB_NUMBER.TAB_3:
			tabNum = _tab3;
			break;
		
		default:
			tabNum = _tab4;
			break;
		}

		return tabNum ;
	}
}
