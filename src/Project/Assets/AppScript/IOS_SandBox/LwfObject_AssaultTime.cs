/*
 * Sets _isInitEnd in Awake and overrides LWFName to return LWF_ASSAULTTIME for its SALWFObjectBase
 * base.
 */
using WeldaNex;
using UnityEngine;

public class LwfObject_AssaultTime : SALWFObjectBase
{
    void Awake()
    {
        _isInitEnd = true;
    }

    protected override string LWFName
    {
        get
        {
            return "LWF_ASSAULTTIME";
        }
    }
}
