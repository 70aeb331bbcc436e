// Missions: from my page's strategist note, the mission list of mission/getMissionList, and a cleared one's reward received.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MissionTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/";
    const string Cells = Pages + "UIPageMission_Main/ScrollRoot/ScrollView";

    [Fact]
    public void TheMissionListShowsTheServersMissionsAndAClearedOnesRewardIsReceived()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/ButtonMissionView");
        GameBoot.Tap(Pages + "UIPageCommon_StrategistNote/btMission");
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Cells + "/UIObjectMissionCell(Clone)") != null, 600), TextScreen.Snapshot());

        // one cell a mission, the cleared first and the received last; only the cleared one offers its reward
        var cells = GameObject.Find(Cells).GetComponentsInChildren<UIObjectMissionCell>().ToArray();
        // Codes 101, 102, 104, 103: the cleared cell comes first and the received one last, so the
        // list is not in code order.
        Assert.Equal(new[] { 101, 102, 104, 103 }, cells.Select(c => c.CellInfo.MISSION_CODE));
        Assert.Equal("Clear 3 quests", cells[0].transform.Find("labelMission").GetComponent<UILabel>().text);
        Assert.Equal("進行度 1/2", cells[1].transform.Find("labelStep").GetComponent<UILabel>().text);
        // Only the first cell, the cleared mission, shows its reward button.
        Assert.Equal(new[] { true, false, false, false }, cells.Select(c => c.transform.Find("btnReward").gameObject.activeSelf));

        // The path names no index and reaches the first cell's button, the only active one.
        GameBoot.Tap(Cells + "/UIObjectMissionCell(Clone)/btnReward");
        // The trailing & keeps a longer code such as 1010 from matching.
        Assert.Contains("mission_code=101&", Assert.Single(GameBoot.Sent("mission/getMissionReward")));
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Pages + "UIPageMission_Dialog/btOk") != null, 600), TextScreen.Snapshot());
        Assert.Equal("Gem 5個", TextScreen.Find(Pages + "UIPageMission_Dialog/normalPanel/labelNormalRewardName").GetComponent<UILabel>().text);
    }
}
