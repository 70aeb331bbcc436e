// The game's own class, missing from the first commit, written from its callers: fills a scroll view with cells made
// from a prefab, one value of the list a cell (IScrollableCell). Cells are lined up along the arrangement from the
// main pivot's end, columnLimit of them side by side from the sub pivot's end. When the list has more values than
// cells, the cells show the lines that the scroll position of the root has reached, and are given new values as it moves.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UniRx;

public class ScrollCellGenerator<T> : IDisposable
{
	private List<T> _infoList;
	private Transform _root;
	private Arrangement _arrangement;
	private Pivot _mainPivot;
	private Pivot _subPivot;
	private Vector2 _cellSize;
	private int _columnLimit;
	private List<IScrollableCell<T>> _cellList = new List<IScrollableCell<T>>();
	private int _firstLine = -1;
	private IDisposable _scrollWatch;

	public ScrollCellGenerator(int cellNum, GameObject cellPrefab, List<T> infoList, Transform root, Arrangement arrangement, Pivot mainPivot, Vector2 cellSize)
		: this(cellNum, cellPrefab, infoList, root, arrangement, mainPivot, Pivot.LeftOrBottom, cellSize, 1)
	{
	}

	public ScrollCellGenerator(int cellNum, GameObject cellPrefab, List<T> infoList, Transform root, Arrangement arrangement, Pivot mainPivot, Pivot subPivot, Vector2 cellSize, int columnLimit)
	{
		_infoList = infoList ?? new List<T>();
		_root = root;
		_arrangement = arrangement;
		_mainPivot = mainPivot;
		_subPivot = subPivot;
		_cellSize = cellSize;
		_columnLimit = Math.Max(1, columnLimit);

		int count = cellNum > 0 ? Math.Min(cellNum, _infoList.Count) : _infoList.Count;
		for (int i = 0; i < count; i++)
		{
			GameObject cellObject = UnityEngine.Object.Instantiate(cellPrefab) as GameObject;
			cellObject.transform.parent = _root;
			cellObject.transform.localScale = Vector3.one;
			cellObject.layer = _root.gameObject.layer;
			IScrollableCell<T> cell = cellObject.GetComponents<Component>().OfType<IScrollableCell<T>>().FirstOrDefault();
			if (cell != null)
			{
				_cellList.Add(cell);
			}
		}
		CellList = _cellList.AsReadOnly();

		UpdateCells();
		if (_cellList.Count < _infoList.Count)
		{
			_scrollWatch = Observable.EveryUpdate().Subscribe(_ => UpdateCells());
		}
	}

	public ReadOnlyCollection<IScrollableCell<T>> CellList { get; private set; }

	public void Dispose()
	{
		if (_scrollWatch != null)
		{
			_scrollWatch.Dispose();
			_scrollWatch = null;
		}
		foreach (IScrollableCell<T> cell in _cellList)
		{
			Transform cellTransform = cell.GetTransform();
			if (cellTransform != null)
			{
				UnityEngine.Object.Destroy(cellTransform.gameObject);
			}
		}
		_cellList.Clear();
	}

	private float MainSize { get { return _arrangement == Arrangement.Horizontal ? _cellSize.x : _cellSize.y; } }

	/// <summary>+1 when the lines go right or up from the main pivot's end, -1 when they go left or down.</summary>
	private float MainSign { get { return _mainPivot == Pivot.LeftOrBottom ? 1f : -1f; } }

	/// <summary>Gives the cells the values of the lines from the first one that the scroll position shows.</summary>
	private void UpdateCells()
	{
		if (_root == null || _cellList.Count == 0)
		{
			return;
		}
		int lineCount = (_infoList.Count + _columnLimit - 1) / _columnLimit;
		int cellLines = (_cellList.Count + _columnLimit - 1) / _columnLimit;
		int firstLine = 0;
		if (_cellList.Count < _infoList.Count && MainSize > 0f)
		{
			float offset = _arrangement == Arrangement.Horizontal ? _root.localPosition.x : _root.localPosition.y;
			firstLine = Mathf.Clamp(Mathf.FloorToInt(-offset * MainSign / MainSize), 0, Math.Max(0, lineCount - cellLines));
		}
		if (firstLine == _firstLine)
		{
			return;
		}
		_firstLine = firstLine;

		for (int i = 0; i < _cellList.Count; i++)
		{
			int index = firstLine * _columnLimit + i;
			IScrollableCell<T> cell = _cellList[i];
			Transform cellTransform = cell.GetTransform();
			bool hasValue = index < _infoList.Count;
			cellTransform.gameObject.SetActive(hasValue);
			if (!hasValue)
			{
				continue;
			}
			float main = (index / _columnLimit) * MainSize * MainSign;
			float sub = (index % _columnLimit) * (_arrangement == Arrangement.Horizontal ? _cellSize.y : _cellSize.x) * (_subPivot == Pivot.LeftOrBottom ? 1f : -1f);
			cellTransform.localPosition = _arrangement == Arrangement.Horizontal ? new Vector3(main, sub, 0f) : new Vector3(sub, main, 0f);
			cell.SetValue(_infoList[index]);
		}
	}
}
