/*
 * Base for unit icons. SetData stores a unit's deck id and side and then calls the overridable
 * Init, where subclasses read DeckID and IsEnemy to load their visuals. SetAnimation plays an
 * animator state looked up from a fixed table.
 */
using UnityEngine;

using System.Collections.Generic;

public class MGObject_UIUnitIconBase : AppCustomBehaviour {
	[SerializeField] private Animator _anim;
	private int _deckId;
	private bool _isEnemy;

	//対応するアニメーション名テーブル
	private Dictionary<MGDef.SPEED_ICON_ANIMATION, string> _animationTable = new Dictionary<MGDef.SPEED_ICON_ANIMATION, string>(){
		{MGDef.SPEED_ICON_ANIMATION.IDLE, "an_MGObject_UIUnitIcon_Idle"},
		{MGDef.SPEED_ICON_ANIMATION.START, "an_MGObject_UIUnitIcon_Start"},
		{MGDef.SPEED_ICON_ANIMATION.NEXT, "an_MGObject_UIUnitIcon_Next"},
	};


	public bool IsEnemy{
		get {return _isEnemy;}
	}

	public int DeckID{
		get {return _deckId;}
	}
	
	public void SetData(MGChrParam prm){
		_deckId = prm.DeckID;
		_isEnemy = prm.IsEnemy;

		//子クラスのInit()
		this.Init();
	}

	protected virtual void Init(){
	}

	/// <summary>
	/// アニメーションを設定
	/// </summary>
	/// <param name="an">設定したいアニメーション</param>
	public void SetAnimation(MGDef.SPEED_ICON_ANIMATION an){
		// Only IDLE, START and NEXT are in the table; any other value throws KeyNotFoundException.
		_anim.Play(_animationTable[an]);
	}

	/// <summary>
	/// アニメーションをIDLEに戻す
	/// </summary>
	private void ResetAnimation(){
		SetAnimation(MGDef.SPEED_ICON_ANIMATION.IDLE);
	}

    /// <summary>
    /// This changes the id without calling Init, so the visuals stay those of the earlier unit
    /// until SetData runs again.
    /// </summary>
    public void SetDeckId(int id)
    {
        this._deckId = id;
    }
}
