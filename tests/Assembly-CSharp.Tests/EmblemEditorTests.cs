// The emblem editor, from my page's global navigation: the user's emblem, its parts and colours, saved with emblem/setEmblem
// and shown in the navigation afterwards.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EmblemEditorTests
{
    const string Page = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenEmblemEditor/Pages/UIPageEmblemEditor/";

    [Fact]
    public void APartAndColourPickedChangeTheEmblemAndAreSaved()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIOverPageGNavi_Main/Header/icEmblem");
        // The first part sprite exists only once the editor has drawn the emblem, so this waits up
        // to 1200 frames for it.
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Page + "Emblem/EmblemPartsSprite(AutoInstantiated)0") != null, 1200));
        Assert.Contains("sprite I60201001", TextScreen.Snapshot()); // emblem/getEmblem's emblem: the sword in its first colour

        // another centre part, then the background's third colour: the emblem on screen follows
        var shield = Object.FindObjectsOfType<UIObject_PartsCell>().First(cell => cell.GetComponentInChildren<UILabel>().text == "盾");
        // The shield cell is found by its label, not by a path, and tapped directly, so
        // GameBoot.Tap's wait and settling frames are skipped here.
        Assert.True(UICamera.Tap(shield.gameObject));
        GameBoot.Tap(Page + "Operation/Parts/Tabs/tabBackground");
        GameBoot.Tap(Page + "Operation/Parts/List5/Colors/Color3");
        string screen = TextScreen.Snapshot();
        Assert.Contains("EmblemPartsSprite(AutoInstantiated)0: sprite I60201011", screen);
        Assert.Contains("EmblemPartsSprite(AutoInstantiated)1: sprite I60300003", screen);

        // leaving unsaved asks first; staying, the choice is saved
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenEmblemEditor/Pages/UIOverPageGNavi_Main/Footer/Buttons/btMain");
        Assert.Contains("このままページを移動すると変更は破棄されます。", TextScreen.Snapshot());
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenEmblemEditor/Pages/UIPageCommon_YesNoDialog/btNo");
        GameBoot.Tap(Page + "DecisionButton");
        // Assert.Single means the declined leave sent nothing, and only the decision button sent
        // the emblem.
        Assert.Contains("emblem_data=e201011300003", Assert.Single(GameBoot.Sent("emblem/setEmblem")));
        Assert.True(Engine.RunUntil(() => TextScreen.Snapshot().Contains("エンブレム情報が更新されました。"), 600));
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenEmblemEditor/Pages/UIPageCommon_OkDialog/btOk");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(GameBoot.MyPage), 1200));
        // These frames let the navigation header redraw the emblem before the snapshot is read.
        Engine.RunFrames(60);
        Assert.Contains("icEmblem/EmblemPartsSprite(AutoInstantiated)0: sprite I60201011", TextScreen.Snapshot()); // the saved emblem
    }
}
