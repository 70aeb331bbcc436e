/*
 * Sets _isInitEnd in Awake and overrides LWFName to return LWF_BATTLESTART for its SALWFObjectBase
 * base.
 */
using WeldaNex;
using UnityEngine;

public class LwfObject_BattleStart : SALWFObjectBase
{
    void Awake()
    {
        _isInitEnd = true;
    }

    protected override string LWFName
    {
        get
        {
            return "LWF_BATTLESTART";
        }
    }
}
