/*
 * Holds the display data for one ticket cell and starts loading its sprite when the cell is built.
 * The sprite can be read later through an observable that emits once the loader reports the id as
 * loaded. Two extension methods turn API ticket and item records into this form, building the
 * resource id from each record's file path.
 */
using System;
using WeldaNex;
using UniLinq;
using UniRx;

/// <summary>
/// チケット用のCell
/// </summary>
public class TicketViewCellInfo
{
    private SAResourceLoadHelper _loader;

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="ticketName"></param>
    /// <param name="ticketResID"></param>
    /// <param name="ownerCount"></param>
    /// <param name="unitName"></param>
    public TicketViewCellInfo(string ticketName, string ticketResID, int ownerCount, string unitName, SAResourceLoadHelper loader )
    {
        TicketName = ticketName;
        TicketResID = ticketResID;
        OwnerCount = ownerCount;
        UnitName = unitName;
        // A loader passed in is used as given, so several cells can share one; with null, the cell
        // makes its own.
        _loader = loader ?? new SAResourceLoadHelper();
        // A null or empty id requests nothing.
        if( !ticketResID.IsNullOrEmpty() )
            _loader.Request<SAResourceManager.SpritePair>(ticketResID);
    }

    /// <summary>
    /// チケットの名前
    /// </summary>
    public string TicketName { get; private set; }
    
    /// <summary>
    /// チケットリソースID
    /// </summary>
    public string TicketResID { get; private set; }

    /// <summary>
    /// チケットを持っている数
    /// </summary>
    public int OwnerCount { get; private set; }

    /// <summary>
    /// チケット数の単位
    /// </summary>
    public string UnitName { get; private set; }

    /// <summary>
    /// チケットスプライトが読み込みが終わったら取得可能になるObservable
    /// </summary>
    /// <returns>この値が流れてくる準備ができたタイミングが来たら流れてくるObservable</returns>
    public IObservable<SAResourceManager.SpritePair> GetCacheTicketSpritePairObservable()
    {
        // Waits until the id is loaded, then turns that signal into the loaded sprite pair.
        return SAUtility.waitConditionsCompleteObservable( () => this._loader.IsLoaded( this.TicketResID ) )
            .Select( _ => this._loader.Get<SAResourceManager.SpritePair>( this.TicketResID ) );
    }
}

/// <summary>
/// チケットの持っている数をリストでを受け取るTicketViewCellクラスのためのマッパー
/// </summary>
public static class TicketViewCellInfoMapper
{
    /// <summary>
    /// アイテム一覧取得 (6.1.34)のアイテムから、チケットData生成メソッド
    /// </summary>
    public static TicketViewCellInfo ToTicketViewCellInfo(this API_user_getTicketList.ticketInfo source, SAResourceLoadHelper loader = null)
    {
        // A file path "123" gives "RES_ID_I123_ICON". The unit label is fixed here, unlike the
        // item overload, which takes it from the record.
        return new TicketViewCellInfo(source.itemName, string.Format("RES_ID_I{0}_ICON", source.filePath), source.ownerCount, "枚", loader);
    }

    /// <summary>
    /// アイテム一覧取得 (6.1.34)、アイテム絞り込み取得 (6.1.35) のアイテムから、チケットData生成メソッド
    /// </summary>
    public static TicketViewCellInfo ToTicketViewCellInfo(this API_common.itemInfo source, SAResourceLoadHelper loader = null)
    {
        return new TicketViewCellInfo(source.ITEM_NAME, string.Format("RES_ID_I{0}_ICON", source.FILE_PATH), source.OWNER_AMOUNT, source.UNIT_NAME, loader);
    }
}
