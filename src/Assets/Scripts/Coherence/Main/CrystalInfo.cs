/*
 * Holds display values for one capture item and, when an icon ID is given, starts loading that
 * icon at construction. GetCacheItemSpritePairObservable waits until the loader reports the icon
 * as loaded and then emits it, building a new wait on each call.
 */
using WeldaNex;
using System;
using UniRx;


public class CrystalInfo
{
	//
	// Properties
	//
	public string						ItemName		{ get; private set; }
	public string						ItemResID		{ get; private set; }
	public int							ItemCode		{ get; private set; }
	public int							Rarity			{ get; private set; }
	public int							Count			{ get; private set; }
	public int							Cost			{ get; private set; }
	public int							CreateTime		{ get; private set; }

	//
	// Fields
	//
	private SAResourceLoadHelper		_loader;

	public CrystalInfo
	(
		string						itemName,
		string						itemResID,
		int							itemCode,
		int							rarity,
		int							count,
		int							cost,
		int							createTime,
		SAResourceLoadHelper				loader
	)
	{
		this.ItemName		= itemName;
		this.ItemResID		= itemResID;

		this.ItemCode		= itemCode;

		this.Rarity			= rarity;
		this.Count			= count;
		this.Cost			= cost;
		this.CreateTime		= createTime;

		// With no loader passed, a private helper is made.
		this._loader = loader ?? new SAResourceLoadHelper();

		// An empty ID requests nothing, so the loader never reports it as loaded.
		if( !SAUtility.IsNullOrEmpty( this.ItemResID ) )
		{
			this._loader.Request<SAResourceManager.SpritePair>( this.ItemResID );
		}
	}

	public IObservable<SAResourceManager.SpritePair> GetCacheItemSpritePairObservable()
	{
		return Observable.Select( SAUtility.waitConditionsCompleteObservable( 
														() => this._loader.IsLoaded( this.ItemResID )
													),
										_ => this._loader.Get<SAResourceManager.SpritePair>( this.ItemResID )
									);
	}
}
