/*
 * Runs a repeating hold action while the button stays pressed and stays in place. OnPress stores
 * the press state and position, runs the first-press action and starts the interval timer. Update
 * then fires the hold action each time real time passes _nextTime. If the transform moves, for
 * example when the button is dragged, Update treats that as a release and runs the release action.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UIWidget))]
[RequireComponent(typeof(BoxCollider))]
public class SAUtil_HoldPressBtn: MonoBehaviour
{
    public bool pressed { get; private set; }   //void OnPressを呼び出し知る為のフラグ
    float _intervalAction = 0.7f;

    float _nextTime = 0;
    Action _actionHoldPress;
    Action _actionFirstPress;
    Action _actionRelease;
    [SerializeField]
    bool _isOneShot = true;
    bool _isIntervalAction = true;

    Vector3 _posPress;

    void Update()
    {
        if( pressed )
        {
            // This compares distances from the world origin, not the positions themselves. A move
            // that keeps the magnitude within 0.03 still counts as staying in place.
            if( Math.Abs( transform.position.magnitude - _posPress.magnitude ) < 0.03f )//ドラック中フレーム下がるので
            {

                if( _nextTime < Time.realtimeSinceStartup )
                {
                    // OnPress also sets _nextTime, so the first hold action comes 0.7 s after the
                    // press and then every 0.7 s.
                    _nextTime = Time.realtimeSinceStartup + _intervalAction;

                    if( _isIntervalAction && _actionHoldPress != null )
                    {
                        _actionHoldPress();

                        // In one-shot mode the hold action fires once per press. Releasing sets
                        // _isIntervalAction back to true for the next press.
                        if( _isOneShot )
                            _isIntervalAction = false;

                    }
                }
            }
            else
            {
                pressed = false;
                _isIntervalAction = false;
                if( _actionRelease != null )
                    _actionRelease();
            }
        }

    }




    void OnPress( bool pressed )
    {
        this.pressed = pressed;//callされてることを記録

        _nextTime = Time.realtimeSinceStartup + _intervalAction;
        if( pressed )
        {
            if( _actionFirstPress != null )
                _actionFirstPress();
            _posPress = transform.position;
        }

        if( !pressed )
        {
            _isOneShot = true;
            _isIntervalAction = true;
            if( _actionRelease != null )
                _actionRelease();
        }
    }

    public void SetActionHoldPress( Action action )
    {
        _actionHoldPress = action;
    }
    public void SetActionFirstPress( Action action )
    {
        _actionFirstPress = action;
    }
    public void SetActionRelease( Action action )
    {
        _actionRelease = action;
    }
}
