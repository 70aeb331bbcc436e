// The talk scenes: the tutorial's first talk, reached by a new user's registration, plays its scenario line by line on taps
// and ends where the scenario says.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TalkTests
{
    const string Talk = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenTalkStory/Pages/UIPageTalk_StoryLWFBack/";

    [Fact]
    public void TheTutorialsFirstTalkPlaysLineByLineOnTapsAndHandsOnToTheNextStep()
    {
        GameBoot.Register("Hero");

        // Release/Talk/S0030_TALK: after the LWF background, three lines with their speaker and character
        var lines = new[] {
            new[] { "案内人", "ようこそ、軍師さま。お待ちしておりました。", "chara1", "I0001_TALK" },
            new[] { "見習い兵", "敵の部隊がこちらへ向かっています！", "chara2", "I0002_TALK" },
            new[] { "案内人", "では、まず戦い方をお見せしましょう。", "chara1", "I0001_TALK" },
        };
        foreach (var line in lines)
        {
            // The tap comes only after the whole line is shown; the wait is up to 1200 frames per
            // line.
            Assert.True(Engine.RunUntil(() => TextScreen.Find(Talk + "TalkWindow/Text").GetComponent<UILabel>().text == line[1], 1200), TextScreen.Snapshot());
            Assert.Equal(line[0], TextScreen.Find(Talk + "TalkWindow/Name").GetComponent<UILabel>().text);
            // The body texture follows the speaker, so chara1's guide shows I0001_TALK on both
            // lines it speaks.
            Assert.Equal(line[3], TextScreen.Find(Talk + "Characters/" + line[2] + "/Body").GetComponent<UITexture>().mainTexture.name);
            GameBoot.Tap(Talk + "btNext");
        }

        // its end (TUTORIAL_STEP_NEXT) reports the next step, the first battle, and asks for its screen
        Assert.True(Engine.RunUntil(() => GameObject.Find("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMainGame") != null, 1200), TextScreen.Snapshot());
        // 40 is STEP.S0040_BATTLE as an int, the step the first battle saves in TutorialTests.
        Assert.Contains("pid=40", GameBoot.Sent("tutorial/manageProgress").Last());
    }
}
