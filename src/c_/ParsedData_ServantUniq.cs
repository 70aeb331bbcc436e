/*
 * Adds the record's CHARA_ID as _uniqID, the key that party slots use to match servants.
 */
using WeldaNex;

public class ParsedData_ServantUniq : ParsedData_ServantStatic
{
    public int _uniqID;

    public ParsedData_ServantUniq(API_common.charaInfo info, SAResourceLoadHelper loader = null) : base(info, loader)
    {
        _uniqID = info.CHARA_ID;
    }
}
