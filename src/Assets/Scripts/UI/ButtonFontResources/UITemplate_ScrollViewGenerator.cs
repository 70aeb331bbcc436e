/*
 * Builds an NGUI scroll view under this widget, rebuilds it on later calls, and hands its cells to
 * a ScrollCellGenerator. SetUp first destroys objects left from an earlier call. It then creates a
 * soft-clipped panel sized to the root widget and drawn above the parent panel, adds a full-size
 * drag area, and offsets the panel by the cell and view sizes. A scroll bar is added only when a
 * sprite pair is given. Last, it sizes the cell pool from how many cells fit in the visible area
 * plus one spare line, and creates the generator with the prefab and info list. The properties
 * expose the generator, the scroll view object and the cell size.
 */
using UnityEngine;
using System.Collections.Generic;
/** 
 * @class UITemplate_ScrollViewGenerator
 * @brief ボタンの配置ベース
 */
[RequireComponent(typeof(UIWidget))]
public class UITemplate_ScrollViewGenerator : WeldaNex.SACustomBehaviour {
	
    [SerializeField]
	private UIPanel _parentPanel;
	/// <summary>
	/// Not serialized, so every instance clips with SoftClip.
	/// </summary>
	private UIDrawCall.Clipping _clipMode = UIDrawCall.Clipping.SoftClip;
    [SerializeField]
	private Vector2 _clipSoftness = new Vector2(10, 10);
    [SerializeField]
	private uint _panelDepthOffset = 1;

	//ボタンの並ぶ方向

	[SerializeField]
	private Arrangement _arrangement = Arrangement.Vertical;
	[SerializeField]
	private Vector2 _cellSize = new Vector2(100, 100);
	[SerializeField]
	private Pivot _mainPivot = Pivot.RightOrTop;
	[SerializeField]
	private Pivot _subPivot;
	[SerializeField]
	private bool _cancelDragIfFits = true;
	/// <summary>
	/// Cells per line across the scroll direction; it multiplies the pooled cell count and shifts
	/// the panel's starting position.
	/// </summary>
	[SerializeField]
	private int _colmnLimit = 1;

	//コンポーネント格納用（オブジェクトの生成順に注意！
	private ScrollCellGenerator<object> _scrollCellGenerator;
	private UIWidget _rootWidget;
	private GameObject _dragPanel_GameObject;
	private UIWidget _dragPanel_widget;
	private UIDragScrollView _dragPanel_dragScrollView;
	private GameObject _scrollPanel_GameObject;
	private UIScrollView _scrollPanel_scrollView;
	private UIPanel _scrollPanel_panel;
	private GameObject _scrollBar_GameObject;
	private UIScrollBar _scrollBar_scrollBar;
	private GameObject _barThumb;
	private UISprite _sprtThumb;
	private GameObject _barBack;
	private UISprite _sprtBack;

	//スクロールバー
	[SerializeField]
	private int _scrollBarWidth = 4;
	[SerializeField]
	private Vector2 _scrollBarPositionOffset = new Vector2(0,0);

	public ScrollCellGenerator<object> ScrollCellGenerator{get{return _scrollCellGenerator;}}
	public GameObject ScrollViewObject{get{return _scrollPanel_GameObject;}}
    public Vector2 CellSize{get{return new Vector2(this._cellSize.x, this._cellSize.y);}}
    /// <summary>
    /// Cell length along the scroll direction: the width for horizontal, the height otherwise.
    /// </summary>
    public float ColmnCellSize{
        get{
            if(this._arrangement == Arrangement.Horizontal){
                return this._cellSize.x;
            }
            else{
                return this._cellSize.y;
            }
        }
    }

	/// <summary>
	/// セットアップメソッド。
	/// スクロールビューとそれに関連するコンポーネントを生成し各種調整する。
	/// </summary>
	/// <param name="cellPrefab">生成するプレハブ</param>
	/// <param name="cellInfoList">セルの情報リスト</param>
	/// <param name="barThumbSpritePair">スクロールバー前景のスプライト</param>
	/// <param name="barBackSpritePair">スクロールバー背景のスプライト</param>
	public void SetUp(GameObject cellPrefab, List<object> cellInfoList, WeldaNex.SAResourceManager.SpritePair barThumbSpritePair = null, WeldaNex.SAResourceManager.SpritePair barBackSpritePair = null)
	{
		//UIWidgetのキャッシュ
		if (_rootWidget == null) {
			// The widget and parent panel are cached on the first call and reused by later calls.
			_rootWidget = GetComponent<UIWidget>();
		}

		//親パネルのキャッシュ
		if (_parentPanel == null) {
			_parentPanel = NGUITools.FindInParents<UIPanel>(this.CacheTransform);
		}

		//既存のゲームオブジェクトを破棄
		if (_scrollCellGenerator != null) {
			// Clears everything from an earlier SetUp so repeated calls don't stack copies; the
			// generator is disposed before the objects that hold its cells are destroyed.
			_scrollCellGenerator.Dispose();
		}
		if (_dragPanel_GameObject != null) {
			GameObject.Destroy(_dragPanel_GameObject);
		}
		if (_scrollPanel_GameObject != null) {
			GameObject.Destroy(_scrollPanel_GameObject);
		}
		if (_scrollBar_GameObject != null) {
			GameObject.Destroy(_scrollBar_GameObject);
		}
		if (_barThumb != null) {
			GameObject.Destroy(_barThumb);
		}
		if (_barBack != null) {
			GameObject.Destroy(_barBack);
		}

		//ゲームオブジェクト生成
		_scrollPanel_GameObject = CreateWork("ScrollView", this.transform);
		_scrollPanel_scrollView = _scrollPanel_GameObject.AddComponent<UIScrollView>();

		//パネルのクリッピングを設定
		_scrollPanel_panel = _scrollPanel_GameObject.GetComponent<UIPanel>();
		_scrollPanel_panel.clipping = _clipMode;
		_scrollPanel_panel.clipSoftness = _clipSoftness;
		_scrollPanel_panel.SetRect(0, 0, _rootWidget.width,_rootWidget.height);

		//スクロールビューの描画深度を取得して設定
		_scrollPanel_panel.depth = _parentPanel.depth + (int)_panelDepthOffset;

		//スクロールビュー設定
		switch (this._arrangement) {
		case Arrangement.Horizontal :
			_scrollPanel_scrollView.movement = UIScrollView.Movement.Horizontal;
            break;
		case Arrangement.Vertical :
			_scrollPanel_scrollView.movement = UIScrollView.Movement.Vertical;
			break;
		}
		_scrollPanel_scrollView.disableDragIfFits = _cancelDragIfFits;

		//ドラッグパネルの生成
		_dragPanel_GameObject = CreateWork("DragScrollView", this.transform);
		_dragPanel_widget = _dragPanel_GameObject.AddComponent<UIWidget>();
		_dragPanel_dragScrollView = _dragPanel_GameObject.AddComponent<UIDragScrollView>();
		_dragPanel_GameObject.AddComponent<BoxCollider>();
		_dragPanel_widget.autoResizeBoxCollider = true;
		_dragPanel_widget.width = _rootWidget.width;
		_dragPanel_widget.height = _rootWidget.height;
		// The drag area is one depth above the root widget, the same depth as the scroll bar
		// background.
		_dragPanel_widget.depth = _rootWidget.depth+1;
		_dragPanel_dragScrollView.scrollView = _scrollPanel_scrollView;

		//スクロールビューの初期位置を調整
		switch (this._arrangement) {
            //UIWidgetのピボットによってスクロールビューの位置調整が必要。
            //とりあえず左上位置にてパネル中心とセルの1列目が並ぶようにした。
			case Arrangement.Horizontal:
                // Worked example: root width 500, cell 100x80, softness 10 and two per line give x
                // = (500 - 100) * 0.5 - 10 = 190 and y = -40 * 1 = -40.
                _scrollPanel_panel.transform.localPosition = new Vector2((_rootWidget.width - this._cellSize.x)*0.5f - this._clipSoftness.x, (this._cellSize.y*(float)-0.5)*(float)(this._colmnLimit - 1));
				break;
			case Arrangement.Vertical:
                // Worked example: root height 300, cell 100x100, softness 10 and two per line give
                // x = -50 * 1 = -50 and y = (300 - 100) * 0.5 - 10 = 90.
                _scrollPanel_panel.transform.localPosition = new Vector2((this._cellSize.x*(float)-0.5)*(float)(this._colmnLimit - 1), (_rootWidget.height - this._cellSize.y)*0.5f - this._clipSoftness.y);
				break;
		}
		// The clip offset is the negated panel position, so moving the panel leaves the visible
		// area in place: a position of (-50, 90) gives an offset of (50, -90).
		_scrollPanel_panel.clipOffset = _scrollPanel_panel.transform.localPosition * -1;

        //バーがNULLの場合は何も作らない
		if (barThumbSpritePair != null || barBackSpritePair != null) {

			//スクロールバーの生成
			_scrollBar_GameObject = CreateWork("ScrollBar", this.transform, new Vector3((_rootWidget.width / 2), 0, 0) + (Vector3)_scrollBarPositionOffset);
			_scrollBar_scrollBar = _scrollBar_GameObject.AddComponent<UIScrollBar>();
			//前景画像の生成
			_barThumb = CreateWork("Thumb", _scrollBar_GameObject.transform);
			_sprtThumb = _barThumb.AddComponent<UISprite>();
			_sprtThumb.type = UIBasicSprite.Type.Sliced;
			// The thumb draws at root depth + 2, above the background at root depth + 1.
			_sprtThumb.depth = _rootWidget.depth+2;
			if(barThumbSpritePair != null){
				barThumbSpritePair.SetSprite(this._sprtThumb);
			}
			// Size is set after SetSprite, so the serialized bar width and the root height are the
			// final size.
			_sprtThumb.width = _scrollBarWidth;
			_sprtThumb.height = _rootWidget.height;
			BoxCollider _coll_thumb = _barThumb.AddComponent<BoxCollider>();
			// Each collider takes its sprite's final size.
			_coll_thumb.size = new Vector3(_sprtThumb.width , _sprtThumb.height);
			//背景画像の生成
			_barBack = CreateWork("Back", _scrollBar_GameObject.transform);
			_sprtBack = _barBack.AddComponent<UISprite>();
			_sprtBack.type = UIBasicSprite.Type.Sliced;
			_sprtBack.depth = _rootWidget.depth+1;
			if(barBackSpritePair != null){
				barBackSpritePair.SetSprite(this._sprtBack);
			}
			_sprtBack.width = _scrollBarWidth;
			_sprtBack.height = _rootWidget.height;
			BoxCollider _coll_back = _barBack.AddComponent<BoxCollider>();
			_coll_back.size = new Vector3(_sprtBack.width , _sprtBack.height);
			//スクロールバーのインスペクタ項目に追加
			_scrollBar_scrollBar.backgroundWidget = _sprtBack;
			_scrollBar_scrollBar.foregroundWidget = _sprtThumb;
			// Registered only as the vertical bar, whatever the arrangement.
			_scrollPanel_scrollView.verticalScrollBar = _scrollBar_scrollBar;
			_scrollBar_scrollBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;	//下向スクロール（デフォ）

			//レイヤー一致
			_barThumb.layer = this.gameObject.layer;
			_barBack.layer = this.gameObject.layer;
		}

		//このコンポーネント配下に生成したゲームオブジェクトのレイヤーを一致させる
		_scrollPanel_GameObject.layer = this.gameObject.layer;
		_dragPanel_GameObject.layer = this.gameObject.layer;

		//ドラッグポジションを初期化
		_scrollPanel_scrollView.ResetPosition();

		//セルジェネレーターの生成
        int _colmnLimit_temp = 0;
        switch (this._arrangement) {
            // NOTE：端数だと見切れるためスクロールセル数を調整。
            //       そのため、余計に1列分スクロールする余裕を追加。
            case Arrangement.Horizontal:
                // Worked example: width 500, cell width 120 and two per line give (ceil(4.17) + 1)
                // * 2 = (5 + 1) * 2 = 12 pooled cells.
                _colmnLimit_temp = (Mathf.CeilToInt((float)_rootWidget.width/_cellSize.x) + 1) * _colmnLimit;
                break;
            case Arrangement.Vertical:
                // Height is used the same way: height 300, cell height 100 and two per line give
                // (3 + 1) * 2 = 8.
                _colmnLimit_temp = (Mathf.CeilToInt((float)_rootWidget.height/_cellSize.y) + 1 ) * _colmnLimit;
                break;
        }
		// The pool size comes first; the scroll view's transform becomes the cells' parent, and
		// the layout settings pass through unchanged.
		_scrollCellGenerator = new ScrollCellGenerator<object>(_colmnLimit_temp,cellPrefab, cellInfoList,
			_scrollPanel_scrollView.transform,_arrangement,_mainPivot,_subPivot,_cellSize,_colmnLimit
		);
	}

	/// <summary>
	/// スクロールビュー位置リセット用
	/// </summary>
	private void ResetPosition()
    {
		_scrollPanel_scrollView.ResetPosition();
	}
}
