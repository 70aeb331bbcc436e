// My page: a registered user's start reaches it and it shows what user/mainPage and common/getGlobalInfo answer.
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MyPageTests
{
    static string Label(string path) { return TextScreen.Find(GameBoot.MyPage + "/" + path).GetComponent<UILabel>().text; }

    [Fact]
    public void ARegisteredUsersStartReachesMyPageWithItsStatusAndMenu()
    {
        GameBoot.ToMyPage();
        Assert.Single(GameBoot.Sent("user/mainPage"));
        Assert.Equal("NAME:Player", Label("labelUserName"));
        Assert.Equal("BRONZE", Label("GradeView/labelGrade"));
        Assert.Equal("Quests", Label("MenuView/Scroll/Cells/ExpeditionCell/labelSubText"));
        Assert.False(TextScreen.Find(GameBoot.MyPage + "/MenuView/Scroll/Cells/StageMakerCell").GetComponent<UIButton>().isEnabled);
    }
}
