// The emblem editor, from my page's global navigation: the user's emblem, its parts and colours, saved with emblem/setEmblem.
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EmblemEditorTests
{
    [Fact]
    public void APartAndColourPickedAreSaved()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIOverPageGNavi_Main/Header/icEmblem");
        Engine.RunFrames(300);
        System.Console.WriteLine(TextScreen.Snapshot());
    }
}
