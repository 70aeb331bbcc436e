/*
 * A banner cell: its BannerInfo is held in a reactive property, and Start subscribes to it to load
 * and apply the banner sprite and hooks the cell button to a transition. On click the banner's
 * TransitionScreen, TransitionPage and TransitionURL are tried in that order, the first non-empty
 * one wins, and each first passes through a Special handler that may take over the transition by
 * returning true.
 */
using UnityEngine;

using UniRx;

using WeldaNex;

public class UIObject_BannerCell : SACustomBehaviour
{
	[SerializeField]
	private UISprite _sprite;
	[SerializeField]
	private UIButton _cellButton;		// セルボタン

	/// <summary>
	/// Must be assigned before a click, since page and URL transitions open through it.
	/// </summary>
	[HideInInspector]
	public SAUIContentManager ContentRoot;

	/// <summary>
	/// Passed to GetCacheBannerSpriteObservable to load the banner sprite.
	/// </summary>
	public SAResourceLoadHelper Loader;
	
	private ReactiveProperty<BannerInfo> _bannerInfoProperty = new ReactiveProperty<BannerInfo>();

	public BannerInfo BannerInfo
	{
		get
		{
			return this._bannerInfoProperty.Value;
		}
		set
		{
			this._bannerInfoProperty.Value = value;
		}
	}

	/// <summary>
	/// バナー情報が変わる度に画像を差し替え、ボタン押下時の遷移を設定する
	/// </summary>
	private void Start()
	{
		CompositeDisposable disposable = null;
		
		this._bannerInfoProperty
			.WhereNotNull()
			.Subscribe(bannerInfo =>
			{
				// Disposing the previous subscription keeps a slow sprite load for an old banner
				// from replacing the new one.
				if (disposable != null)
				{
					disposable.Dispose();
					disposable = null;
				}
				
				disposable = new CompositeDisposable();
				
				switch(bannerInfo.Div)
				{
				// MyRoom and GNavi banners are also resized to the sprite's pixel size;
				// QuestSelect keeps the widget's size; other divisions get no sprite.
				case BannerInfo.BannerDiv.MyRoom:
				case BannerInfo.BannerDiv.GNavi:
					bannerInfo.GetCacheBannerSpriteObservable(this.Loader)
					.Subscribe(pair =>
					{
						pair.SetSprite(this._sprite);
						this._sprite.MakePixelPerfect();
					})
					.AddTo(disposable)
					.AddTo(this._sprite);
					break;
					
				case BannerInfo.BannerDiv.QuestSelect:
					bannerInfo.GetCacheBannerSpriteObservable(this.Loader)
					.Subscribe(pair =>
					{
						pair.SetSprite(this._sprite);
					})
					.AddTo(disposable)
					.AddTo(this._sprite);
						break;
				}
			});
		
		// The handler reads the property at click time, so it follows the latest banner; with no
		// banner set, a click does nothing.
		this._cellButton
			.onClick.Add(new EventDelegate(() =>
			{
				if(this._bannerInfoProperty.Value != null)
				{
					if (!SAUtility.IsNullOrEmpty(this._bannerInfoProperty.Value.TransitionScreen))
					{
						if(!SpecialTransitionScreen(this._bannerInfoProperty.Value.TransitionScreen))
						{
							SAUISystemManager.setScreenChange(this._bannerInfoProperty.Value.TransitionScreen);
						}
					}
					else if (!SAUtility.IsNullOrEmpty(this._bannerInfoProperty.Value.TransitionPage))
					{
						if(!SpecialTransitionPage(this._bannerInfoProperty.Value.TransitionPage))
						{
							// Page transitions use PageOpenOverFrame when the content manager is
							// an over-frame manager, otherwise a normal PageOpen.
							SAUIOverFrameManager contentOverMng = this.ContentRoot as SAUIOverFrameManager;
							if(contentOverMng!=null)
							{
								contentOverMng.PageOpenOverFrame(this._bannerInfoProperty.Value.TransitionPage);
							}
							else
							{
								this.ContentRoot.PageOpen(this._bannerInfoProperty.Value.TransitionPage);
							}
						}
					}
					else if (!SAUtility.IsNullOrEmpty(this._bannerInfoProperty.Value.TransitionURL))
					{
						if(!SpecialTransitionURL(this._bannerInfoProperty.Value.TransitionURL))
						{
							UIPageCommon_WebViewDialog.openDialog(this.ContentRoot, this._bannerInfoProperty.Value.TransitionURL);
						}
					}
				}
			}));
	}
	
	/// <summary>
	/// 特殊遷移の例として「画面を変えつつページを開く」
	/// </summary>
	/// <returns><c>true</c>, if transition screen was specialed, <c>false</c> otherwise.</returns>
	/// <param name="transitionTarget">Transition target.</param>
	private bool SpecialTransitionScreen(string transitionTarget)
	{
		// Only the other-screen target combined with the skin-list page is special: Option must be
		// an integer string, converted to the skin list tab, e.g. "1" selects the tab whose value
		// is 1.
		switch(transitionTarget)
		{
		case "RES_ID_UISCREENOTHER":
			switch(this._bannerInfoProperty.Value.TransitionPage)
			{
				case AppManager.RESOURCE_ID_UIPAGEOTHER_SKINLIST:
					UIPageOther_SkinList.Sender sender = new UIPageOther_SkinList.Sender();
					sender.TargetTab = (UIPageOther_SkinList.TAB_LIST)System.Enum.ToObject(typeof(UIPageOther_SkinList.TAB_LIST), int.Parse(this._bannerInfoProperty.Value.Option));
					SAUISystemManager.setScreenChange(transitionTarget, this._bannerInfoProperty.Value.TransitionPage, sender);
					return true;

				default:
					break;
			}
			break;
			
		default:
			break;
		}
		return false;
	}
	
	/// <summary>
	/// 特殊遷移の例として「Option情報を渡してページを開く」
	/// </summary>
	/// <returns><c>true</c>, if transition screen was specialed, <c>false</c> otherwise.</returns>
	/// <param name="transitionTarget">Transition target.</param>
	private bool SpecialTransitionPage(string transitionTarget)
	{
		SAUIOverFrameManager contentOverMng = this.ContentRoot as SAUIOverFrameManager;
		switch(transitionTarget)
		{
		// The premium gem page opens as a dialog with Option parsed as an integer; the gem page
		// opens on the tab given by Option, through the over-frame manager when available.
		case AppManager.RESOURCE_ID_UIPAGEGEM_PREMIUM:
			
			UIPageGem_Premium.OpenDialog(this.ContentRoot, int.Parse(this._bannerInfoProperty.Value.Option));
			
			return true;

		case AppManager.RESOURCE_ID_UIPAGEGEM:
			
			UIPageGem.Sender sender = new UIPageGem.Sender();
			sender.CurrentTabDiv = (UIPageGem.TAB_LIST)System.Enum.ToObject(typeof(UIPageGem.TAB_LIST), int.Parse(this._bannerInfoProperty.Value.Option));
			
			if(contentOverMng != null)
			{
				contentOverMng.PageOpenOverFrame(transitionTarget, sender);
			}
			else
			{
				this.ContentRoot.PageOpen(this._bannerInfoProperty.Value.TransitionPage, sender);
			}
			
			return true;

		default:
			break;
		}
		return false;
	}
	
	private bool SpecialTransitionURL(string transitionTarget)
	{
		// No case is defined, so this returns false and every URL opens in the web view dialog.
		switch(transitionTarget)
		{
			default:
				break;
		}
		return false;
	}
}
