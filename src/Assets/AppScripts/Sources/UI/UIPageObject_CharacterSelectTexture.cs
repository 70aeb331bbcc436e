/*
 * Shows a hero's cut-in texture and plays its voice, or a random placeholder sprite in random
 * mode. ChangeHero stores the loader, hero and flag, and ChangeTexture applies them. Start caches
 * the sprite's Tweener, which ChangeTexture and DeleteRandamSprite use.
 */
using WeldaNex;
using UnityEngine;

public class UIPageObject_CharacterSelectTexture : MonoBehaviour
{
	[SerializeField]
	private UITexture _charaTexture;
	[SerializeField]
	private UISprite _randamSprite;

	private API_common.charaInfo _currentHero;
	private SAResourceLoadHelper _loader;
	private bool _isRandom;

	private Tweener _randamTweener;

	private void Start()
	{
		_randamTweener = _randamSprite.GetComponent<Tweener>();
	}

	public void ChangeHero(SAResourceLoadHelper loader, API_common.charaInfo currentHero, bool isRandom = false)
	{
		_loader = loader;
		_currentHero = currentHero;
		_isRandom = isRandom;
	}

	private void ChangeTexture()
	{
		if(_isRandom)
		{
			_randamTweener.Play("show");
		}

		_charaTexture.enabled = _isRandom == false;

		// Stops every voice first, so a new hero's voice never overlaps the previous one.
		SAAudioManager.StopAllAtType(AUDIO_TYPE.VOICE);
		if (_isRandom == false)
		{
			// The texture id and voice id are built from FILE_PATH, and the texture is read from
			// the loader given to ChangeHero.
			_charaTexture.mainTexture = _loader.Get<Texture2D>("RES_ID_I" + _currentHero.FILE_PATH + "_CUTIN");
			SAAudioManager.Play("RES_ID_SE_VOICE_I" + _currentHero.FILE_PATH + "_01");
		}
	}

	public void DeleteRandamSprite()
	{
		// Plays hide only while the sprite is not fully transparent.
		if (_randamSprite.alpha != 0f)
		{
			_randamTweener.Play("hide");
		}
	}
}
