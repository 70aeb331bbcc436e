// The start: the screen in text. Lists the active UI (object paths, label texts, sprite and texture names, inputs, toggles, buttons) and finds objects by path.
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
        var button = go.GetComponent<UIButton>();
        if (button != null) parts.Add(button.isEnabled ? "button" : "button (disabled)");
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

    static Transform Find(Transform t, string[] names, int i)
    {
        if (i == names.Length) return t;
        for (int c = 0; c < t.childCount; c++)
        {
            var child = t.GetChild(c);
            if (child.name != names[i] || !child.gameObject.activeSelf) continue;
            var found = Find(child, names, i + 1);
            if (found != null) return found;
        }
        return null;
    }
}
