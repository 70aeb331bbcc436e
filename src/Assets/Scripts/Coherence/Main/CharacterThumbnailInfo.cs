/*
 * Gathers the display data for one character thumbnail and starts loading its sprites as soon as
 * it is built. The constructor turns the attribute, rarity, leader flag and mastery level into
 * resource IDs and requests each one through a single SAResourceLoadHelper. For the portrait,
 * frame and mastery icon, it pipes the finished load into a BehaviorSubject. UI code then
 * subscribes through the GetCache methods. The three subject-backed getters replay the latest
 * non-null sprite to late subscribers, while the background and attribute getters wait on the
 * loader again on each call. The Override setters replace a sprite after cancelling its pending
 * load.
 */
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UniRx;


//
// NOTE: this script should not have any reference of API key.
//
public class CharacterThumbnailInfo
{
	//
	// Nested types
	//
	public class LevelupInfo
	{
		/// <summary>
		/// Per-level stat increases, filled by ToLevelupInfo from HP_PLUS, ATTACK_PLUS and
		/// SPEED_PLUS; the values never change after construction.
		/// </summary>
		private int _hp;
		private int _atk;
		private int _spd;

		public LevelupInfo(
			int	hp,
			int	atk,
			int	spd
		)
		{
			this._hp	= hp;
			this._atk  = atk;
			this._spd  = spd;
		}

		public int	Hp		=> this._hp;
		public int	Atk    => this._atk;
		public int	Spd    => this._spd;
	}

	/// <summary>
	/// The mappers cast the server's ATTRIBUTE_CODE straight into this enum, so the numeric values
	/// matter: NONE (0) suppresses the attribute icon, and the others are formatted as two digits
	/// into its resource ID.
	/// </summary>
	public enum ATTRIBUTE
	{
		NONE = 0,
		SCISSORS,
		PAPER,
		ROCK
	};

	private const string ATTRIBUTE_RESID_FORMAT = "RES_ID_COMMONUI_ICO_ATTRIBUTE_{0}";
	private const string FRAME_RESID_FORMAT = "RES_ID_COMMONUI_THUMB_FRAME_{0}";
	private const string HERO_MASTERY_FORMAT = "RES_ID_COMMONUI_ICO_MASTERY_{0:D2}_S";

	private SAResourceLoadHelper _loader;

	private IDisposable _characterThumbnailLoadDisposable;
	/// <summary>
	/// Starts at null, so subscribers get nothing until a sprite arrives; after that, each new
	/// subscriber immediately receives the latest sprite. The frame and mastery subjects below work
	/// the same way.
	/// </summary>
	private BehaviorSubject<SAResourceManager.SpritePair> _characterThumbnailSubject = new BehaviorSubject<SAResourceManager.SpritePair>(null);
	private IDisposable _frameLoadDisposable;
	private BehaviorSubject<SAResourceManager.SpritePair> _frameSubject = new BehaviorSubject<SAResourceManager.SpritePair>(null);
	private IDisposable _heroMasteryLoadDisposable;
	private BehaviorSubject<SAResourceManager.SpritePair> _heroMasterySubject = new BehaviorSubject<SAResourceManager.SpritePair>(null);

	// Duplicate code with PopUpResultUpdateUnitCharaLevel.cs.
	public CharacterThumbnailInfo(
		int										charaID,
		int										itemCode,
		string										charaName,
		int										frameRarity,
		int										heroMasteryLv,
		int										hp,
		int										atk,
		int										deckOrder,
		CharacterThumbnailInfo.ATTRIBUTE	attribute,
		string								characterThumbnailResID,
		int										chargeSkillPoint,
		bool										isLeader,
		List< LevelupInfo >					listLevelup,
		SAResourceLoadHelper						loader
	)
	{
		this.CharaID		= charaID;
		this.ItemCode		= itemCode;
		this.CharaName		= charaName;

		this.FrameRarity	= frameRarity;
		this.HeroMasteryLv	= heroMasteryLv;

		this.HP				= hp;
		this.Atk			= atk;
		this.DeckOrder		= deckOrder;

		this.Attribute		= attribute;

		this.CharacterThumbnailResID	= characterThumbnailResID;

		this.ChargeSkillPoint = chargeSkillPoint;

		// Set ResID to fetch resource through SAResourceManager.
		this.AttributeIconResID		= string.Format( ATTRIBUTE_RESID_FORMAT, string.Format( "{0:D2}", (int)attribute ) );
		// Leaders pick frame and background variants by mastery level instead of rarity: below 6
		// the base set, 6 to 8 the "_01" set, 9 and above the "_02" set; e.g. level 7 gives
		// "RES_ID_COMMONUI_THUMB_FRAME_00_01".
		if( isLeader )
		{
			if (HeroMasteryLv < 6)
			{
  				this.FrameResID		= "RES_ID_COMMONUI_THUMB_FRAME_00";
				this.HPBackgroundResID   = "RES_ID_COMMONUI_THUMB_BG_03";
				this.SkillBackgroundResID = "RES_ID_COMMONUI_THUMB_BG_01";
			}
			else if (HeroMasteryLv >= 6 && HeroMasteryLv < 9)
			{
				this.FrameResID = "RES_ID_COMMONUI_THUMB_FRAME_00_01";
				this.HPBackgroundResID = "RES_ID_COMMONUI_THUMB_BG_03_01";
				this.SkillBackgroundResID = "RES_ID_COMMONUI_THUMB_BG_01_01";
			}
			else
			{
				this.FrameResID = "RES_ID_COMMONUI_THUMB_FRAME_00_02";
				this.HPBackgroundResID = "RES_ID_COMMONUI_THUMB_BG_03_02";
				this.SkillBackgroundResID = "RES_ID_COMMONUI_THUMB_BG_01_02";
			}
				
		}
		else
		{
			// Non-leaders use the rarity instead, e.g. frameRarity 4 gives
			// "RES_ID_COMMONUI_THUMB_FRAME_04".
			this.FrameResID				= string.Format( FRAME_RESID_FORMAT, string.Format( "{0:D2}", frameRarity ) );
			this.HPBackgroundResID		= "RES_ID_COMMONUI_THUMB_BG_04";
			this.SkillBackgroundResID	= "RES_ID_COMMONUI_THUMB_BG_02";
		}
		// Only leaders with a positive mastery level get an icon, e.g. level 7 gives
		// "RES_ID_COMMONUI_ICO_MASTERY_07_S". Otherwise the ID is empty, nothing is requested, and
		// the mastery subject stays null.
		this.HeroMasteryLvResID		= ( isLeader && heroMasteryLv > 0 ) ? string.Format( HERO_MASTERY_FORMAT, heroMasteryLv ) : string.Empty;

		this.IsLeader = isLeader;

		// Passing one loader to many thumbnails lets them share it; with null, a private helper is
		// made.
		this._loader = loader ?? new SAResourceLoadHelper();

		if( !SAUtility.IsNullOrEmpty( this.CharacterThumbnailResID ) )
		{
			this._loader.Request<SAResourceManager.SpritePair>( this.CharacterThumbnailResID );
			// Waits until the loader reports the resource as loaded, then fetches it and pushes it
			// into the subject. The subscription is kept so the override setter can cancel it.
			this._characterThumbnailLoadDisposable = Observable.Select( SAUtility.waitConditionsCompleteObservable( () => this._loader.IsLoaded( this.CharacterThumbnailResID ) ), _ => this._loader.Get<SAResourceManager.SpritePair>( this.CharacterThumbnailResID ) ).Subscribe( this._characterThumbnailSubject.OnNext );
		}
		// A rarity outside 0 to 5 requests no frame, which leaves the frame subject null, so
		// GetCacheFrameSpritePairObservable emits nothing.
		if( !SAUtility.IsNullOrEmpty( this.FrameResID ) && this.FrameRarity >= 0 && this.FrameRarity <= 5 )	// Coherence. Rarity 0(Valentine) is allowed.
		{
			this._loader.Request<SAResourceManager.SpritePair>( this.FrameResID );
			this._frameLoadDisposable = Observable.If( this.FrameRarity < 0 || this.FrameRarity > 5, Observable.Empty<SAResourceManager.SpritePair>(), Observable.Select( SAUtility.waitConditionsCompleteObservable( () => this._loader.IsLoaded( this.FrameResID ) ), _ => this._loader.Get<SAResourceManager.SpritePair>( this.FrameResID ) ) )	// Coherence.
												.Subscribe( this._frameSubject.OnNext );
		}
		if( !SAUtility.IsNullOrEmpty( this.HeroMasteryLvResID ) )
		{
			this._loader.Request<SAResourceManager.SpritePair>( this.HeroMasteryLvResID );
			this._heroMasteryLoadDisposable = Observable.Select( SAUtility.waitConditionsCompleteObservable( () => this._loader.IsLoaded( this.HeroMasteryLvResID ) ), _ => this._loader.Get<SAResourceManager.SpritePair>( this.HeroMasteryLvResID ) )
													.Subscribe( this._heroMasterySubject.OnNext );
		}
		// The two backgrounds are only requested here; their sprites are fetched when a caller
		// subscribes to the matching GetCache method.
		if( !SAUtility.IsNullOrEmpty( this.HPBackgroundResID ) )
		{
			this._loader.Request<SAResourceManager.SpritePair>( this.HPBackgroundResID );
		}
		if( !SAUtility.IsNullOrEmpty( this.SkillBackgroundResID ) )
		{
			this._loader.Request<SAResourceManager.SpritePair>( this.SkillBackgroundResID );
		}
		// Attribute NONE still produces an ID ending in 00, but it is never requested.
		if( !SAUtility.IsNullOrEmpty( this.AttributeIconResID ) && this.Attribute != ATTRIBUTE.NONE )
		{
			this._loader.Request<SAResourceManager.SpritePair>( this.AttributeIconResID );
		}
	}

	//
	// Properties
	//

	// For CharaSetup.
	public int						CharaID						{ get; private set; }
	public int						ItemCode                  { get; private set; }
	public string					CharaName					{ get; private set; }

	// For CharaUIFrame.
	public int						FrameRarity					{ get; private set; }
	public int						HeroMasteryLv				{ get; private set; }
	public int						HP							{ get; private set; }
	public int						Atk							{ get; private set; }
	public ATTRIBUTE				Attribute					{ get; private set; }
	public string					CharacterThumbnailResID		{ get; private set; }
	/// <summary>
	/// Pulls the text between "RES_ID_I" and "_ICON" from the thumbnail ID, e.g.
	/// "RES_ID_I504_EMPTY_ICON" gives "504_EMPTY"; an ID without that shape gives an empty string.
	/// </summary>
	public string					FILE_PATH
	{
		get
		{
			// RES_ID_Ixxx_ICON
			return Regex.Match( this.CharacterThumbnailResID, "RES_ID_I([^&]+)_ICON" ).Groups[1].Value;
		}
	}
	public string					AttributeIconResID			{ get; private set; }
	public string					FrameResID					{ get; private set; }
	public string					HeroMasteryLvResID			{ get; private set; }
	public string					HPBackgroundResID			{ get; private set; }
	public string					SkillBackgroundResID		{ get; private set; }

	public int						DeckOrder					{ get; private set; }
	public int                      ChargeSkillPoint			{ get; private set; }
	public bool                      IsLeader					{ get; private set; }

	/// <summary>
	/// Disposing the pending load first keeps it from overwriting the override later. A null value
	/// is filtered out by the GetCache observable, so subscribers see no change.
	/// </summary>
	public SAResourceManager.SpritePair	OverrideThumbnailSpritePair
	{
		set
		{
			if( this._characterThumbnailLoadDisposable != null )
			{
				this._characterThumbnailLoadDisposable.Dispose();
			}

			this._characterThumbnailSubject.OnNext( value );
		}
	}

	/// <summary>
	/// Same order as the thumbnail override: cancel the frame load, then push the new sprite.
	/// </summary>
	public SAResourceManager.SpritePair	OverrideFrameSpritePair
	{
		set
		{
			if( this._frameLoadDisposable != null )
			{
				this._frameLoadDisposable.Dispose();
			}

			this._frameSubject.OnNext( value );
		}
	}

	public SAResourceManager.SpritePair	HeroMasterySpritePair
	{
		set
		{
			if( this._heroMasteryLoadDisposable != null )
			{
				this._heroMasteryLoadDisposable.Dispose();
			}

			this._heroMasterySubject.OnNext( value );
		}
	}

	//
	// Methods
	//
	public IObservable<SAResourceManager.SpritePair> GetCacheCharacterThumbnailSpritePairObservable()
	{
		// Drops the subject's initial null, so subscribers only see loaded or overridden sprites;
		// nothing here ever completes the subject.
		return this._characterThumbnailSubject.WhereNotNull();
	}

	public IObservable<SAResourceManager.SpritePair> GetCacheFrameSpritePairObservable()
	{
		return this._frameSubject.WhereNotNull();
	}

	public IObservable<SAResourceManager.SpritePair> GetCacheHeroMasterySpritePairObservable()
	{
		return this._heroMasterySubject.WhereNotNull();
	}

	/// <summary>
	/// Unlike the subject-backed getters, this builds a new wait on every call and reads
	/// HPBackgroundResID when the condition is checked.
	/// </summary>
	public IObservable<SAResourceManager.SpritePair> GetCacheHPBackgroundSpritePairObservable()
	{
		return Observable.Select( SAUtility.waitConditionsCompleteObservable( 
															() => this._loader.IsLoaded( this.HPBackgroundResID )
														),
											_ => this._loader.Get<SAResourceManager.SpritePair>( this.HPBackgroundResID )
										);
	}

	public IObservable<SAResourceManager.SpritePair> GetCacheSkillBackgroundSpritePairObservable()
	{
		return Observable.Select( SAUtility.waitConditionsCompleteObservable( 
															() => this._loader.IsLoaded( this.SkillBackgroundResID )
														),
											_ => this._loader.Get<SAResourceManager.SpritePair>( this.SkillBackgroundResID )
										);
	}

	public IObservable<SAResourceManager.SpritePair> GetCacheAttributeIconSpritePairObservable()
	{
		// Attribute NONE returns a stream that completes at once without a sprite, which matches
		// the constructor never requesting the icon in that case.
		return this.Attribute == ATTRIBUTE.NONE
				? Observable.Empty<SAResourceManager.SpritePair>()
				: Observable.Select( SAUtility.waitConditionsCompleteObservable( 
															() => this._loader.IsLoaded( this.AttributeIconResID )
														),
											_ => this._loader.Get<SAResourceManager.SpritePair>( this.AttributeIconResID )
										);
	}


}
