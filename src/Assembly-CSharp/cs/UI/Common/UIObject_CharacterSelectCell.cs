/*
 * Shows one character choice: SetUp stores the character and its selection state and loads the
 * selection icon through the given loader. It then uses the state number to add lock or random
 * overlays, grey the icon and disable the button.
 */
using UnityEngine;
using WeldaNex;

/// <summary>
/// マイページメニューのセルクラス
/// </summary>
public class UIObject_CharacterSelectCell : SACustomBehaviour
{
	[SerializeField] UISprite _characterSprite;
	[SerializeField] UISprite _lockSprite;
	[SerializeField] UISprite _randomSprite;

    API_common.charaInfo _charaData;
	int _selectDiv;
    SAResourceLoadHelper _loader;

    public API_common.charaInfo CharaData { get { return _charaData; } }
	public int SelectDiv { get { return _selectDiv; } }
	/// <summary>
	/// Starts as the character's MAIN_DECK_CODE; callers may change it later through the setter.
	/// </summary>
	public int FirstSelectDeck { get; set; }

    void Awake()
    {
        _loader = new SAResourceLoadHelper();
    }

	void Start()
	{
	}

	public void SetUp(API_common.charaInfo charaData, SAResourceLoadHelper loader, int selectDiv)
	{
		_charaData = charaData;
		// Replaces the loader made in Awake; the icon is fetched through the caller's loader.
		_loader = loader;
		_selectDiv = selectDiv;

		_loader.Get<SAResourceManager.SpritePair>("RES_ID_I" + charaData.FILE_PATH + "_SELICON").SetSprite(_characterSprite);

		if (_charaData != null)
		{
			FirstSelectDeck = charaData.MAIN_DECK_CODE;
		}

		// 1 leaves the cell usable; 2 adds the lock mark, 3 the random mark, 4 greys the icon, and
		// 5 and 6 combine grey with lock or random. States 2 to 6 all disable the button, and
		// other values change nothing. Overlays are only switched on here, so reusing a cell keeps
		// earlier ones.
		switch (selectDiv)
		{
		case 1:  break;
		case 2: _lockSprite.gameObject.SetActive(true); this.GetComponent<UIButton>().isEnabled = false; break;
		case 3: _randomSprite.gameObject.SetActive(true); this.GetComponent<UIButton>().isEnabled = false; break;
		case 4: _characterSprite.color = new Color(0.5f, 0.5f, 0.5f); this.GetComponent<UIButton>().isEnabled = false; break;
		case 5: _lockSprite.gameObject.SetActive(true); _characterSprite.color = new Color(0.5f, 0.5f, 0.5f); this.GetComponent<UIButton>().isEnabled = false; break;
		case 6: _randomSprite.gameObject.SetActive(true); _characterSprite.color = new Color(0.5f, 0.5f, 0.5f); this.GetComponent<UIButton>().isEnabled = false; break;
		}
	}
	
	void Update()
	{
	}
}
