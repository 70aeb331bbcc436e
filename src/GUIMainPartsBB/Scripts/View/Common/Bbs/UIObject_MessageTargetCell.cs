/*
 * Scroll-list cell for choosing a message destination. It shows a MessageTargetCellInfo's board
 * name in both the selected and unselected label and activates the view matching IsSelected.
 * Values arrive through SetValue into a ReactiveProperty that Start subscribes to, and a tap emits
 * the bound info as a MessageTargetInfo.
 */
using System;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIObject_MessageTargetCell : AppCustomBehaviour, IScrollableCell<object>
{
	/// <summary>
	/// セルタップボタン
	/// </summary>
	[SerializeField] private UIButton _cellButton;
	/// <summary>
	/// アイテム名テキスト
	/// </summary>
	[SerializeField] private UILabel _unSelectedTargetNameLabel;
	[SerializeField] private UILabel _selectedTargetNameLabel;
	/// <summary>
	/// 未選択状態のビュー
	/// </summary>
	[SerializeField] private GameObject _unSelectedView;
	/// <summary>
	/// 選択状態のビュー
	/// </summary>
	[SerializeField] private UnityEngine.GameObject _selectedview;

	private ReactiveProperty<MessageTargetCellInfo> _messageTargetInfoProperty = new ReactiveProperty<MessageTargetCellInfo>();
	/// <summary>
	/// セルタップボタン押下
	/// </summary>
	private Subject<MessageTargetInfo> _onClickCellButtonSubject = new Subject<MessageTargetInfo>();

	public MessageTargetCellInfo MessageInfo
	{
		get { return this._messageTargetInfoProperty.Value; }
		set { this._messageTargetInfoProperty.Value = value; }
	}
	public IObservable<MessageTargetInfo> OnClickCellButtonObservable { get { return this._onClickCellButtonSubject; } }

	void Start()
	{
		// Only non-null values refresh the labels and views; an equal value set again is not
		// republished.
		_messageTargetInfoProperty.WhereNotNull().Subscribe(messageTargetInfo =>
		{
			this._unSelectedTargetNameLabel.text = messageTargetInfo.BBSName;
			this._selectedTargetNameLabel.text = messageTargetInfo.BBSName;
			this._unSelectedView.SetActive(!messageTargetInfo.IsSelected);
			this._selectedview.SetActive(messageTargetInfo.IsSelected);
		});

		// セルタップ
		this._cellButton.onClick.Add(new EventDelegate(() =>
		{
			// Taps with nothing bound are ignored.
			if (this._messageTargetInfoProperty.Value != null) {
				this._onClickCellButtonSubject.OnNext(this._messageTargetInfoProperty.Value);
			}
		}));
	}

	public Transform GetTransform()
	{
		return this.CacheTransform;
	}

	public object GetValue()
	{
		return this._messageTargetInfoProperty.Value;
	}

	public void SetValue(object value)
	{
		// Anything that is not a MessageTargetCellInfo becomes null and leaves the display
		// unchanged.
		this._messageTargetInfoProperty.Value = value as MessageTargetCellInfo;
	}
}
