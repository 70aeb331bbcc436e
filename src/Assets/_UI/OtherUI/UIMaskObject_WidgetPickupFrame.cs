/*
 * Highlight frame that either follows a target widget each frame or sits at a fixed position and
 * size. SetTargetWidget and SetTargetPosition both call ReUse, which clears the input flag and
 * enables child colliders when input or masking is requested. Under masking, the frame's own
 * collider is turned off. OnTouchButton plays an OK or NO sound based on the target button's
 * sprite and records the touch; Delete plays Hide before destroying the object.
 */
using System.Collections;
using UnityEngine;

public class UIMaskObject_WidgetPickupFrame : MonoBehaviour
{
	[SerializeField]
	private UIWidget _myWidget;

	private UIWidget _targetWidget;

	private bool _isInputed;

	private Tweener _tweener;

	public bool isInput
	{
		get
		{
			return _isInputed;
		}
	}

	public string focusName
	{
		get
		{
			return (!(_targetWidget != null)) ? string.Empty : _targetWidget.name;
		}
	}

	private void Start()
	{
		_tweener = GetComponent<Tweener>();
		_tweener.Play("Show");
	}

	private void Update()
	{
		if (_targetWidget != null)
		{
			_myWidget.pivot = _targetWidget.pivot;
			// Copies the pivot and position and pads the size, e.g. a 100x40 target gives a 120x60
			// frame.
			_myWidget.width = _targetWidget.width + 20;
			_myWidget.height = _targetWidget.height + 20;
			_myWidget.transform.position = _targetWidget.transform.position;
		}
	}

	public void ReUse(bool isInput, bool isMask)
	{
		BoxCollider[] componentsInChildren = GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider boxCollider in componentsInChildren)
		{
			boxCollider.enabled = (isInput || isMask);
			// Under masking, the collider named like the frame's own widget is disabled.
			if (isMask && boxCollider.name == _myWidget.name)
			{
				boxCollider.enabled = false;
			}
		}
		_isInputed = false;
	}

	public void SetTargetWidget(UIWidget widget, bool isInput, bool isMask)
	{
		_targetWidget = widget;
		ReUse(isInput, isMask);
	}

	public void SetTargetPosition(Vector2 position, Vector2 scale, bool isInput, bool isMask)
	{
		_targetWidget = null;
		_myWidget.pivot = UIWidget.Pivot.Center;
		_myWidget.width = (int)scale.x;
		_myWidget.height = (int)scale.y;
		_myWidget.transform.localPosition = position;
		ReUse(isInput, isMask);
	}

	public void OnTouchButton()
	{
		// Only the first touch after ReUse can play a sound, because _isInputed stays true
		// afterwards. Sprites other than the four listed play nothing.
		if (!_isInputed)
		{
			UIButton button = _targetWidget.GetComponent<UIButton>();
			if (button.tweenTarget != null)
			{
				UISprite sprite = button.tweenTarget.GetComponent<UISprite>();
				if (sprite != null)
				{
					string spriteName = sprite.spriteName;
					if (spriteName != null)
					{
						if (spriteName == "CommonUI_btn_05" || spriteName == "MaingameScreen_btn_09")
						{
							AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
						}
						else if (spriteName == "CommonUI_btn_04" || spriteName == "MaingameScreen_btn_08")
						{
							AppSound.PlaySE(AppSound.SEID.BUTTON_NO);
						}
					}
				}
			}
		}
		_isInputed = true;
	}

	public void Delete()
	{
		StartCoroutine(Remove());
	}

	private IEnumerator Remove()
	{
		_tweener.Stop("Show");
		yield return StartCoroutine(_tweener.PlayAndEndWait("Hide"));
		Object.Destroy(base.gameObject);
	}
}
