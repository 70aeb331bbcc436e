/*
 * A scroll-list cell that shows one ticket's name, owned count with its unit, and icon. The list
 * drives it through IScrollableCell: SetValue writes a reactive property, and the subscription
 * made in Start redraws the labels and binds the icon sprite whenever that value changes.
 */
using UnityEngine;

using UniRx;

using WeldaNex;


/// <summary>
/// チケットビューにてScrollableの各セルで注入するUICustomBehaviour.
/// チケット種類別に所持数と所持アイコンを表示するのみのシンプルなセルとなる.
/// </summary>
public class UIObjectCommon_TicketCell : AppCustomBehaviour, IScrollableCell<object>
{
	// ------ [SerializeField]シリアライズフィールド定義 ---------
	// コモン表示のチケット名.
	[SerializeField]
	private UILabel _ticketNameLabel;
	// コモン表示の所持数.
	[SerializeField]
	private UILabel _ownerCountLabel;
	// コモン表示のスプライト.
	[SerializeField]
	private UISprite _ticketSprite;

	ReactiveProperty<TicketViewCellInfo> _ticketInfoPropterty = new ReactiveProperty<TicketViewCellInfo>();
	
	/// <summary>
	/// セルのTransformを返す
	/// </summary>
	Transform IScrollableCell<object>.GetTransform()
	{
		return CacheTransform;
	}

	/// <summary>
	/// 現在保持しているチケット情報を返す
	/// </summary>
	object IScrollableCell<object>.GetValue()
	{
		return this._ticketInfoPropterty.Value;
	}

	/// <summary>
	/// 親によるセット時による命令
	/// [TicketViewCellInfo]型のみを扱いたいので[as]キャストで渡す
	/// </summary>
	void IScrollableCell<object>.SetValue(object value)
	{
		// A value that is not a TicketViewCellInfo becomes null; WhereNotNull in Start then skips
		// it, so the cell keeps its previous display while GetValue returns null.
		this._ticketInfoPropterty.Value = value as TicketViewCellInfo;
	}

	/// <summary>
	/// 値が書きかわる度にUIへと反映する
	/// </summary>
	private void Start()
	{
		CompositeDisposable disposable = null;
		this._ticketInfoPropterty
			.WhereNotNull()
			.Subscribe(ticketInfo =>
			{
				// Disposing the previous icon subscription stops an earlier ticket's sprite from
				// being applied after the cell has been given a new ticket.
				if (disposable != null)
				{
					disposable.Dispose();
					disposable = null;
				}
				disposable = new CompositeDisposable();

				this._ticketNameLabel.text = ticketInfo.TicketName;

				this._ownerCountLabel.text = ticketInfo.OwnerCount + ticketInfo.UnitName;
				
				ticketInfo.GetCacheTicketSpritePairObservable()
					.WhereNotNull()
					.Subscribe(spritePair => { spritePair.SetSprite(this._ticketSprite); })
					.AddTo(disposable);
			});
	}
}
