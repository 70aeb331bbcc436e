// The start: the screen in text. Lists the active UI (object paths, label texts, sprite and texture names, inputs, toggles,
// buttons, sliders, and the colliders of 3D objects, outside the UI, that a finger can touch) and finds objects by path;
// taps an object and drags a finger from one object to another.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class TextScreen
{
    /// <summary>One line per active UI object: its path and what it shows.</summary>
    public static string Snapshot()
    {
        var sb = new StringBuilder();
        foreach (var root in Roots()) Walk(root, root.name, sb);
        return sb.ToString();
    }

    static List<Transform> Roots()
    {
        var roots = new List<Transform>();
        foreach (var t in Object.FindObjectsOfType<Transform>())
            if (t.parent == null && t.gameObject.activeInHierarchy) roots.Add(t);
        return roots;
    }

    static void Walk(Transform t, string path, StringBuilder sb)
    {
        var go = t.gameObject;
        var parts = new List<string>();
        var label = go.GetComponent<UILabel>();
        if (label != null && label.enabled) parts.Add("label \"" + (label.text ?? "").Replace("\n", "\\n") + "\"");
        var sprite = go.GetComponent<UISprite>();
        if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) parts.Add("sprite " + sprite.spriteName);
        var texture = go.GetComponent<UITexture>();
        if (texture != null && texture.enabled && texture.mainTexture != null) parts.Add("texture " + texture.mainTexture.name);
        var input = go.GetComponent<UIInput>();
        if (input != null) parts.Add("input \"" + input.value + "\"");
        var toggle = go.GetComponent<UIToggle>();
        if (toggle != null) parts.Add(toggle.value ? "toggle on" : "toggle off");
        var popup = go.GetComponent<UIPopupList>();
        if (popup != null) parts.Add("popup \"" + popup.value + "\" of " + string.Join(", ", popup.items));
        var button = go.GetComponent<UIButton>();
        if (button != null) parts.Add(button.isEnabled ? "button" : "button (disabled)");
        var slider = go.GetComponent<UISlider>();
        if (slider != null) parts.Add("slider " + slider.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
        var collider = go.GetComponent<Collider>();
        bool touchable = collider != null && collider.enabled;
        if (touchable && go.GetComponentInParent<UIRoot>() == null) parts.Add("collider");
        // a slider's thumb, which a drag moves
        var owner = touchable && t.parent != null ? t.parent.GetComponentInParent<UISlider>() : null;
        if (owner != null && owner.thumb == t) parts.Add("thumb");
        if (parts.Count > 0) sb.Append(path).Append(": ").Append(string.Join(", ", parts)).Append('\n');
        for (int i = 0; i < t.childCount; i++)
        {
            var child = t.GetChild(i);
            if (child.gameObject.activeSelf) Walk(child, path + "/" + child.name, sb);
        }
    }

    /// <summary>The active object at that path (names joined by '/'), or null. Where siblings share a name (the cells of a
    /// list), the first of them under which the rest of the path is found.</summary>
    public static GameObject Find(string path)
    {
        var names = path.Trim('/').Split('/');
        foreach (var root in Roots())
        {
            var t = root.name == names[0] ? Find(root, names, 1) : null;
            if (t != null) return t.gameObject;
        }
        return null;
    }

    // a name may end in [n]: the nth (from 1) active child of that name, where a list holds cells of one name
    static Transform Find(Transform t, string[] names, int i)
    {
        if (i == names.Length) return t;
        string name = names[i];
        int nth = 0, open = name.LastIndexOf('[');
        if (name.EndsWith("]") && open > 0 && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out nth)) name = name.Substring(0, open);
        for (int c = 0; c < t.childCount; c++)
        {
            var child = t.GetChild(c);
            if (child.name != name || !child.gameObject.activeSelf || --nth > 0) continue;
            var found = Find(child, names, i + 1);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>Sets the UIInput of go to the text and submits it, or, on a popup list, picks the item of that text. False where
    /// go has neither (or no such item).</summary>
    public static bool Type(GameObject go, string text)
    {
        var popup = go.GetComponent<UIPopupList>();
        if (popup != null && popup.items.Contains(text)) { popup.value = text; return true; }
        var input = go.GetComponent<UIInput>();
        if (input == null) return false;
        input.value = text;
        input.Submit();
        return true;
    }

    /// <summary>Taps go: over NGUI widgets (under a UIRoot) through UICamera; elsewhere as Input's mouse button 0 put down on its
    /// screen point and lifted the frame after, as a finger taps the 3D board. False where go cannot be touched or seen.</summary>
    public static bool Tap(GameObject go)
    {
        if (go.GetComponentInParent<UIRoot>() != null) return UICamera.Tap(go);
        Vector3? point = ScreenPoint(go);
        if (point == null) return false;
        Input.PressMouse(point.Value);
        Input.ReleaseMouse();
        return true;
    }

    /// <summary>Presses a finger on from, moves it to to and lifts it, a few frames apart: over NGUI widgets (under a UIRoot)
    /// through UICamera, as NGUI turns a finger into OnPress, OnDrag and OnDrop; elsewhere as Input's mouse button 0 on their
    /// screen points, as a player drags on the 3D board. False where from cannot be touched or either object has no camera
    /// to be seen by.</summary>
    public static bool Drag(GameObject from, GameObject to)
    {
        if (from.GetComponentInParent<UIRoot>() != null)
        {
            if (!UICamera.Press(from)) return false;
            Engine.RunFrames(5);
            UICamera.Move(to.transform.position);
            Engine.RunFrames(5);
            UICamera.Release(to);
            return true;
        }
        Vector3? start = ScreenPoint(from), end = ScreenPoint(to);
        if (start == null || end == null) return false;
        Input.PressMouse(start.Value);
        Engine.RunFrames(5);
        Input.MoveMouse(end.Value);
        Engine.RunFrames(5);
        Input.ReleaseMouse();
        return true;
    }

    // The object's point (its collider's centre, else its position) on the screen of the camera nearest to it in the
    // hierarchy (the first enabled one under its parent, its parent's parent, ...).
    static Vector3? ScreenPoint(GameObject go)
    {
        var collider = go.GetComponentInChildren<Collider>();
        Vector3 world = collider != null ? collider.bounds.center : go.transform.position;
        for (var t = go.transform; t != null; t = t.parent)
            foreach (var camera in t.GetComponentsInChildren<Camera>())
                if (camera.enabled) return camera.WorldToScreenPoint(world);
        return null;
    }
}
