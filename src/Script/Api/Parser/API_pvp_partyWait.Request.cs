// The game's own code, missing from the first commit, written from its only caller (MGDataAcquisitionManager): asks
// the server for the opponent's party (pvp/partyWait) or formation (pvp/formationWait) of a battle; hands over null
// when the call fails, and MGDataAcquisitionManager tries again.
using System.Collections.Generic;
using UniRx;

public partial class API_pvp_partyWait
{
    public static void Request(int battleId, System.Action<result> callback)
    {
        AppWWWManager.Instance.callWebAPIAsObservable<result>(AppWWWManager.API.PVP_PARTY_WAIT,
            new Dictionary<string, string>() { { "battle_id", battleId.ToString() } })
            .Catch<result, System.Exception>(ex => Observable.Return<result>(null))
            .Subscribe(callback);
    }
}
