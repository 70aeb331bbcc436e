/*
 * Fills a character-select header in two steps. ChangeHero stores the hero, the deck list, the
 * random flag and the conditions text, and counts positions per attribute code. ChangeName plays a
 * sound and writes the stored values into the labels, so it needs ChangeHero to have run first. In
 * random mode the names are blanked, the counts show "？", and the level, deck icon and conditions
 * objects are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

public class UIPageObject_CharacterSelectHeader : MonoBehaviour
{
	[SerializeField]
	private UILabel _labelDeckName;
	[SerializeField]
	private UILabel _jpNameLabel;
	[SerializeField]
	private UILabel _usNameLabel;
	[SerializeField]
	private UILabel _labelAttribute1;
	[SerializeField]
	private UILabel _labelAttribute2;
	[SerializeField]
	private UILabel _labelAttribute3;
	[SerializeField]
	private UILabel _conditionsLabel;
	[SerializeField]
	private GameObject _conditionsObject;
	[SerializeField]
	private GameObject _deckNameIcon;
	[SerializeField]
	private UISprite _levelSprite;

	private int _attribute1;
	private int _attribute2;
	private int _attribute3;
	private string _conditionsStr = string.Empty;
	private bool _isRandom;

	private API_common.charaInfo _currentHero;
	private List<API_unit_getHeroList.deckInfo> _currentDeckInfoList;

	/// <summary>
	/// Counters restart at 0 on each call. Codes outside 1 to 3 are not counted, and a null list
	/// leaves all three at 0; codes 1, 1, 3 give 2, 0 and 1.
	/// </summary>
	public void ChangeHero(API_common.charaInfo currentHero, List<API_unit_getHeroList.deckInfo> deckInfoList, List<API_unit_getHeroList.positionInfo> positionInfoList, bool isRandom = false, string str = "")
	{
		_attribute1 = 0;
		_attribute2 = 0;
		_attribute3 = 0;
		_isRandom = isRandom;
		_conditionsStr = str;

		_currentHero = currentHero;
		_currentDeckInfoList = deckInfoList;

		if (positionInfoList != null)
		{
			foreach (var info in positionInfoList)
			{
				switch (info.ATTRIBUTE_CODE)
				{
					case 1:
						_attribute1++;
						break;
					case 2:
						_attribute2++;
						break;
					case 3:
						_attribute3++;
						break;
				}
			}
		}
	}

	public void ChangeName()
	{
		SAAudioManager.Play("RES_ID_SE_Battle_Piece_Move");

		_levelSprite.gameObject.SetActive(_isRandom == false);
		_deckNameIcon.gameObject.SetActive(_isRandom == false);
		// Conditions are shown only when not random and the stored text is not empty.
		_conditionsObject.SetActive(_isRandom == false && string.IsNullOrEmpty(_conditionsStr) == false);

		if (_isRandom)
		{
			var countStr = "？";
			_labelDeckName.text = string.Empty;
			_jpNameLabel.text = string.Empty;
			_usNameLabel.text = string.Empty;
			_labelAttribute1.text = countStr;
			_labelAttribute2.text = countStr;
			_labelAttribute3.text = countStr;
		} 
		else 
		{
			// Looks up the deck name by the hero's MAIN_DECK_CODE in the list stored by
			// ChangeHero.
			_labelDeckName.text = _currentDeckInfoList.Find(info => info.DECK_CODE == _currentHero.MAIN_DECK_CODE).DECK_NAME;
			_jpNameLabel.text = _currentHero.ITEM_NAME;
			_usNameLabel.text = _currentHero.ITEM_DETAIL;

			_labelAttribute1.text = _attribute1.ToString();
			_labelAttribute2.text = _attribute2.ToString();
			_labelAttribute3.text = _attribute3.ToString();

			// The sprite name is built from LEVEL, so level 2 gives "CommonUI_ico_mastery_02".
			_levelSprite.spriteName = "CommonUI_ico_mastery_0" + _currentHero.LEVEL;
			_conditionsLabel.text = _conditionsStr;
		}

	}
}
