/*
 * Displays one unit's experience result as a scrollable list cell, with a thumbnail, level and
 * experience labels, a gauge and a level-up effect. The result arrives through SetValue or
 * UnitResultInfo, and the thumbnail prefab through ThumbnailPrefab. Awake chains the two so that
 * the thumbnail is built once, from the first non-null prefab. After that, each non-null result
 * refreshes the labels and sets up _levelUpGauge, whose step callback keeps the labels in step
 * with the animation. A caller then runs startLevelupEffect, which counts the gained experience up
 * and only then plays the gauge.
 */
using UnityEngine;
using UniRx;
using WeldaNex;

public class UIObjectCommon_GetExpCell : AppCustomBehaviour, IScrollableCell<object> {

	private const string ATK_ICON_SPRITE_NAME = "CommonUI_deco_08";
	private const string HP_ICON_SPRITE_NAME = "CommonUI_deco_09";
	private const string SPD_ICON_SPRITE_NAME = "CommonUI_deco_10";
	/// <summary>
	/// Seconds taken by startLevelupEffect to count the bonus label from zero up to _totalBonus.
	/// </summary>
	private const float  SHOW_BONUS_UI_TIME = 0.3f;

	[SerializeField]
	private UIWidget _thumbnailRoot;
	[SerializeField]
	private GameObject _levelInfoView;
	[SerializeField]
	private GameObject _maxLevelView;
	[SerializeField]
	private UITable _tableExpInfo;
	[SerializeField]
	private UILabel _labelLevel;
	[SerializeField]
	private UILabel _labelNext;
	[SerializeField]
	private UILabel _labelNextValue;
	[SerializeField]
	private UILabel _labelExp;
	[SerializeField]
	private UISlider _sliderGauge;
	[SerializeField]
	private UILabel _labelTotalBonus;

	// レベルアップ演出用
	[SerializeField]
	private GameObject _objLevelUpEffect;
	[SerializeField]
	private UISprite _sprLevelUpStatus;
	[SerializeField]
	private UILabel _labelLevelUpStatus;
	[SerializeField]
	private UICommonObject_ServantDetailLevelupGauge _levelUpGauge;

	/// <summary>
	/// Both are reactive so Awake can wait for both; a result set before the prefab is still picked
	/// up, because subscribing to a ReactiveProperty delivers its current value.
	/// </summary>
	private UniRx.ReactiveProperty<GameObject> _thumbnailPrefab = new UniRx.ReactiveProperty<GameObject>();
	private UniRx.ReactiveProperty<API_battle_addUnitExp.unitResultInfo> _unitResultInfo = new UniRx.ReactiveProperty<API_battle_addUnitExp.unitResultInfo>();
	
	//サムネイルクラス
	private UICommonObject_CharacterThumbnail _thumbnail;

	private int _currentLevel;
	private int _maxLevel;
	private int _currentExp;
	private int _maxExp;
	/// <summary>
	/// Set from GET_EXP only for cells below max level, so a max-level cell keeps the initial 1; it
	/// is the target of the count-up in startLevelupEffect.
	/// </summary>
	private int _totalBonus = 1;

    void IScrollableCell<object>.SetValue( object value )
    {
        // The as cast turns any other type into null, which the WhereNotNull filter in Awake
        // ignores.
        this._unitResultInfo.Value = value as API_battle_addUnitExp.unitResultInfo;
    }

    object IScrollableCell<object>.GetValue()
    {
        return this._unitResultInfo.Value;
    }

    Transform IScrollableCell<object>.GetTransform()
    {
        return this.CacheTransform;
    }

	public GameObject ThumbnailPrefab
	{
		get { return this._thumbnailPrefab.Value; }
		set { this._thumbnailPrefab.Value = value; }
	}

	public API_battle_addUnitExp.unitResultInfo UnitResultInfo
	{
		get { return this._unitResultInfo.Value; }
		set { this._unitResultInfo.Value = value; }
	}

	private void Awake()
	{
		CompositeDisposable disposable = null;

		// サムネイルのプレハブと経験値情報が揃うまでスルー
		this._thumbnailPrefab
			.WhereNotNull()
			.Take( 1 )
			.Do( thumbnailPrefab =>
			{
				this._thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail( thumbnailPrefab, this._thumbnailRoot,
				                                                                     true, true, false, false, false, true);
			} )
			.SelectMany( _ =>
			            this._unitResultInfo
						     .WhereNotNull()
						)
			.Subscribe( unitResultInfo =>
			{
				if ( disposable != null )
				{
					disposable.Dispose();
					disposable = null;
				}
				
				disposable = new CompositeDisposable();

				// サムネイルのキャラ情報をセットする
				this._thumbnail.CharacterInfo =
					CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo( unitResultInfo.charaInfo );

				API_common.charaInfo charaInfo = unitResultInfo.charaInfo;

				//Level
				this._currentLevel  = charaInfo.LEVEL;
				this._maxLevel      = charaInfo.MAX_LEVEL;
				// A cell at or above its level cap shows the max-level view and skips all
				// experience and gauge setup.
				bool isMaxLevel     = this._currentLevel >= this._maxLevel;

				// キャラがマックスレベルの状態では経験値が入らないため
				// 経験値表示を切り替える
				this._levelInfoView.SetActive( !isMaxLevel );
				this._maxLevelView.SetActive( isMaxLevel );

				if ( isMaxLevel ) 
				{
					// マックス状態なのでスルー
				}
				else
				{
					//-----------------------------------------------------
					//表示用
					this._currentExp   = unitResultInfo.BEFORE_INTERVAL_GET_EXP;
					//現在の次のレベルまでに必要なExp (無い場合は最大Exp)←経験値量で上書き
					this._maxExp = this._currentExp + charaInfo.NEXT_LEVEL_EXP;

					// ラベルを更新する
					this.setLevelInfo( this._currentLevel, this._maxLevel );
					this.setExpInfo( this._currentExp , this._maxExp );

					// Passes the before and after levels, the before and after experience with
					// caps built the same way as _maxExp, and a callback that the gauge runs with
					// (isLevelUp, level, current_exp, max_exp) as it advances.
					this._levelUpGauge.SetUp(unitResultInfo.BEFORE_LEVEL, unitResultInfo.CURRENT_LEVEL, 
					                         unitResultInfo.charaInfo.MAX_LEVEL,
					                         unitResultInfo.BEFORE_INTERVAL_GET_EXP, 
					                         unitResultInfo.BEFORE_INTERVAL_GET_EXP + unitResultInfo.BEFORE_NEXT_LEVEL_EXP, 
					                         unitResultInfo.INTERVAL_GET_EXP,
					                         unitResultInfo.INTERVAL_GET_EXP + unitResultInfo.NEXT_LEVEL_EXP, false,
					                         (isLevelUp,level,current_exp,max_exp)=>{

                        // Only one bonus is shown, checked in the order attack, HP, speed; if none
                        // is positive, the label and sprite keep earlier values but the effect
                        // still plays.
                        if(isLevelUp){
							AppDebug.Log("レベルアップ");

							//レベルアップしたらステータスが上昇したことをアピール
							if (unitResultInfo.ATTACK_PLUS > 0)
							{
								this._labelLevelUpStatus.text   = "+" + unitResultInfo.ATTACK_PLUS;
								this._sprLevelUpStatus.spriteName = UIObjectCommon_GetExpCell.ATK_ICON_SPRITE_NAME;
							}
							else if (unitResultInfo.HP_PLUS > 0)
							{
								this._labelLevelUpStatus.text   = "+" + unitResultInfo.HP_PLUS;
								this._sprLevelUpStatus.spriteName = UIObjectCommon_GetExpCell.HP_ICON_SPRITE_NAME;
							}
							else if (unitResultInfo.SPEED_PLUS > 0)
							{
								// Speed is scaled by 0.1 for display, so a SPEED_PLUS of 5 shows
								// +0.5.
								this._labelLevelUpStatus.text   = "+" + unitResultInfo.SPEED_PLUS * 0.1f;
								this._sprLevelUpStatus.spriteName = UIObjectCommon_GetExpCell.SPD_ICON_SPRITE_NAME;
							}
							this._objLevelUpEffect.SetActive(true);
                            SAAudioManager.Play("RES_ID_SE_UI_LEVEL_UP");
                        }

						// Runs on every callback, not only on level-up, so the labels follow the
						// gauge; the level cap stays the one read when the result arrived.
						this.setLevelInfo( level, this._maxLevel );
						this.setExpInfo( current_exp , max_exp );
					},
					null);

					// The bonus label starts empty and is filled only by startLevelupEffect.
					this._labelTotalBonus.text   = string.Empty;

					this._totalBonus = unitResultInfo.GET_EXP;
				}

			});
	}
	
	//Exp増減量の表示
	private  void  setTotalBonusUI(int bonus)
	{
		// Receives the truncated tween value, so 12.7 shows as +12Exp.
		this._labelTotalBonus.text =  "+" + bonus + "Exp";
	}

	/// <summary>
	/// レベル情報を更新する
	/// </summary>
	private void setLevelInfo( int currentLevel, int maxLevel )
	{
		//カンストで解放値がマイナスになる為、解放値に-1している。
		
        this._labelLevel.text = "解放値" + "(" + (currentLevel - 1) + "/" + (maxLevel - 1) + ") ";
	}

	/// <summary>
	/// 経験値情報を更新する
	/// </summary>
	private void setExpInfo( float currentExp, float maxExp )
	{
		// 経験値が最大でなければ計算
		float restExp = maxExp - currentExp;
		// Rounds the remainder up, so a fraction still shows at least 1 (100 minus 99.2 shows 1);
		// zero or less switches to the max text.
		if ( restExp > 0f )
		{
			this._labelNext.text		= "次まであと ";
			this._labelNextValue.text	= Mathf.CeilToInt( restExp ).ToString();
			this._labelExp.text			= " Exp";
		}
		else
		{
			this._labelNext.text		= "解放値MAX";
			this._labelNextValue.text	= string.Empty;
			this._labelExp.text			= string.Empty;
		}

		this._tableExpInfo.repositionNow = true;

		// Ratio of current experience to cap; a negative current value or a cap of zero or less
		// shows a full gauge.
		float sectionValue = ( currentExp >= 0 && maxExp > 0 ) ? ( currentExp / maxExp ) : 1f;

		this._sliderGauge.value = sectionValue;
	}

	public void updateGaugeValue( int currentValue, int nextValue, float totalTime = 0.5f )
	{
		//獲得量と進行量の比による速度調整
		totalTime         = ((nextValue - currentValue) * 0.1f);//大体0.1で1秒
		// The totalTime argument is replaced by 0.1 s per experience point, so 30 points take 3 s;
		// each tweened value is drawn against _maxExp from the last result.
		ObservableTweener.FloatTweener(currentValue, nextValue, totalTime, SATweenCalculator.EaseType.linear, false)
		                 .Subscribe(val =>
	        {
				this.setExpInfo( val , this._maxExp  );
		});
	}
	
	public void startLevelupEffect()
	{
		this._labelTotalBonus.gameObject.SetActive(true);
		// The gauge is played from the completion handler, so its animation starts only after the
		// count-up has finished.
		float requestedVal = (float)this._totalBonus;
		ObservableTweener.FloatTweener( 0.0f , requestedVal, SHOW_BONUS_UI_TIME, SATweenCalculator.EaseType.linear, false)
		    .Subscribe(val =>
		    {
				//獲得量を増やしていく(最終的に（requestedVal）目標量になる)
				this.setTotalBonusUI((int)val);


			},()=>{
                 //増え終わったらゲージアニメ開始
			     _levelUpGauge.Play();
			});
            
	}
	//ランクアップ演出再生必要かどうか
	public bool IsAnimationEnabled()
	{
		return _levelUpGauge.IsAnimation;
	}

}
