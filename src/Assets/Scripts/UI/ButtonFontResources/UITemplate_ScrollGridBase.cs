/*
 * Builds an NGUI scroll view at runtime under this widget and fills a grid inside it with copies
 * of a prefab. Setup first calls SetupGrid, which creates the clipped scroll panel, a full-size
 * drag area, the grid root and a scroll bar, configured from the serialized fields. Setup then
 * creates each cell under the grid root and calls ResetPosition, which lays out the cells and
 * resets the scroll. ResetPosition depends on SetupGrid having run first.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIWidget))]
public class UITemplate_ScrollGridBase : WeldaNex.SACustomBehaviour {

    /// <summary>
    /// Runtime references filled by SetupGrid; none of them is set before Setup is called.
    /// </summary>
    private UIWidget _rootWidget;
    private GameObject _dragPanel_GameObject;
    private UIWidget _dragPanel_widget;
    private UIDragScrollView _dragPanel_dragScrollView;
    private GameObject _scrollPanel_GameObject;
	private UIScrollView _scrollPanel_scrollView;
	private UIPanel _scrollPanel_panel;
    private GameObject _gridPanel_GameObject;
	private UIGrid _gridPanel_grid;
    private GameObject _scrollBar_GameObject;
	private UIScrollBar _scrollBar_scrollBar;
    private UICenterOnChild _centerOnChild;

    /// <summary>
    /// Render queue mode and starting queue, copied onto the scroll panel.
    /// </summary>
    [SerializeField]
    private UIPanel.RenderQueue _renderQueMode;
	[SerializeField]
	private int _renderQueParam;
	[SerializeField]
	private int _panelDepth = 1;
	[SerializeField]
	private UIDrawCall.Clipping _clipMode;
	[SerializeField]
	private UIWidget.Pivot _scrollPivot = UIWidget.Pivot.Top;
	[SerializeField]
	private UIScrollView.Movement _movement = UIScrollView.Movement.Vertical;
    [SerializeField]
    private Vector2 _gridSize = new Vector2(100f, 100f);
    [SerializeField]
    private int _gridColmnLimit;
	[SerializeField]
	private UIWidget.Pivot _gridPivot = UIWidget.Pivot.Top;
	[SerializeField]
	private UIGrid.Arrangement _gridArrangeMent;
	[SerializeField]
	private bool _isCenterOn = false;
	/// <summary>
	/// Used only when _isCenterOn is true, to set the UICenterOnChild page threshold.
	/// </summary>
	[SerializeField]
	private int _centerOn_NextPageThreshold;

	[SerializeField]
	private string _scrollBarThumbResID = string.Empty;
	[SerializeField]
	private string _scrollBarBackgroundResID = string.Empty;

	/// <summary>
	/// セットアップメソッド。
	/// prefabを指定された個数分のグリッド風ScrollViewの中にスポーンさせる。
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	/// <param name="count">Count.</param>
	public List<GameObject> Setup(GameObject prefab, int count)
    {
        // The hierarchy must exist before cells can be parented to the grid root.
        SetupGrid();

        List<GameObject> cellList = new List<GameObject>();

		// A count of zero or less creates no cells, so Setup returns an empty list while the
		// scroll view is still built.
		for (int _i = 0; _i < count; _i ++)
        {
			cellList.Add(CreateWork(prefab, _gridPanel_GameObject.transform));
		}

		// Lays out the new cells and moves the view back to its content pivot.
		ResetPosition();

        return cellList;
	}

	/// <summary>
	/// グリッドのセットアップ
	/// </summary>
	void SetupGrid()
    {
        //作業用のスクロールビュー生成
        _rootWidget = this.GetComponent<UIWidget>();

        _scrollPanel_GameObject = CreateWork("ScrollView", this.transform);
		_scrollPanel_scrollView = _scrollPanel_GameObject.AddComponent<UIScrollView>();

        _scrollPanel_scrollView.disableDragIfFits = true;
		_scrollPanel_scrollView.movement = _movement;
		_scrollPanel_scrollView.contentPivot = _scrollPivot;

        // Uses the UIPanel that comes with NGUI's UIScrollView.
        _scrollPanel_panel = _scrollPanel_GameObject.GetComponent<UIPanel>();
        _scrollPanel_panel.clipping = _clipMode;
        // The clip rectangle matches the root widget, so content outside this widget's area is
        // clipped.
        _scrollPanel_panel.SetRect(0, 0, _rootWidget.width,_rootWidget.height);
        _scrollPanel_panel.depth = _panelDepth;
        _scrollPanel_panel.renderQueue = _renderQueMode;
        _scrollPanel_panel.startingRenderQueue = _renderQueParam;

        // The drag area is a sibling of the scroll view and forwards drags anywhere over the
        // widget's area to the scroll view.
        _dragPanel_GameObject = CreateWork("DragScrollView", this.transform);
        _dragPanel_widget = _dragPanel_GameObject.AddComponent<UIWidget>();
        _dragPanel_dragScrollView = _dragPanel_GameObject.AddComponent<UIDragScrollView>();
        _dragPanel_GameObject.AddComponent<BoxCollider>();
        // Keeps the collider matched to the widget size set on the next lines.
        _dragPanel_widget.autoResizeBoxCollider = true;
        _dragPanel_widget.width = _rootWidget.width;
        _dragPanel_widget.height = _rootWidget.height;
        _dragPanel_dragScrollView.scrollView = _scrollPanel_scrollView;

        _gridPanel_GameObject = CreateWork("GridRoot", _scrollPanel_GameObject.transform);
		_gridPanel_grid = _gridPanel_GameObject.AddComponent<UIGrid>();

        _gridPanel_grid.cellWidth = _gridSize.x;
        _gridPanel_grid.cellHeight = _gridSize.y;
        _gridPanel_grid.maxPerLine = _gridColmnLimit;
        _gridPanel_grid.pivot = _gridPivot;
        _gridPanel_grid.arrangement = _gridArrangeMent;

		// 中央寄せ
		if (_isCenterOn) {
			_centerOnChild = _gridPanel_GameObject.AddComponent<UICenterOnChild>();
			_centerOnChild.nextPageThreshold = _centerOn_NextPageThreshold;
		}

		// Puts the bar on the right edge when the root is centred; for example, a width of 401
		// gives x = 200 through integer division.
		_scrollBar_GameObject = CreateWork("ScrollBar", this.transform, new Vector3((_rootWidget.width / 2), 0, 0));
		_scrollBar_scrollBar = _scrollBar_GameObject.AddComponent<UIScrollBar>();
		// 前景画像
		GameObject _barThumb = CreateWork("Thumb", _scrollBar_GameObject.transform);
		UISprite _sprtThumb = _barThumb.AddComponent<UISprite>();
		if (!string.IsNullOrEmpty(_scrollBarThumbResID)) WeldaNex.SAResourceManager.SetSprite(_scrollBarThumbResID, _sprtThumb);
		_sprtThumb.type = UIBasicSprite.Type.Simple;
		// Sizes the thumb to its sprite's native pixel size.
		_sprtThumb.MakePixelPerfect();
		// 背景画像
		GameObject _barBack = CreateWork("Back", _scrollBar_GameObject.transform);
		UISprite _sprtBack = _barBack.AddComponent<UISprite>();
		if (!string.IsNullOrEmpty(_scrollBarBackgroundResID)) WeldaNex.SAResourceManager.SetSprite(_scrollBarBackgroundResID, _sprtBack);
		// Native size is taken first; the height is then overridden so the background spans the
		// widget's full height.
		_sprtBack.MakePixelPerfect();
		_sprtBack.type = UIBasicSprite.Type.Sliced;
		_sprtBack.height = _rootWidget.height;
		// 登録
		_scrollBar_scrollBar.thumb = _barThumb.transform;
		_scrollBar_scrollBar.backgroundWidget = _sprtBack;
		_scrollPanel_scrollView.verticalScrollBar = _scrollBar_scrollBar;
		_scrollBar_scrollBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;	//下向スクロール（デフォ）

		// Gives every created descendant this object's layer, which camera culling masks and NGUI
		// event raycasts depend on.
		setLayerRecursive(this.gameObject, this.gameObject.layer);
	}

    /// <summary>
    /// 配下オブジェクトの再帰探索にて、レイヤーを変更する
    /// </summary>
    private void setLayerRecursive(GameObject go, int layer)
    {
        // Only the children are changed, so the object passed in keeps its own layer.
        Transform childTransform = go.transform;
        int childCount = childTransform.childCount;
        for(int i = 0; i < childCount; i++)
        {
            GameObject child = childTransform.GetChild(i).gameObject;
            child.layer = layer;
            this.setLayerRecursive(child, layer);
        }
    }

    /// <summary>
    /// スクロール位置とグリッド配置をリセットする。
    /// </summary>
	public void ResetPosition()
    {
		// Throws if SetupGrid has not run, because the scroll view is still null.
		_scrollPanel_scrollView.ResetPosition();

		if (_gridPanel_grid != null) {
			// Lays out the grid's children using the cell size and arrangement set in SetupGrid.
			_gridPanel_grid.Reposition();
        }
		if (_centerOnChild != null){
			// Only present when center-on is enabled; it snaps to the nearest child after the
			// layout.
			_centerOnChild.Recenter();
		}
	}
}
