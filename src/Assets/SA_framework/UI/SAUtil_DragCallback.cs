/*
 * Turns drag input into callbacks for vertical movement. OnDrag adds up the deltas and reports the
 * total each time its vertical part passes DRAG_COUNT. OnPress clears the state when the press
 * starts. On release, it reports the last single delta as a flick when that delta's vertical size
 * exceeds FLICK_COUNT.
 */
using UnityEngine;

public class SAUtil_DragCallback : MonoBehaviour {

    static readonly float DRAG_COUNT = 100;
    static readonly float FLICK_COUNT = 40;
    //コールバックするデリゲートの型
    public delegate void DrageDelegate(Vector2 delta);

    public SAUtil_DragCallback.DrageDelegate callback;

    Vector2 _deltaSum  = Vector2.zero;
    Vector2 _lastDelta = Vector2.zero;



    //ドラック中
    void OnPress(bool flag)
    {
        if( flag )
        {
            _deltaSum = Vector2.zero;
            _lastDelta = Vector2.zero;
        }
        else
        {

            if( Mathf.Abs(_lastDelta.y) > FLICK_COUNT )
            {
                callback( _lastDelta );
            }

        }

    }

    void OnDrag(Vector2 delta)
    {
        _deltaSum += delta;
        _lastDelta = delta;

        if( Mathf.Abs( _deltaSum.y ) > DRAG_COUNT )
        {
            callback( _deltaSum );
            // Only y keeps its remainder, so the next report needs another full step. For example,
            // a y sum of 250 is reported and then restarts at 50, and -250 restarts at -50. The x
            // part keeps accumulating.
            _deltaSum.y = _deltaSum.y % DRAG_COUNT;
        }


    }
}
