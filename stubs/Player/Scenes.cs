// The start: the two scenes of the game, built as Unity would load them from the scene files (which are not to be had).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>The boot screen's resource ID, the AppManager's _ReleaseBootSceneName in the boot scene.</summary>
    public const string BootScreen = "RES_ID_UISCREENTITLE";

    public static void Register()
    {
        SceneManager.Register("boot", BuildBoot);
        SceneManager.Register("maintenance", BuildMaintenance);
    }

    // boot: the UI root (named as MGManager and MGChrParam find it) with its cameras (NGUI's, and the one SALWFObjectBase
    // finds by name), the root the pages go under (GUIRootMain) and the fader (MaskObject, its mask widget on itself); the
    // tutorial's focus layer (Mask); the loading display (DispRoot); the AppManager wired to them.
    static void BuildBoot()
    {
        var uiRoot = new GameObject("WeldaNexUIRoot_UI");
        uiRoot.AddComponent<UIRoot>();
        var camera = Child(uiRoot, "Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        Child(uiRoot, "Camera(LWF)").AddComponent<Camera>();
        var guiRootMain = Child(uiRoot, "GUIRootMain");
        var mask = Child(uiRoot, "MaskObject");
        var maskObject = mask.AddComponent<WeldaNex.UIMaskFader>();
        Set(maskObject, "_mask", mask.AddComponent<UIWidget>());
        // the layer over the pages that the tutorial's focus frames go under (GameObject.Find("Mask"))
        Child(uiRoot, "Mask");
        // the loading display that pages show and hide by its tweener (GameObject.Find("DispRoot"))
        Child(uiRoot, "DispRoot").AddComponent(GameType("Tweener"));
        // the touch effects (UITouchEffectRoot: a blank effect under its entry root where a finger goes down, placed by
        // Camera.main, the UI camera; the share dialog hides the entry root while it takes its screenshot)
        camera.tag = "MainCamera";
        var touchEffect = Child(uiRoot, "UITouchEffectRoot");
        var touchEffectRoot = touchEffect.AddComponent(GameType("UITouchEffectRoot"));
        Set(touchEffectRoot, "_entryRoot", Child(touchEffect, "EntryRoot").transform);
        var effect = Child(touchEffect, "TouchEffect");
        effect.SetActive(false);
        Set(touchEffectRoot, "_effectPrefab", effect);
        // the API manager, its dialogs (retry, errors) opened by a content manager of their own on the UI root
        var www = new GameObject("AppWWWManager");
        www.SetActive(false);
        Set(www.AddComponent(GameType("AppWWWManager")), "_mng", Child(uiRoot, "GUIRootDialog").AddComponent(GameType("AppUIContentManager")));
        www.SetActive(true);
        // the push plug-in's object (LocalPush finds it)
        new GameObject("FelloPush").AddComponent<FelloPush>();

        var app = new GameObject("AppManager");
        app.SetActive(false);
        var appManager = app.AddComponent(GameType("AppManager"));
        Set(appManager, "GUIRootMain", guiRootMain.transform);
        Set(appManager, "MaskObject", maskObject);
        Set(appManager, "_ReleaseBootSceneName", BootScreen);
        app.SetActive(true);
    }

    // maintenance: the error screen (an NGUI screen, so under its UIRoot), its labels and its button.
    static void BuildMaintenance()
    {
        var root = new GameObject("UIScreenMaintenance");
        root.SetActive(false);
        root.AddComponent<UIRoot>();
        var screen = root.AddComponent(GameType("UIScreenMaintenance"));
        Set(screen, "_labelTitle", Label(root, "Title"));
        Set(screen, "_labelMessage", Label(root, "Message"));
        Set(screen, "_labelUserID", Label(root, "UserID"));
        Set(screen, "_labelUserName", Label(root, "UserName"));
        var ok = Child(root, "btOk");
        ok.AddComponent<UIButton>();
        Set(screen, "_labelButtonText", Label(ok, "Label"));
        root.SetActive(true);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static UILabel Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<UILabel>();
    }

    // The game's class of that name (the scene file names its scripts).
    static Type GameType(string name)
    {
        var t = GameAssembly.GetType(name);
        if (t == null) throw new InvalidOperationException("The game has no class " + name + " in its build yet.");
        return t;
    }

    static Assembly GameAssembly { get { return typeof(WeldaNex.SAGameSettings).Assembly; } }

    // A serialized field as the scene file sets it.
    static void Set(object target, string field, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
