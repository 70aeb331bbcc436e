/*
 * Wraps one field drop record and tracks whether it should be removed. Effect types 2 to 5 count
 * as continuing and survive CheckDelete, while CheckDelete flags any other type for removal.
 * SetDeleteFlg flags an item whatever its type.
 */
using UnityEngine;
using CommonDefinition;
using WeldaNex;



public class MGChrItemEffect
{
    private API_battle_getBattleInfo.FIELD_DROP_INFO _data;
    private bool _isDelete = false;
    private bool _isContinuation = false;

    public MGChrItemEffect( API_battle_getBattleInfo.FIELD_DROP_INFO data )
    {
        _data = data;
        switch( _data.EFFECT_TYPE ) {
            case 2:
            case 3:
            case 4:
            case 5:
                _isContinuation = true;
                break;
        }
    }

    public bool IsDelete
    {
        get { return _isDelete; }
    }

    public bool IsContinuation
    {
        get { return _isContinuation; }
    }

    public API_battle_getBattleInfo.FIELD_DROP_INFO ItemData
    {
        get { return _data; }
    }

    public void CheckDelete()
    {
        if( !_isContinuation ) {
            _isDelete = true;
        }
    }

    public void SetDeleteFlg()
    {
        _isDelete = true;
    }
}
