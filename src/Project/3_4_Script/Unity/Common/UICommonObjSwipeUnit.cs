/*
 * Draggable unit that shows an icon and publishes press and drag events. While dragging, a
 * separate swipe sprite follows the pointer and the unit itself stays where it is until a drop
 * target moves it. The press and drag handlers do nothing unless _isCanSwipe is set. resumePos
 * returns the unit to the position it had at Start.
 */
using System;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// ドラッグで交換可能なユニット。
/// 共通して持たせたい機能を実装する。
/// </summary>
public class UICommonObjSwipeUnit : MonoBehaviour {

    /// <summary>
    /// ドラッグ交換可能なオブジェクトかのフラグ
    /// </summary>
    public bool _isCanSwipe = false;

    /// <summary>
    /// 選択時に使用するゲームオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject _heroIcon;

    /// <summary>
    /// メインモデル用スプライト
    /// </summary>
    [SerializeField]
    private UISprite _mainViewSprite;

    /// <summary>
    /// スワップ扱いしているスプライト
    /// </summary>
    [SerializeField]
    private UISprite _swipeViewSprite;
    [SerializeField]
    [Disable]
    private Vector3 startPos;

    public bool IsHero
    {
        set { _heroIcon.SetActive(value); }
    }

    public string SpriteName
    {
        set {
            _mainViewSprite.enabled = true;
            // Both sprites use the same name, so "abc" gives "iabc_icon".
            _mainViewSprite.spriteName  = "i" + value + "_icon";
            _swipeViewSprite.spriteName = "i" + value + "_icon";
        }
    }

    protected void Start()
    {
        // Only x and y are stored and z becomes 0, so resumePos also puts the unit at z 0.
        startPos = new Vector3(transform.position.x, transform.position.y);
    }

	
    private Subject<bool> onPress = new Subject<bool>();

    /// <summary>
    /// Press Event
    /// </summary>
    public IObservable<bool> OnPressAsObservable()
    {
        return onPress;
    }

    protected void OnPress(bool isDown)
    {
        if (!this._isCanSwipe)
            return;
        
		onPress.OnNext(isDown);

        // スワップ側も場所変更する。
        _swipeViewSprite.gameObject.SetActive(isDown);
        _swipeViewSprite.gameObject.transform.position = this.transform.position;
    }

    private Subject<Vector2> onDrag = new Subject<Vector2>();

    /// <summary>
    /// Drag Event
    /// </summary>
    public IObservable<Vector2> OnDragAsObservable()
    {
        return onDrag;
    }

    protected void OnDrag(Vector2 delta)
    {
        if (!_isCanSwipe) {
            return;
        }

        Vector2 vec;
        // On Android and iPhone the first touch sets the position; elsewhere UICamera's last touch
        // position does. The world point's z is dropped by the conversion to Vector2.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            var touch = Input.GetTouch (0);
            vec = UICamera.currentCamera.ScreenToWorldPoint (touch.position);
        } else {
            Vector2 pos = UICamera.lastTouchPosition;
            vec = UICamera.currentCamera.ScreenToWorldPoint (pos);
        }
        _swipeViewSprite.gameObject.transform.position = vec;
		onDrag.OnNext(delta);
    }

    public void resumePos()
    {
        transform.position = startPos;
    }
}
