/*
 * Shows one present in a dialog. The present type decides which panel, title, receive button and
 * count heading are visible, and the item list becomes a row of cells that can be centred and
 * stepped left or right. Assigning DialogInfo drives everything, and OnLoaded builds the cells
 * only after the prefab load requested in Start ends. _centerIndex, _cellList, _center and
 * _scrollView are shared by OnLoaded, moveLeft, moveRight and checkButton. PremiumDate must be set
 * before DialogInfo, because the supplied types read it during the same update.
 */
using System;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class UIObject_MypagePresentDialog : AppCustomBehaviour
{
	/// <summary>
	/// Values are compared with the integer PRESENT_TYPE field of the present info; any other
	/// number takes the default branch.
	/// </summary>
	public enum PRESENT_TYPE
	{
		PRESENT_TYPE_APOLOGY = 1,
		PRESENT_TYPE_SUPPLIED = 2,
		PRESENT_TYPE_SUPPLIED_PREMIUM = 3,
		PRESENT_TYPE_TOURNAMENT = 4,
		PRESENT_TYPE_SUB_TOURNAMENT = 5,
		PRESENT_TYPE_ETC = 99
	};

	[SerializeField]
	private UIGrid _gridRoot;
	[SerializeField]
	private UIGrid _gridRoot_login;
	[SerializeField]
	private UISprite _spContract;
	[SerializeField]
	private UISprite _spPremium;
	[SerializeField]
	private UISprite _spTitleSupplied;
	[SerializeField]
	private UISprite _spTitleSuppliedPremium;
	[SerializeField]
	private UISprite _spTitleTournament;
	[SerializeField]
	private UISprite _spTitleSubTournament;
	[SerializeField]
	private UISprite _spTitleApology;
	[SerializeField]
	private UISprite _spBackgroundSmall;
	[SerializeField]
	private UIButton _btnRight;
	[SerializeField]
	private UIButton _btnLeft;
	[SerializeField]
	private UIButton _btnSuppliedReceive;
	[SerializeField]
	private UIButton _btnReceive;
	[SerializeField]
	private UIButton _btnPremium;
	[SerializeField]
	private UILabel _labelTitleApology;
	[SerializeField]
	private UILabel _labelTitleSupplied;
	[SerializeField]
	private UILabel _labelTitleSuppliedPremium;
	[SerializeField]
	private UILabel _labelTitleTournament;
	[SerializeField]
	private UILabel _labelTitleSubTournament;
	[SerializeField]
	private UILabel _labelPremiumDate;
	[SerializeField]
	private UILabel _labelPresentDetail;
	[SerializeField]
	private UILabel _labelGetTitle;
	[SerializeField]
	private UILabel _labelPresentCount;
	[SerializeField]
	private UILabel _labelPresentCount_login;
	[SerializeField]
	private UILabel _gradeLabel;
	[SerializeField]
	private GameObject _otherPresentRoot;
	[SerializeField]
	private GameObject _loginPresentRoot;
	[SerializeField]
	private UILabel _labelNPC;
	[SerializeField]
	private UISprite _npcSprite;

	/// <summary>
	/// Assigning a new present info re-lays out the whole dialog; null is ignored.
	/// </summary>
	ReactiveProperty<API_user_mainPage.presentInfo> _dialogInfoProperty = new ReactiveProperty<API_user_mainPage.presentInfo>();
	SAResourceLoadHelper _loader = new SAResourceLoadHelper();
	private const string RES_ID_PRESENT_CELL = "RES_ID_UIOBJECTMYPAGE_PRESENTCELL";
	const float DIALOG_HEIGHT_SUPPLIED = 624f;
	const float DIALOG_HEIGHT_ETC = 578f;

	/// <summary>
	/// Index of the centred cell; the move methods keep it between 1 and _cellList.Count - 2, so a
	/// neighbour stays on each side.
	/// </summary>
	int _centerIndex = 1;
	UICenterOnChild _center;
	UIScrollView _scrollView;
	List<UIObject_MypagePresentCell> _cellList = new List<UIObject_MypagePresentCell>();
	/// <summary>
	/// Null means no premium date, so setPremiumDate offers the premium button instead of showing a
	/// date.
	/// </summary>
	string _premiumDate;

	public string GradeLabelText { set { this._gradeLabel.text = value; } }
	public SAResourceManager.SpritePair NPCSpritePair {set { value.SetSprite(this._npcSprite); } }

	public API_user_mainPage.presentInfo DialogInfo {
		get { return this._dialogInfoProperty.Value; }
		set { this._dialogInfoProperty.Value = value; }
	}

	public string PremiumDate {
		get { return this._premiumDate; }
		set { this._premiumDate = value; }
	}

	/*========== unity method ==========*/
	void Start()
	{
		// The load starts here, and OnLoaded later waits for IsLoadEnd before reading the prefab.
		this._loader.Request(RES_ID_PRESENT_CELL);

		// Hides panels and buttons before any info arrives; an info assigned before Start is still
		// handled, since ReactiveProperty replays its current value on subscribe.
		this.initPanel();

		this._dialogInfoProperty.Where(presentInfo => presentInfo != null).Subscribe(presentInfo => {
			// Supplied and premium-supplied presents use the login grid, and all others use the
			// normal grid. The centring component and its parent scroll view come from that grid,
			// and new cells are placed under it.
			this._center = ((presentInfo.PRESENT_TYPE == (int)PRESENT_TYPE.PRESENT_TYPE_SUPPLIED || presentInfo.PRESENT_TYPE == (int)PRESENT_TYPE.PRESENT_TYPE_SUPPLIED_PREMIUM) ? this._gridRoot_login : this._gridRoot).GetComponent<UICenterOnChild>();
			this._scrollView = this._center.transform.parent.gameObject.GetComponent<UIScrollView>();

			// Clears what the previous present left visible before the switch turns on the parts
			// for this one.
			this.initPanel();

			// Literal backslash-n sequences become real line breaks; the NPC label gets the same
			// text.
			this._labelPresentDetail.text = presentInfo.PRESENT_DETAIL.Replace("\\n", "\n");
			this._labelNPC.text = presentInfo.PRESENT_DETAIL.Replace("\\n", "\n");
			this._labelPresentCount.text = presentInfo.PRESENT_ITEM_LIST.Count.ToString();
			this._labelPresentCount_login.text = presentInfo.PRESENT_ITEM_LIST.Count.ToString();
			this._labelPremiumDate.text = string.Empty;

			// These stay hidden unless a supplied type calls setPremiumDate.
			this._btnPremium.gameObject.SetActive(false);
			this._spPremium.gameObject.SetActive(false);

			switch(presentInfo.PRESENT_TYPE) {

			case (int)PRESENT_TYPE.PRESENT_TYPE_APOLOGY:
				this._otherPresentRoot.SetActive(true);
				this._spTitleApology.gameObject.SetActive(true);
				this._labelTitleApology.text = presentInfo.PRESENT_TITLE;
				this._btnReceive.gameObject.SetActive(true);
				this._labelGetTitle.text = "支給品数";
				this._spBackgroundSmall.gameObject.SetActive(true);
				break;

			case (int)PRESENT_TYPE.PRESENT_TYPE_SUPPLIED:
				this._loginPresentRoot.SetActive(true);
				this._spTitleSupplied.gameObject.SetActive(true);
				this._labelTitleSupplied.text = presentInfo.PRESENT_TITLE;
				this._btnSuppliedReceive.gameObject.SetActive(true);
				this._labelGetTitle.text = "支給品数";
				this.setPremiumDate();
				break;

			case (int)PRESENT_TYPE.PRESENT_TYPE_SUPPLIED_PREMIUM:
				this._loginPresentRoot.SetActive(true);
				this._spTitleSuppliedPremium.gameObject.SetActive(true);
				this._labelTitleSuppliedPremium.text = presentInfo.PRESENT_TITLE;
				this._btnSuppliedReceive.gameObject.SetActive(true);
				this._labelGetTitle.text = "支給品数";
				this.setPremiumDate();
				break;

			case (int)PRESENT_TYPE.PRESENT_TYPE_TOURNAMENT:
				this._otherPresentRoot.SetActive(true);
				this._spTitleTournament.gameObject.SetActive(true);
				this._labelTitleTournament.text = presentInfo.PRESENT_TITLE;
				this._btnReceive.gameObject.SetActive(true);
				this._labelGetTitle.text = "褒賞品数";
				this._spBackgroundSmall.gameObject.SetActive(true);
				break;

			case (int)PRESENT_TYPE.PRESENT_TYPE_SUB_TOURNAMENT:
				this._otherPresentRoot.SetActive(true);
				this._spTitleSubTournament.gameObject.SetActive(true);
				this._labelTitleSubTournament.text = presentInfo.PRESENT_TITLE;
				this._btnReceive.gameObject.SetActive(true);
				this._labelGetTitle.text = "褒賞品数";
				this._spBackgroundSmall.gameObject.SetActive(true);
				break;

			// Unknown types get the normal panel with the supplied title sprite and label.
			default:
				this._otherPresentRoot.SetActive(true);
				this._spTitleSupplied.gameObject.SetActive(true);
				this._labelTitleSupplied.text = presentInfo.PRESENT_TITLE;
				this._btnReceive.gameObject.SetActive(true);
				this._labelGetTitle.text = "褒賞品数";
				this._spBackgroundSmall.gameObject.SetActive(true);
				break;
			}

			SAUtility.waitConditionsComplete(() => this._loader.IsLoadEnd, () => { this.OnLoaded(presentInfo); });
		});
	}

	public void OnLoaded(API_user_mainPage.presentInfo presentInfo)
	{
		bool initPoint = true;
		// On a repeat call, the previous present's cells are destroyed before new ones are built.
		if(this._cellList.Count > 0) {
			foreach(var cell in this._cellList) {
				UnityEngine.Object.Destroy(cell.gameObject);
			}
			this._cellList.Clear();
			initPoint = false;
		}

		// One cell per item, parented to the grid chosen in Start.
		foreach(var presentItem in presentInfo.PRESENT_ITEM_LIST) {
			var prefab = this._loader.Get<GameObject>(RES_ID_PRESENT_CELL);
			var obj = SACustomBehaviour.CreateWork(prefab, this._center.transform);
			var script = obj.GetComponent<UIObject_MypagePresentCell>();
			script.CellInfo = presentItem;
			this._cellList.Add(script);
		}

		// Both grids are repositioned, whichever one received the cells.
		this._gridRoot.Reposition();
		this._gridRoot_login.Reposition();

		// One item centres index 0, and two or more centre index 1. The list must hold at least
		// one item, since the centred cell is read from _cellList.
		this._centerIndex = 0;
		if(presentInfo.PRESENT_ITEM_LIST.Count >= 2) {
			this._centerIndex = 1;
		}

		// CenterOnDirect jumps without animation; the scroll view is then reset and recentred on
		// that cell.
		this._center.CenterOnDirect(this._cellList[this._centerIndex].gameObject.transform);
		this._scrollView.ResetPosition();
		this._center.Recenter();

		// Dragging works only with more than three cells; checkButton likewise never shows arrows
		// for three or fewer.
		this._scrollView.enabled = this._cellList.Count > 3;

		this.checkButton();
	}

	/*========== public method ==========*/
	public void moveRight()
	{
		// Steps right and clamps at Count - 2. Example: with 5 cells, index 2 becomes 3, which
		// equals 5 - 2, so it is held there and the right button hides.
		++this._centerIndex;
		if(this._centerIndex >= this._cellList.Count - 2) {
			this._centerIndex = this._cellList.Count - 2;
			this._btnRight.gameObject.SetActive(false);
		}

		this.checkButton();

		this._center.CenterOn(this._cellList[this._centerIndex].gameObject.transform);
	}

	public void moveLeft()
	{
		// Steps left and clamps at 1, so the first cell stays beside the centre rather than in it.
		--this._centerIndex;
		if(this._centerIndex <= 1) {
			this._centerIndex = 1;
		}

		this.checkButton();

		this._center.CenterOn(this._cellList[this._centerIndex].gameObject.transform);
	}

	private void checkButton()
	{
		// An arrow hides at its end of the 1 to Count - 2 range and is shown only with more than
		// three cells. Example: 3 cells allow only index 1, so both arrows stay as initPanel left
		// them, hidden.
		if(this._centerIndex <= 1) {
			this._btnLeft.gameObject.SetActive(false);

		} else if(this._cellList.Count > 3) {
			this._btnLeft.gameObject.SetActive(true);
		}

		if(this._centerIndex >= this._cellList.Count - 2) {
			this._btnRight.gameObject.SetActive(false);

		} else if(this._cellList.Count > 3) {
			this._btnRight.gameObject.SetActive(true);
		}
	}
	
	void setPremiumDate()
	{
		// For supplied types the button is shown but starts disabled.
		this._btnPremium.gameObject.SetActive(true);
		this._btnPremium.isEnabled = false;

		// With no premium date, the button is enabled only when purchasing is allowed. With a
		// date, the premium sprite and date are shown and the button stays disabled.
		if(this._premiumDate == null) {
			if(SAManagerBase<AppGNaviStaticParam>.Instance.EnablePurchase) {
				this._btnPremium.isEnabled = true;
			}

		} else {
			this._spPremium.gameObject.SetActive(true);
			this._labelPremiumDate.text = this._premiumDate;
		}
	}

	void initPanel()
	{
		// Neutral state: both panels and all five buttons hidden, and every title label cleared.
		this._otherPresentRoot.SetActive(false);
		this._loginPresentRoot.SetActive(false);

		this._btnLeft.gameObject.SetActive(false);
		this._btnPremium.gameObject.SetActive(false);
		this._btnRight.gameObject.SetActive(false);
		this._btnSuppliedReceive.gameObject.SetActive(false);
		this._btnReceive.gameObject.SetActive(false);

		this._spContract.gameObject.SetActive(false);
		this._spBackgroundSmall.gameObject.SetActive(false);

		this._labelTitleApology.text = string.Empty;
		this._labelTitleSubTournament.text = string.Empty;
		this._labelTitleSupplied.text = string.Empty;
		this._labelTitleSuppliedPremium.text = string.Empty;
		this._labelTitleTournament.text = string.Empty;
	}
}
