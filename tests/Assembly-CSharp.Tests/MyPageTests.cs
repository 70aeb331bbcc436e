// My page: a registered user's start reaches it and it shows what user/mainPage and common/getGlobalInfo answer.
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MyPageTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/";
    const string Bonus = Pages + "UIPageMypage_LoginBonusDialog";

    const string LoginCampaigns = @"{ ""loginCampList"": [
        { ""CAMP_NAME"": ""Welcome week"", ""CHARA_IMG"": ""LOGINBONUS_CHARA01"", ""TEXT_MESSAGE_1"": ""Day 2!"", ""START_DATE"": ""2026-12-09"", ""END_DATE"": ""2026-12-16"",
          ""itemList"": [ { ""LOGIN_CNT"": 1, ""GET_FLG"": 1, ""CURRENT_FLG"": 0, ""itemInfo"": { ""ITEM_CODE"": 1, ""ITEM_NAME"": ""Gem"", ""FILE_PATH"": ""0101"", ""AMOUNT"": 5 } },
                          { ""LOGIN_CNT"": 2, ""GET_FLG"": 1, ""CURRENT_FLG"": 1, ""itemInfo"": { ""ITEM_CODE"": 2, ""ITEM_NAME"": ""Gold"", ""FILE_PATH"": ""0102"", ""AMOUNT"": 300 } } ] },
        { ""CAMP_NAME"": ""Winter event"", ""CHARA_IMG"": ""LOGINBONUS_CHARA01"", ""TEXT_MESSAGE_1"": ""Day 1!"", ""START_DATE"": ""2026-12-10"", ""END_DATE"": ""2026-12-31"",
          ""itemList"": [ { ""LOGIN_CNT"": 1, ""GET_FLG"": 1, ""CURRENT_FLG"": 1, ""itemInfo"": { ""ITEM_CODE"": 1, ""ITEM_NAME"": ""Gem"", ""FILE_PATH"": ""0101"", ""AMOUNT"": 10 } },
                          { ""LOGIN_CNT"": 2, ""GET_FLG"": 0, ""CURRENT_FLG"": 0, ""itemInfo"": { ""ITEM_CODE"": 2, ""ITEM_NAME"": ""Gold"", ""FILE_PATH"": ""0102"", ""AMOUNT"": 500 } } ] } ] }";

    static string Label(string path) { return TextScreen.Find(path).GetComponent<UILabel>().text; }

    static void CloseBonus(string title, string secondDay)
    {
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Bonus), 600), TextScreen.Snapshot());
        Assert.Equal(title, Label(Bonus + "/labelTitle"));
        Assert.Equal(secondDay, Label(Bonus + "/Cells/Day2/itemCell/labelCount"));
        var dialog = GameObject.Find(Bonus);
        Assert.True(UICamera.Tap(TextScreen.Find(Bonus + "/btOK")));
        Assert.True(Engine.RunUntil(() => dialog == null, 600), "the login bonus dialog stayed open");
    }

    [Fact]
    public void MyPageShowsTheUserAndTheLoginBonusesOfMainPageAndItsFreeBattleCellOpensThatScreen()
    {
        GameBoot.ToMyPage(GameBoot.ServerDataWith(("user/mainPage", LoginCampaigns)));
        Assert.Single(GameBoot.Sent("user/mainPage"));
        Assert.Equal("NAME:Player", Label(GameBoot.MyPage + "/labelUserName"));
        Assert.Equal("BRONZE", Label(GameBoot.MyPage + "/GradeView/labelGrade"));
        Assert.Equal("Quests", Label(GameBoot.MyPage + "/MenuView/Scroll/Cells/ExpeditionCell/labelSubText"));

        // each campaign of the day in turn, over my page, until its OK
        CloseBonus("Welcome week", "×300");
        CloseBonus("Winter event", "×500");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(GameBoot.MyPage), 600));
        Assert.Null(TextScreen.Find(Bonus));

        Assert.True(UICamera.Tap(TextScreen.Find(GameBoot.MyPage + "/MenuView/Scroll/Cells/IntrasquadGameCell")));
        Assert.True(Engine.RunUntil(() => GameObject.Find("WeldaNexUIRoot_UI/GUIRootMain/UIScreenFreeBattle") != null, 1200), TextScreen.Snapshot());
    }

    const string SeasonChange = @"{
        ""lastSeasonInfo"": { ""SEASON_YEAR"": 3, ""END_DATE"": ""2026-12-09"", ""RANK_NAME"": ""Silver"", ""RANK_FILE_PATH"": ""SEASON_RANK_01"", ""REWARD_URL"": """", ""REWARD_END_DATE"": ""2026-12-31"", ""USER_RATING"": 1520,
          ""seasonRewardInfo"": [ { ""ITEM_CODE"": 1, ""ITEM_NAME"": ""Gem"", ""AMOUNT"": 30, ""FILE_PATH"": ""80100001"" }, { ""ITEM_CODE"": 2, ""ITEM_NAME"": ""Gold"", ""AMOUNT"": 5000, ""FILE_PATH"": ""80100002"" } ],
          ""SEASON_MESSAGE"": """", ""CHARA_FILE_PATH"": """" },
        ""currentSeasonInfo"": { ""SEASON_YEAR"": 4, ""END_DATE"": ""2027-01-31"", ""RANK_NAME"": ""Bronze"", ""RANK_FILE_PATH"": ""SEASON_RANK_01"", ""REWARD_URL"": """", ""REWARD_END_DATE"": """", ""USER_RATING"": 1500,
          ""seasonRewardInfo"": [], ""SEASON_MESSAGE"": ""A new season begins"", ""CHARA_FILE_PATH"": ""SEASON_CHARA_01"" } }";

    [Fact]
    public void ANewSeasonShowsTheLastSeasonsResultOverMyPageAndItsNextButtonStartsTheNewSeason()
    {
        const string Season = Pages + "UIPageCommon_SeasonResult/lwf_SeasonResult/";
        GameBoot.ToMyPage(GameBoot.ServerDataWith(("user/mainPage", SeasonChange)));
        Engine.RunFrames(200); // the animation plays on to the last season's result and waits there
        GameBoot.Tap(Season + "LastSeason/Buttons/btNext");
        Assert.Equal("第3シーズン終了!!", Label(Season + "LastSeason/Main/labelTitle"));
        Assert.Equal(2, TextScreen.Find(Season + "LastSeason/Reward/ItemInfo/Scroll/Grid").transform.childCount);
        Assert.Single(GameBoot.Sent("user/startSeason"));

        Engine.RunFrames(240); // the animation plays on to the new season's information and waits there
        GameBoot.Tap(Season + "CurrentSeason/Buttons/btOK");
        Assert.Equal("A new season begins", Label(Season + "CurrentSeason/Main/labelMessage"));
        Assert.True(Engine.RunUntil(() => GameObject.Find(Pages + "UIPageCommon_SeasonResult") == null && GameBoot.Idle(GameBoot.MyPage), 1200), TextScreen.Snapshot());
    }

    [Fact]
    public void WithNoPresentTheMiniCharacterShowsTheDisciplesAndRenamesOne()
    {
        const string Disciples = Pages + "UIPageMypage_MiniCharacter";
        GameBoot.ToMyPage(GameBoot.ServerDataWith(("user/mainPage", @"{ ""presentList"": [] }")));
        GameBoot.Tap(GameBoot.MyPage + "/btDeshi");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Disciples), 600), TextScreen.Snapshot());
        const string Disciple = Disciples + "/Template/ScrollView/GridRoot/UIObjectMypage_MiniCharaDialog(Clone)/";
        Assert.Equal("Deshi", Label(Disciple + "labelName"));

        GameBoot.Tap(Disciple + "btnName");
        GameBoot.Type(Pages + "UIPageMypage_DeshiNameChange/inputName", "Pupil");
        GameBoot.Tap(Pages + "UIPageMypage_DeshiNameChange/btnNameChange");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Disciples), 600), TextScreen.Snapshot());
        Assert.StartsWith("chara_id=1&action_div=2&action_value=Pupil&", Assert.Single(GameBoot.Sent("chara/updateMascot")));
        Assert.Equal("Pupil", Label(Disciple + "labelName"));
    }
}
