/*
 * Abstract base for my-page menu cells. Start builds a mask-effect root if none is assigned, spins
 * the loading circle, and waits for a background texture. The first non-null texture is shown, the
 * loading view is hidden and the spin stops. Derived cells set BackgroundTexture and
 * MaskEffectPrefab from their loads. PlayMaskEffect spawns the prefab under the root, and
 * SetDisabledButton greys out a locked cell.
 */
using System;
using UnityEngine;
using SmartLocalization;

using UniRx;
using UniRx.Triggers;

using WeldaNex;

public abstract class UIObject_MyPageMenuCellBase : SACustomBehaviour
{
	[SerializeField] Animator _animator = null;
	[SerializeField] UITexture _backgroundSprite = null;
	[SerializeField] UISprite _frameSprite = null;
	[SerializeField] UIPanel _maskPanel = null;
	[SerializeField] protected GameObject _loadingViewObject = null;
	[SerializeField] protected Transform _loadingCircle = null;
	[SerializeField] protected UILabel _subTextLabel = null;
	[SerializeField] UISprite _lockSprite;
	
	ReactiveProperty<Texture2D> _backgroundTextureProperty = new ReactiveProperty<Texture2D>();
	
	/// <summary>
	/// Half-grey tint applied to the widgets of a locked cell.
	/// </summary>
	protected static readonly Color COL_DISNABLE = new Color(0.5f, 0.5f, 0.5f);
	
	public Animator Animator {get{return _animator;}}
	public UITexture BackgroundSprite {get{return _backgroundSprite;}}
	public UISprite FrameSprite {get{return _frameSprite;}}
	public UIPanel MaskPanel {get{return _maskPanel;}}
	
	
	[SerializeField] UIWidget _maskEffectRoot = null;
	public UIWidget MaskEffectRoot {get{return _maskEffectRoot;}}
	/// <summary>
	/// Stays null until a derived cell's load stores a prefab, so PlayMaskEffect does nothing
	/// before that.
	/// </summary>
	public GameObject MaskEffectPrefab {get; set;}
	GameObject _maskEffectObject;
	
	public Texture2D BackgroundTexture {get{return _backgroundTextureProperty.Value;} set{_backgroundTextureProperty.Value = value;}}
	
	protected void Start()
	{
		// The new root copies the background's layer. It is placed at unit scale and zero offset
		// under the mask panel, then moved under the background sprite; SetParent keeps its world
		// position.
		if (_maskEffectRoot == null)
		{
			_maskEffectRoot = new GameObject("MaskEffectRoot").AddComponent<UIWidget>();
			_maskEffectRoot.cachedGameObject.layer = _backgroundSprite.cachedGameObject.layer;
			_maskEffectRoot.cachedTransform.SetParent(_maskPanel.cachedTransform);
			_maskEffectRoot.cachedTransform.localScale = Vector3.one;
			_maskEffectRoot.cachedTransform.localPosition = Vector3.zero;
			_maskEffectRoot.cachedTransform.SetParent(_backgroundSprite.cachedTransform);
		}
		
		// ローディングサークルのアニメーションを設定
		IDisposable circleTweenDisposable = ObservableTweener.FloatTweener(0f, 360f, 1f, SATweenCalculator.EaseType.easeInOutCubic)
		.Repeat()
		.Subscribe(tweenValue =>
		{
			_loadingCircle.localRotation = Quaternion.Euler(0f, 0f, tweenValue);
		})
		.AddTo(this);

		// データが降ってきていたらローディング非表示、データを表示
		_backgroundTextureProperty.WhereNotNull()
		.Subscribe(texture =>
		{
			_backgroundSprite.mainTexture = texture;
			
			_loadingViewObject.SetActive(false);
			// Stops the circle once a background texture has arrived.
			circleTweenDisposable.Dispose();
		})
		.AddTo(this);
	}
	
	public void PlayMaskEffect()
	{
		if (MaskEffectPrefab == null) {
			return;
		}
		
		// Only one effect instance is kept; repeated calls do not stack copies.
		if (_maskEffectObject != null)
		{
			return;
		}
		
		_maskEffectObject = CreateWork(MaskEffectPrefab, _maskEffectRoot.cachedTransform);
	}
	
	// コマンドアナウンスをした後、結果待ち中に停止タイミングが出来たら呼んでください
	public void StopMaskEffect()
	{
		if (_maskEffectObject == null)
		{
			return;
		}

		// The stored reference is left as it is after destruction.
		Destroy(_maskEffectObject);
	}
	
	public void SetDisabledButton(bool flg)
	{
		_lockSprite.gameObject.SetActive(flg);
		
		// The UIButton must sit on this same GameObject.
		UIButton button = GetComponent<UIButton>();
		button.isEnabled = !flg;
		
		// Only locking changes colours; passing false does not restore the original tint.
		if (flg)
		{
			BackgroundSprite.color = COL_DISNABLE;
			FrameSprite.color = COL_DISNABLE;
			
			// The sub text label is optional, unlike the background and frame sprites.
			if (_subTextLabel != null)
			{
				_subTextLabel.color = COL_DISNABLE;
			}
		}
	}
}
