/*
 * Displays one character as a thumbnail widget. Reactive properties hold the character info and
 * four visibility flags, and Start subscribes to them so that each change updates the sprites,
 * labels and visible parts. When non-null info arrives, the thumbnail, attribute, HP background,
 * frame, skill background and hero mastery sprites are requested through observables on the info.
 * Their subscriptions are gathered into one disposable, which is dropped when the next info
 * arrives. A flag change only re-runs the visibility rules. CreateThumbnail builds an instance
 * from a prefab under a root widget, sets the flags, scales the instance to the root and shifts
 * its draw depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;

[RequireComponent(typeof(UIWidget))]
public class UICommonObject_CharacterThumbnail : AppCustomBehaviour
{
	[SerializeField]
	protected UISprite _characterThumbnailSprite;
	[SerializeField]
	protected UISprite _attributeOnlyIconSprite;
	[SerializeField]
	protected UISprite _attributeIconSprite;
	[SerializeField]
	protected UISprite _frameSprite;
	[SerializeField]
	protected UISprite _hpBackgroundSprite;
	[SerializeField]
	protected UISprite _skillBackgroundSprite;
	[SerializeField]
	protected GameObject _emptyObject;
	[SerializeField]
	protected GameObject _dataViewObject;
	[SerializeField]
	protected UILabel _hpNumLabel;
	[SerializeField]
	protected UILabel _atkNumLabel;
	[SerializeField]
	protected GameObject _loadingViewObject;
	[SerializeField]
	protected Transform _loadingCircle;
	[SerializeField]
	protected GameObject _heroMasteryRoot;
	[SerializeField]
	protected UISprite _heroMasteryLvSprite;
	[SerializeField]
	protected List<UISprite> _skillPointSpriteList;
	[SerializeField]
	protected BoxCollider _collider;
	[SerializeField]
	protected UIButton _button;
	
	/// <summary>
	/// The visibility flags are serialized with defaults so a prefab can preset them; Start's flag
	/// subscription applies them, together with the current info, whenever any one changes.
	/// </summary>
	[SerializeField]
	protected BoolReactiveProperty _isShowDataProperty = new BoolReactiveProperty(true);
	[SerializeField]
	protected BoolReactiveProperty _isShowHeroMasteryProperty = new BoolReactiveProperty(true);
	[SerializeField]
	protected BoolReactiveProperty _isShowAttributeOnlyProperty = new BoolReactiveProperty(false);
	[SerializeField]
	protected BoolReactiveProperty _isShowEmptyProperty = new BoolReactiveProperty(true);

	/// <summary>
	/// Holds the displayed character, where null means the empty state; setting it drives
	/// everything in Start's info subscription.
	/// </summary>
	private ReactiveProperty<CharacterThumbnailInfo> _characterInfoProperty = new ReactiveProperty<CharacterThumbnailInfo>();

	private UIWidget _widget;
	
	#region public properties

	public bool ColliderEnabled
	{
		get { return _collider.enabled; }
		set
		{
			_collider.enabled = value;
		}
	}

	/// <summary>
	/// This property is write-only, and assigning it replaces any earlier click handler because the
	/// list is cleared first. The handler receives the info current at click time, which may be
	/// null.
	/// </summary>
	public Action<CharacterThumbnailInfo> OnClick
	{
		set
		{
			_button.onClick.Clear();
			_button.onClick.Add(new EventDelegate(() => {
				value(_characterInfoProperty.Value);
			}));
		}
	}

	public bool ButtonEnabled
	{
		get { return _button.enabled; }
		set
		{
			_button.enabled = value;
		}
	}

	public bool IsShowData
	{
		get { return _isShowDataProperty.Value; }
		set {
			_isShowDataProperty.Value = value;
		}
	}

	public bool IsShowHeroMastery
	{
		get { return _isShowHeroMasteryProperty.Value; }
		set {
			_isShowHeroMasteryProperty.Value = value;
		}
	}

	public bool IsShowAttributeOnly
	{
		get { return _isShowAttributeOnlyProperty.Value; }
		set {
			_isShowAttributeOnlyProperty.Value = value;
		}
	}

	public bool IsShowEmpty
	{
		get { return _isShowEmptyProperty.Value; }
		set {
			_isShowEmptyProperty.Value = value;
		}
	}

	/// <summary>
	/// These are optional color callbacks used by UpdateColor; when they are unset, the colors are
	/// left as they are.
	/// </summary>
	public Func<CharacterThumbnailInfo, Color> ChangeCharacterColorFunction { get; set; }
	public Func<CharacterThumbnailInfo, Color> ChangeFrameColorFunction { get; set; }

	public CharacterThumbnailInfo CharacterInfo
	{
		get { return _characterInfoProperty.Value; }
		set { _characterInfoProperty.Value = value; }
	}

	#endregion

	private void Start()
	{

		if (_widget == null)
		{
			_widget = GetComponent<UIWidget>();
		}

		CompositeDisposable disposable = null;
		// Spins the loading circle without end: the tween runs from 0 to 360 degrees with a
		// duration argument of 1.0, Repeat restarts it, and AddTo(this) ends it with the
		// component.
		ObservableTweener
			.FloatTweener(0, 360, 1.0f)
			.Repeat()
			.Subscribe(tweenValue =>
			{
				_loadingCircle.localRotation = Quaternion.Euler(0, 0, tweenValue);
			})
			.AddTo(this);

		// Do runs for every value, null included, so clearing the info hides the frame and data
		// and can show the empty object; only non-null values pass on to sprite loading.
		// ReactiveProperty sends its current value on subscribe, so the initial null applies the
		// empty state at Start.
		_characterInfoProperty
			.Do((charaInfo) => {
				if (charaInfo == null) 
				{
					_characterThumbnailSprite.atlas = default(UIAtlas);
				}
				_frameSprite.cachedGameObject.SetActive(charaInfo != null);
				_emptyObject.SetActive(charaInfo == null && _isShowEmptyProperty.Value);
				_dataViewObject.SetActive(charaInfo != null && _isShowDataProperty.Value);
				_attributeOnlyIconSprite.cachedGameObject.SetActive(charaInfo != null && _isShowAttributeOnlyProperty.Value);
				_heroMasteryRoot.SetActive(charaInfo != null && (charaInfo.HeroMasteryLv > 0) && IsShowHeroMastery);
			})
			.Where(charaInfo => charaInfo != null)
			.Subscribe(charaInfo =>
			{

				// Disposing the previous info's sprite subscriptions stops a slow load for older
				// info from overwriting the sprites of the new one.
				if (disposable != null)
				{
					disposable.Dispose();
					disposable = null;
				}
				disposable = new CompositeDisposable();

				_atkNumLabel.text = charaInfo.Atk.ToString();
				_hpNumLabel.text = charaInfo.HP.ToString();
				// Overrides the value set in Do: for non-null info, the mastery badge also needs
				// IsLeader.
				_heroMasteryRoot.SetActive(charaInfo.IsLeader && (charaInfo.HeroMasteryLv > 0) && IsShowHeroMastery);

				// The mastery sprite is only requested when the badge is visible.
				if (_heroMasteryRoot.activeSelf)
				{
					charaInfo.GetCacheHeroMasterySpritePairObservable()
						.Subscribe(spritePair =>
						{
							spritePair.SetSprite(_heroMasteryLvSprite);
						})
						.AddTo(_heroMasteryLvSprite)
						.AddTo(disposable);
				}

				// Runs after the info is stored, so the color callbacks see the new info.
				UpdateColor();

				_attributeIconSprite.cachedGameObject.SetActive(charaInfo.Attribute != CharacterThumbnailInfo.ATTRIBUTE.NONE);
				_attributeOnlyIconSprite.cachedGameObject.SetActive(charaInfo.Attribute != CharacterThumbnailInfo.ATTRIBUTE.NONE && !IsShowData && IsShowAttributeOnly);


				// The loading view stays up until the thumbnail sprite arrives.
				_loadingViewObject.SetActive(true);
				charaInfo.GetCacheCharacterThumbnailSpritePairObservable()
					.Subscribe(spritePair =>
					{
						spritePair.SetSprite(_characterThumbnailSprite);
						_loadingViewObject.SetActive(false);
					})
					.AddTo(_characterThumbnailSprite)
					.AddTo(disposable);


				charaInfo.GetCacheAttributeIconSpritePairObservable()
					.Subscribe(spritePair =>
					{
						// One sprite pair feeds both attribute icons.
						spritePair.SetSprite(_attributeIconSprite);
						spritePair.SetSprite(_attributeOnlyIconSprite);
					})
					.AddTo(_attributeIconSprite)
					.AddTo(_attributeOnlyIconSprite)
					.AddTo(disposable);

				charaInfo.GetCacheHPBackgroundSpritePairObservable()
					.Subscribe(spritePair => {
						spritePair.SetSprite(_hpBackgroundSprite);
					})
					.AddTo(_hpBackgroundSprite)
					.AddTo(disposable);


				// A FrameRarity outside 0 to 6, such as 7 or -1, clears the frame atlas before the
				// frame sprite is requested; the same range check clears the skill background
				// further down.
				if (charaInfo.FrameRarity < 0 || 6 < charaInfo.FrameRarity)
				{
					_frameSprite.atlas = default(UIAtlas);
				}

				charaInfo.GetCacheFrameSpritePairObservable()
					.Subscribe(spritePair => {
						spritePair.SetSprite(_frameSprite);
						// The button's normal sprite follows the frame, so the idle button shows
						// the frame art.
						_button.normalSprite = _frameSprite.spriteName;
					})
					.AddTo(_frameSprite)
					.AddTo(disposable);

				if (charaInfo.FrameRarity < 0 || 6 < charaInfo.FrameRarity)
				{
					if (_skillBackgroundSprite != null) {
						_skillBackgroundSprite.atlas = default(UIAtlas);
					}
				}

				// The skill background is optional in the prefab, so every use of it is
				// null-checked.
				if (_skillBackgroundSprite != null) {
					charaInfo.GetCacheSkillBackgroundSpritePairObservable()
						.Subscribe(spritePair => {
							spritePair.SetSprite(_skillBackgroundSprite);
						})
						.AddTo(_skillBackgroundSprite)
						.AddTo(disposable);
					_skillBackgroundSprite.cachedGameObject.SetActive(charaInfo.ChargeSkillPoint > 0);
				}

				// For example, a ChargeSkillPoint of 2 with five point sprites shows indices 0 and
				// 1 and hides 2 to 4. At 0, the list is left untouched.
				if (charaInfo.ChargeSkillPoint > 0)
				{
					_skillPointSpriteList
						.Indexed()
						.ForEach(indexedSprite => {
							indexedSprite.Value.cachedGameObject.SetActive(indexedSprite.Index < charaInfo.ChargeSkillPoint);
						});
				}

			});

		// A change to any of the four flags re-runs the visibility rules through one subject.
		// Multicast plus Connect subscribes the subject to each property, and each property sends
		// its current value at once, so the rules run four times at Start.
		var obs = new Subject<bool>();
		obs.Subscribe(_ => {


			_heroMasteryRoot.SetActive(_characterInfoProperty.Value != null && _characterInfoProperty.Value.IsLeader && IsShowHeroMastery);
			_dataViewObject.SetActive(_characterInfoProperty.Value != null && IsShowData);
			_attributeOnlyIconSprite.cachedGameObject.SetActive(_characterInfoProperty.Value != null && _characterInfoProperty.Value.Attribute != CharacterThumbnailInfo.ATTRIBUTE.NONE && !IsShowData && IsShowAttributeOnly);
			_emptyObject.SetActive(_characterInfoProperty.Value == null && IsShowEmpty);

		}).AddTo(this);
		_isShowDataProperty.Multicast(obs).Connect();
		_isShowAttributeOnlyProperty.Multicast(obs).Connect();
		_isShowEmptyProperty.Multicast(obs).Connect();
		_isShowHeroMasteryProperty.Multicast(obs).Connect();
	}

	/// <summary>
	/// Scales this thumbnail so its widget matches the target's size; for example, a 200x100 target
	/// over an own widget of 100x100 gives an x scale of 2 and a y scale of 1. The widget is
	/// fetched here in case Start has not run yet.
	/// </summary>
	public void MatchWidgetSize(UIWidget target){
		if (_widget == null)
		{
			_widget = GetComponent<UIWidget>();
		}
		CacheTransform.localScale = new Vector2((float)target.width / (float)_widget.width, (float)target.height / (float)_widget.height);
	}

	/// <summary>
	/// Passes the current info, which may be null, to the callbacks. The frame color also tints the
	/// attribute icons, labels, HP and skill backgrounds, the button's default color and the skill
	/// points.
	/// </summary>
	public void UpdateColor()
	{
		if (ChangeCharacterColorFunction != null) 
		{
			_characterThumbnailSprite.color = ChangeCharacterColorFunction(_characterInfoProperty.Value);
		}

		if (ChangeFrameColorFunction != null)
		{
			var frameColor = ChangeFrameColorFunction(_characterInfoProperty.Value);
			_frameSprite.color = frameColor;
			_attributeIconSprite.color = frameColor;
			_attributeOnlyIconSprite.color = frameColor;
			_atkNumLabel.color = frameColor;
			_hpBackgroundSprite.color = frameColor;
			_hpNumLabel.color = frameColor;
			if (_skillBackgroundSprite != null)
			{
				_skillBackgroundSprite.color = frameColor;
			}
			_button.defaultColor = frameColor;
			foreach (var pointSprite in _skillPointSpriteList)
			{
				pointSprite.color = frameColor;
			}
		}
	}

	/// <summary>
	/// Creates a thumbnail through CreateWork under the root widget's transform and configures it;
	/// by default the collider and button are enabled, and the data, empty state and hero mastery
	/// are shown.
	/// </summary>
	static public UICommonObject_CharacterThumbnail CreateThumbnail(GameObject prefab, UIWidget rootWidget, bool colliderEnabled = true, bool buttonEnabled = true, bool isShowData = true, bool isShowEmpty = true, bool isShowAttributeOnly = false,bool isShowHeroMastery = true)
	{
		
		return CreateWork(prefab, rootWidget.cachedTransform)
			.GetComponent<UICommonObject_CharacterThumbnail>()
			.chain(thumbnail => {
			
				// Setting the info to null first puts the instance in the empty state.
				thumbnail.CharacterInfo = null;
				thumbnail.ButtonEnabled = buttonEnabled;
				thumbnail.ColliderEnabled = colliderEnabled;
				thumbnail.IsShowData = isShowData;
				thumbnail.IsShowEmpty = isShowEmpty;
				thumbnail.IsShowAttributeOnly = isShowAttributeOnly;
				thumbnail.IsShowHeroMastery = isShowHeroMastery;

				thumbnail.MatchWidgetSize(rootWidget);

				// Child depths, inactive ones included, are offset by the root's depth; for
				// example, a root depth of 10 and a child depth of 2 give 12, which draws the
				// thumbnail above the root's layers.
				thumbnail.GetComponentsInChildren<UIWidget>(includeInactive: true)
					.ForEach(child => {
					child.depth += rootWidget.depth;
				});

			});
	}
}
