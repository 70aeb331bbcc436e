/// <summary>
/// Immutable record of one rival-battle notice: rival name, battle ID, and title and message text
/// that replace the built-in wording when non-empty.
/// </summary>
public class RivalBattleNotificationInfo
{
    public string RivalName { get; private set; }
    public string DispMessage { get; private set; }
    public string DispTitle { get; private set; }
    public int BattleID { get; private set; }

    public RivalBattleNotificationInfo(string rivalName, int battleID, string dispTitle, string dispMessage)
    {
        RivalName = rivalName;
        BattleID = battleID;
        DispTitle = dispTitle;
        DispMessage = dispMessage;
    }
}
