/*
 * Draws a straight line with one sprite whose width, height and z rotation follow the length,
 * thickness and angle properties; setLinePosition derives length, angle and position from two
 * points.
 */
using WeldaNex;
using UniRx;
using UnityEngine;

/// <summary>
///     高速移動の線や、スパークの光等に使われる真っ直ぐな線のクラス
/// </summary>
public class UIObj_LineObj : SACustomBehaviour
{
    [SerializeField]
    private UniRx.FloatReactiveProperty length;

    [SerializeField]
    private UISprite lineSprite;
    [SerializeField]
    private UniRx.FloatReactiveProperty thickness;

    [SerializeField]
    private UniRx.FloatReactiveProperty angle;

    public float Length
    {
        get { return length.Value; }
        set { length.Value = value; }
    }

    public float Thickness
    {
        get { return thickness.Value; }
        set { thickness.Value = value; }
    }

    public float Angle
    {
        get { return angle.Value; }
        set { angle.Value = value; }
    }

    private void Start()
    {
        // Subscribing pushes each property's current value at once, so serialized values are
        // applied in Start; sizes are truncated to whole units.
        length.Subscribe(lengthValue => { lineSprite.width = (int)lengthValue; });
        thickness.Subscribe(thicknessValue => { lineSprite.height = (int)thicknessValue; });
        angle.Subscribe(angleValue => { lineSprite.transform.localRotation = Quaternion.Euler(0, 0, angleValue); });
    }

    /// <summary>
    ///     始点、終点から描画する位置、長さ、角度を計算
    /// </summary>
    /// <param name="from">始点</param>
    /// <param name="to">終点</param>
    public void setLinePosition(Vector3 from, Vector3 to)
    {
        length.Value = (to - from).magnitude;
        // Vector3.Angle is unsigned, so it is negated when the end is higher: (0,0) to (10,10)
        // gives length about 14.14, angle -135 and centre (5,5).
        angle.Value = Vector3.Angle(to - from, Vector3.left) * (to.y > from.y ? -1f : 1f);

        CacheTransform.localPosition = (from + to)*0.5f;
    }
}
