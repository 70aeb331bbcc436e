/*
 * Runs the layer list of the emblem editor. It fills the layer cells from the edited part list and
 * lets the user drag one cell's part onto another to swap them. After each swap it publishes a new
 * list in cell order through EditLayerInfoList, which also refills the cells. A single pressed
 * flag shared by all cells allows only one drag at a time.
 */
using System;
using WeldaNex;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// レイヤー設定ボタン
/// </summary>
public class UIObject_LayerSettingView : SACustomBehaviour
{
    /// <summary>
    /// レイヤーセルのリスト
    /// </summary>
    [SerializeField]
    private List<UIObject_LayerCell> _layerCellList;

    /// <summary>
    /// スワイプ時に表示するセル
    /// </summary>
    [SerializeField]
    private UIObject_SwipeLayerCell _swipeCell;

    /// <summary>
    /// エンブレムのレイヤー情報
    /// </summary>
    private ReactiveProperty<List<EmblemParts_Editor>> _editLayerInfoListProperty = new ReactiveProperty<List<EmblemParts_Editor>>();
    
    /// <summary>
    /// エンブレムのレイヤー情報
    /// </summary>
    public List<EmblemParts_Editor> EditLayerInfoList
    {
        get { return _editLayerInfoListProperty.Value; }
        set { _editLayerInfoListProperty.Value = value; }
    }

    /// <summary>
    /// エンブレムのレイヤー情報更新
    /// </summary>
	public IObservable<List<EmblemParts_Editor>> OnChangeEditLayerInfoList
	{
		get { return _editLayerInfoListProperty; }
	}

    /// <summary>
    /// 初期化
    /// </summary>
	protected void Start()
    {
        // Cells are filled in order from the new list, so the first cell gets the first part.
        _editLayerInfoListProperty.WhereNotNull()
            .Subscribe(editLayerList =>
            {
                _layerCellList
                    .WrapedZip(editLayerList)
                    .ForEach(zipedValue =>
                    {
                        zipedValue.First.PartsInfo = zipedValue.Second;
                    });
            });

		// Builds one stream per cell that yields that cell when something is dropped on it.
		var cellDropListenerList = _layerCellList
			.Select(cell => 
				SAUtility.NGUIEventListener(cell).OnDropAsObservable().Select(obj => cell)
			)
			.ToList();

		var isPressd = false;

		_layerCellList
			.ForEach(layerCell => {
				var eventListener = SAUtility.NGUIEventListener(layerCell);

				// Handles one drag at a time. A press on a filled cell while no drag is running
				// shows that part in the swipe cell. After release, the first drop on any cell
				// races a one-frame timer that yields null, and then the flag and the swipe cell
				// are reset. Take(1) with Repeat re-arms the chain for the next drag. A null
				// result, meaning no drop arrived within a frame, changes nothing.
				eventListener
					.OnPressAsObservable()
					.Where(isPress => isPress && !isPressd && layerCell.PartsInfo != null)
					.Do(_ => {
						isPressd = true;
						_swipeCell.PartsInfo = layerCell.PartsInfo;
					})
					.SelectMany(_ => eventListener.OnPressAsObservable().Where(isPress => !isPress))
					.SelectMany(_ => 
						cellDropListenerList.Amb().Amb(Observable.TimerFrame(1, FrameCountType.Update).SelectMany(t => Observable.Return((UIObject_LayerCell)null)))
					)
					.Do(_ => {
						isPressd = false;
						_swipeCell.PartsInfo = null;
					})
					.Take(1)
					.Repeat()
					.Where(dropCell => dropCell != null)
					.Subscribe(dropCell => {
						// Swaps the two cells' parts. Dropping onto the pressed cell itself leaves
						// the order unchanged, but the list is still published.
						var tmp = dropCell.PartsInfo;
						dropCell.PartsInfo = layerCell.PartsInfo;
						layerCell.PartsInfo = tmp;

						// Publishing a new list notifies OnChangeEditLayerInfoList subscribers and
						// reruns the fill above with the same values.
						_editLayerInfoListProperty.Value = 
							_layerCellList
								.Select(cell => cell.PartsInfo)
								.ToList();
					});
				});
    }
}
