/*
 * Spawns the effect prefab under the entry root at the world position of each touch that begins
 * this frame, and exposes a static handle for toggling that root.
 */
using WeldaNex;
using UnityEngine;

/// <summary>
///     タップ/クリックエフェクトのラッパー
/// </summary>
public class UITouchEffectRoot : SACustomBehaviour
{
    [SerializeField]
    private GameObject _effectPrefab;

    [SerializeField]
    private Transform _entryRoot;

    /// <summary>
    /// Null until Start runs; EntryRoot reads through it.
    /// </summary>
    private static UITouchEffectRoot _instance = null;

    public static UITouchEffectRoot Instance
    {
        get { return _instance; }
    }

    public static Transform EntryRoot
    {
        get { return _instance._entryRoot; }
    }

    private void Start()
    {
        _instance = this;
    }

    private void Update()
    {
        foreach (var touch in Input.touches)
        {
            if (touch.phase != TouchPhase.Began)
                continue;
            var touchPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
            var obj = CreateWork(_effectPrefab, _entryRoot, touchPos);
        }
    }

    public static void SetTouchEffectRootActive(bool flg)
    {
        EntryRoot.gameObject.SetActive(flg);
    }
}
