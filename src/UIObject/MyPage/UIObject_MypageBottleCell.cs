/*
 * Drives one capture-bottle slot on the my page. Assigning CellInfo maps the server STATUS onto
 * CRYSTAL_CREATE_STATUS and shows the lock background for status 4 or null. For a bottle in
 * generation, it reads END_DATE as the finish time. Setting SpriteResID loads the bottle sprite
 * and plays the particle matching the last digit of the sprite name. GetCurrentStatus is polled to
 * recompute the time left and moves a generating bottle to GENERATED once that time passes, while
 * ResetBottle returns the slot to an empty, unlocked state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIObject_MypageBottleCell : AppCustomBehaviour{

	public enum CRYSTAL_CREATE_STATUS
	{
		GENERATION_IN = 1,	//生成中
		UNGENERATED = 2,	//非生成
		GENERATED = 3,		//生成完了
		LOCKED = 4,			//ロック状態
	};

	[SerializeField]
	UISprite SpriteCapture;
	[SerializeField]
	UILabel _labelTime;
	[SerializeField]
	UIButton _btnPopup;
	[SerializeField]
	GameObject bgLock;

	CRYSTAL_CREATE_STATUS _currentStatus = CRYSTAL_CREATE_STATUS.LOCKED;
	public UIPageMypage_Main.CaptureBottle BottleObj = new UIPageMypage_Main.CaptureBottle();

	API_user_mainPage.createInfo _cellInfo;
	readonly ReactiveProperty<string> _spriteResIDProperty = new ReactiveProperty<string>();

	DateTime _createdDateTime;
	public double TimeLeft = 0;

	/// <summary>
	/// Replaces any earlier handler; the callback receives the cell info held at click time, not at
	/// assignment.
	/// </summary>
	public Action<API_user_mainPage.createInfo> OnClick { set {
			_btnPopup.onClick.Clear();
			_btnPopup.onClick.Add(new EventDelegate(() => { value(_cellInfo);}));
		}
	}

	public API_user_mainPage.createInfo CellInfo{
		get { return _cellInfo; }
		set{ 
			_cellInfo = value;
			updateCellInfo ();
		}
	}

	public string SpriteResID {
		get { return _spriteResIDProperty.Value; }
		set { _spriteResIDProperty.Value = value; }
	}

	[SerializeField]
	public List<ParticleSystem> _particleList;

	[SerializeField]
	public ParticleSystem _getParticle;
	public void creageGetEffect(){
		if (_getParticle != null) {
			_getParticle.Play();
		}
	}

	void updateCellInfo(){
		_labelTime.text = string.Empty;
		if (_cellInfo != null && _cellInfo.STATUS != 4) {
			bgLock.SetActive(false);
			_btnPopup.gameObject.SetActive (true);
			_currentStatus = (CRYSTAL_CREATE_STATUS)Enum.ToObject (typeof(CRYSTAL_CREATE_STATUS), _cellInfo.STATUS);
			if (_currentStatus == CRYSTAL_CREATE_STATUS.GENERATION_IN) {
				// Only generating bottles get a finish time; for other statuses _createdDateTime
				// keeps whatever value it had.
				_createdDateTime = DateTime.Parse (_cellInfo.END_DATE);
			}
			SetCreateTime ();
		} else {
			bgLock.SetActive(true);
			_btnPopup.gameObject.SetActive (false);
		}
	}

	void Start(){
		_labelTime.text = string.Empty;
		
		_spriteResIDProperty.Do (resID => {
			SpriteCapture.gameObject.SetActive(
				!resID.IsNullOrEmpty());
			}).Where (resID => !resID.IsNullOrEmpty())
			.SelectMany(resID => SAResourceManager.LoadSpritePairAsObservable(resID))
			.Subscribe(spritePair=>{
				spritePair.SetSprite(SpriteCapture);
				// Sprite names end in a 1-based digit: a name ending in "3" gives index 2, which
				// plays the third particle and stops the others; a digit larger than the list size
				// leaves all particles as they were.
				int index = int.Parse(spritePair.SpriteName.LastOrDefault().ToString())-1;
				if (index + 1 <= _particleList.Count) {
					_particleList.Indexed().ForEach(indexedParticleSystem => {
						if (indexedParticleSystem.Index == index) {
							indexedParticleSystem.Value.Play();
						}else{
							indexedParticleSystem.Value.Stop();							
						}
					});
				}
			}).AddTo(this).AddTo(SpriteCapture);
	}

	public void SetCreateTime(){
		if (_currentStatus == CRYSTAL_CREATE_STATUS.GENERATION_IN) {
			TimeSpan timeSpan = _createdDateTime - DateTime.Now;
			// Shows whole hours and minutes left: 1 h 5 min 30 s gives TotalHours 1.09, floored to
			// 1, and TotalMinutes 65.5 % 60 = 5.5, truncated to 5, so "01:05".
			_labelTime.text = string.Format ("{0:00}:{1:00}", Math.Floor (timeSpan.TotalHours), (int)(timeSpan.TotalMinutes % 60));
		} else {
			_labelTime.text = string.Empty;			
		}
	}

	void Update()
	{
		
	}

	public CRYSTAL_CREATE_STATUS GetCurrentStatus(){
		// Clears the label first; only the still-generating branch below writes it back, so every
		// other result leaves it empty.
		_labelTime.text = string.Empty;
		if (CellInfo == null) {
			return CRYSTAL_CREATE_STATUS.LOCKED;
		}
		if (CellInfo.STATUS == (int)CRYSTAL_CREATE_STATUS.LOCKED || CellInfo.STATUS == (int)CRYSTAL_CREATE_STATUS.UNGENERATED) {
			_currentStatus = (CRYSTAL_CREATE_STATUS)Enum.ToObject (typeof(CRYSTAL_CREATE_STATUS), CellInfo.STATUS);			
		} else {
			// Once GENERATED is reached, the time check is skipped until CellInfo is assigned
			// again and resets _currentStatus.
			if (_currentStatus != CRYSTAL_CREATE_STATUS.GENERATED) {
				TimeSpan timeSpan = _createdDateTime - DateTime.Now;
				TimeLeft = timeSpan.TotalSeconds;
				if (TimeLeft <= 0) {
					_currentStatus = CRYSTAL_CREATE_STATUS.GENERATED;
				} else {
					_currentStatus = (CRYSTAL_CREATE_STATUS)Enum.ToObject (typeof(CRYSTAL_CREATE_STATUS), CellInfo.STATUS);
					SetCreateTime ();
				}
			}
		}
		return _currentStatus;
	}
	public void ResetBottle(){
		SpriteCapture.gameObject.SetActive (false);
		_currentStatus = CRYSTAL_CREATE_STATUS.UNGENERATED;
		BottleObj = null;
		_createdDateTime = new DateTime ();
		TimeLeft = 0;
		SpriteResID = string.Empty;
		// Reads SLOT_ID from the old info, so CellInfo must have been set; the new info goes
		// straight into the field, so updateCellInfo does not run.
		var info = new API_user_mainPage.createInfo ();
		info.SLOT_ID = _cellInfo.SLOT_ID;
		info.STATUS = (int)CRYSTAL_CREATE_STATUS.UNGENERATED;
		_cellInfo = info;
	}    
}
