/*
 * Lays out the stage's waves as evenly spaced pointers across a field, joins neighbouring pointers
 * with lines and places a cursor on the current wave. Each public property writes a reactive
 * property. Start merges these into one stream, so a rebuild runs only after four things are set:
 * a wave ID other than -1, all three prefabs and the wave list. It runs again whenever any of them
 * changes. Every rebuild destroys the previous pointers, lines and cursor before creating new ones
 * under _pointerRoot.
 */
using WeldaNex;
using System;
using System.Linq;
using UniRx;
using UnityEngine;

public class UIObject_StageProgressView : AppCustomBehaviour
{
    #region SerializeField

    [SerializeField]
    private Transform _pointerRoot;

    /// <summary>
    /// Total width, in the local units of _pointerRoot, over which the pointers are spread, centred
    /// on zero.
    /// </summary>
    [SerializeField]
    private float _fieldWidth;

    #endregion

    #region Property

    /// <summary>
    /// The initial value -1 is filtered out in Start, so nothing is drawn until a real wave ID is
    /// set.
    /// </summary>
    public int CurrentWaveID
    {
        get { return _currentWaveIDProperty.Value; }
        set { _currentWaveIDProperty.Value = value; }
    }
    public GameObject CursorPrefab
    {
        get { return _cursorPrefabProperty.Value; }
        set { _cursorPrefabProperty.Value = value; }
    }

    public GameObject LinePrefab
    {
        get { return _linePrefabProperty.Value; }
        set { _linePrefabProperty.Value = value; }
    }

    public GameObject PointerPrefab
    {
        get { return _pointerPrefabProperty.Value; }
        set { _pointerPrefabProperty.Value = value; }
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<StageProgressInfo.WaveInfo> WaveInfoList
    {
        get { return _waveInfoListProperty.Value; }
        set { _waveInfoListProperty.Value = value; }
    }

    private ReactiveProperty<int> _currentWaveIDProperty = new ReactiveProperty<int>(-1);
    private ReactiveProperty<GameObject> _cursorPrefabProperty = new ReactiveProperty<GameObject>();
    private ReactiveProperty<GameObject> _linePrefabProperty = new ReactiveProperty<GameObject>();
    private ReactiveProperty<GameObject> _pointerPrefabProperty = new ReactiveProperty<GameObject>();
    private ReactiveProperty<System.Collections.ObjectModel.ReadOnlyCollection<StageProgressInfo.WaveInfo>> _waveInfoListProperty = new ReactiveProperty<System.Collections.ObjectModel.ReadOnlyCollection<StageProgressInfo.WaveInfo>>();

    #endregion

    /// <summary>
    /// Pointers and lines from the last rebuild, kept so the next rebuild can destroy them.
    /// </summary>
    private System.Collections.Generic.List<UIObject_WavePointer> _wavePointerList = new System.Collections.Generic.List<UIObject_WavePointer>();
    private System.Collections.Generic.List<UIObj_LineObj> _lineList = new System.Collections.Generic.List<UIObj_LineObj>();
    private GameObject _cursorObj;

    private void Start()
    {
        // CombineLatest emits nothing until every source has produced a value, then emits the
        // latest of all of them on each change; WhereNotNull keeps null prefabs or a null list
        // from reaching the rebuild.
        _currentWaveIDProperty.Where(currentWave => currentWave != -1)
            .CombineLatest(_cursorPrefabProperty.WhereNotNull(), (x, y) => new { CurrentWaveID = x, CursorPrefab = y })
            .CombineLatest(_pointerPrefabProperty.WhereNotNull(), (x, y) => new { x.CurrentWaveID, x.CursorPrefab, PointerPrefab = y })
            .CombineLatest(_linePrefabProperty.WhereNotNull(), (x, y) => new { x.CurrentWaveID, x.CursorPrefab, x.PointerPrefab, LinePrefab = y} )
            .CombineLatest(_waveInfoListProperty.WhereNotNull(), (x, y) => new { x.CurrentWaveID, x.CursorPrefab, x.PointerPrefab, x.LinePrefab, WaveInfoList = y })
            .Subscribe(zipedValue =>
            {
                // 表示中のポインタとラインを削除.
                _wavePointerList.ForEach(waveInfoPointer => GameObject.Destroy(waveInfoPointer.gameObject));
                _lineList.ForEach(line => GameObject.Destroy(line.gameObject));
                if (_cursorObj != null)
                {
                    GameObject.Destroy(_cursorObj);
                }
                // Clearing after Destroy keeps the lists from holding destroyed objects, which the
                // layout below would otherwise count and position.
                _wavePointerList.Clear();
                _lineList.Clear();

                // The first callback creates one pointer per wave; the second lays out and
                // connects only the pointers the first one collected, so a wave whose pointer
                // lacked the component takes no slot.
                zipedValue.WaveInfoList.ForEach(
                    waveInfo =>
                    {
                        GameObject pointerObj = CreateWork(zipedValue.PointerPrefab, _pointerRoot);
                        UIObject_WavePointer pointer = pointerObj.GetComponent<UIObject_WavePointer>();
                        // An object without the expected component is destroyed and skipped, so
                        // the list holds only usable pointers.
                        if (pointer == null)
                        {
                            Destroy(pointerObj);
                            return;
                        }

                        pointer.WaveInfo = waveInfo;

                        _wavePointerList.Add(pointer);
                    },
                    () =>
                    {
                        int pointerNum = _wavePointerList.Count;
                        float offset = _fieldWidth / 2f;
                        // ウェーブポインタの表示を設定します.
                        _wavePointerList.Indexed().ForEach(
                            indexedWavePointer =>
                            {
                                // Each pointer sits at the centre of its equal share of the field:
                                // with _fieldWidth 300 and three pointers, offset is 150 and
                                // indexes 0, 1 and 2 give x = -100, 0 and 100.
                                float normalizePos = (indexedWavePointer.Index + 0.5f) / pointerNum;
                                indexedWavePointer.Value.CacheTransform.localPosition = new Vector2(_fieldWidth * normalizePos - offset, 0f);
                            });

                        // ポインタ間にラインを生成します.
                        _wavePointerList.WrapedZip(_wavePointerList.Skip(1)).ForEach(
                            zipedWavePointer =>
                            {
                                // The pairs come from zipping the list with itself shifted by one,
                                // so each line runs from a pointer to the one after it.
                                GameObject lineObj = CreateWork(zipedValue.LinePrefab, _pointerRoot);
                                UIObj_LineObj line = lineObj.GetComponent<UIObj_LineObj>();
                                if (line == null)
                                {
                                    Destroy(lineObj);
                                    return;
                                }

                                line.setLinePosition(zipedWavePointer.First.CacheTransform.localPosition, zipedWavePointer.Second.CacheTransform.localPosition);

                                _lineList.Add(line);
                            });

                        // カーソルを表示してます
                        UIObject_WavePointer currentPointer = _wavePointerList.FirstOrDefault(wavePointer => wavePointer.WaveInfo.WaveID == zipedValue.CurrentWaveID);
                        // The cursor is created only if some pointer's wave ID equals the current
                        // ID; otherwise this rebuild leaves no cursor.
                        if (currentPointer != null)
                        {
                            GameObject cursorObj = CreateWork(zipedValue.CursorPrefab, _pointerRoot);
                            _cursorObj = cursorObj;
                            UIObject_ProgressCursor cursor = cursorObj.GetComponent<UIObject_ProgressCursor>();
                            if (cursor == null)
                            {
                                Destroy(cursorObj);
                                return;
                            }

                            // The world position is copied, so the cursor lands exactly on the
                            // pointer.
                            cursor.CacheTransform.position = currentPointer.CacheTransform.position;
                        }
                    });
            }).AddTo(this);
    }
}
