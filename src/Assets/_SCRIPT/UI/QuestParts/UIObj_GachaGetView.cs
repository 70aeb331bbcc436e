/*
 * Shows one obtained item as an icon and a name label. setInfo sets the name at once and loads the
 * icon sprite asynchronously.
 */
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIObj_GachaGetView : SACustomBehaviour
{
	[SerializeField]
	private UISprite _resultSprite;

	[SerializeField]
	private UILabel _nameLabel;

	private void Start()
	{
	}

	public void setInfo(string ResID, string name)
	{
		// The sprite ID is built from ResID. The icon is applied only when the load emits.
		SAResourceManager.LoadSpritePairAsObservable("RES_ID_I" + ResID + "_ICON").Subscribe((SAResourceManager.SpritePair spritePair) =>
		{
			spritePair.SetSprite(_resultSprite);
		});
		_nameLabel.text = name;
	}
}
