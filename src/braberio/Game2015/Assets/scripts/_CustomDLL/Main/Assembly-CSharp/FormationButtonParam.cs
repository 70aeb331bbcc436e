/// <summary>
/// Carries a servant together with the party it belongs to, for a formation button.
/// </summary>
public class FormationButtonParam
{
    public ParsedData_ServantUniq _servant;

    public int _partyID;

    public FormationButtonParam(int party, ParsedData_ServantUniq servant)
    {
        _partyID = -1;
        _partyID = party;
        _servant = servant;
    }
}
