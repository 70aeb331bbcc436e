/*
 * Exposes a serialized GameObject reference through a read-write property and has no other
 * behavior.
 */
using WeldaNex;
using UnityEngine;

public class UIObject_ColorCell : AppCustomBehaviour
{
    [SerializeField]
    private GameObject _objColor;
    public GameObject ObjColor
    {
        get
        {
            return _objColor;
        }
        set
        {
            _objColor = value;
        }
    }


}
