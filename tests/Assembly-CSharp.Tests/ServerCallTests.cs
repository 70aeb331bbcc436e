// The game's server calls (AppWWWManager over SAWWWManagerBase) against the server stand-in serving ServerData/.
using System;
using System.Collections.Generic;
using System.IO;
using UniRx;
using UnityEngine;
using WeldaNex;
using Xunit;

[Collection("Engine")]
public class ServerCallTests
{
    // The settings point the game at a stand-in of our own: APIs at its root (their answers wrapped in the stand-in's
    // header), long-polling APIs under envelopes/ (files served whole, so that they carry a header of their own).
    static T Call<T>(Action<Exception> onError = null)
    {
        GameBoot.ToTitle(Path.Combine(AppContext.BaseDirectory, "ServerData"));
        string api = SAGameSettings.Instance.GetCurrentApiBaseURL();
        GameBoot.Setting("longPollingApiBaseURL", api + "envelopes/");
        // On an error, result stays default(T) and is returned as such.
        T result = default(T);
        bool done = false;
        AppWWWManager.Instance.callWebAPIAsObservable<T>(new Dictionary<string, string> { { "k", "v" } })
            .Subscribe(r => { result = r; done = true; }, ex => { done = true; if (onError != null) onError(ex); else throw ex; });
        // Fails with "no answer" when neither the value nor the error came within the wait.
        Assert.True(Engine.RunUntil(() => done, 600), "no answer");
        return result;
    }

    [Fact]
    public void TheAnswerIsBoundOntoTheApiResult()
    {
        var result = Call<API_session_check.result>();
        Assert.Equal("s-42", result.SASession);
        Assert.Equal(2, result.SessionStatus);
        Assert.Equal(7, result.SessionInfo.USER_ID);
        Assert.Equal("Tester", result.SessionInfo.USER_NAME);
        Assert.Equal(3, result.NGWORD_VERSION);
    }

    [Fact]
    public void AnErrorCodeInTheHeaderFailsTheCallWithThatCode()
    {
        Exception error = null;
        Call<API_pvp_turnWait.result>(ex => error = ex);
        // The header's error code fails the call with a CallAPIException, never a result.
        var callError = Assert.IsType<SAWWWManagerBase<AppWWWManager>.CallAPIException>(error);
        Assert.Equal(SAWWWManagerBase<AppWWWManager>.ERROR_CODE.A_PVP_NOT_CANCEL, callError.ErrorCode);
    }
}
