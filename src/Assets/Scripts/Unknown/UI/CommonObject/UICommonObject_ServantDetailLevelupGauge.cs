/*
 * Animates an exp gauge from a before value to an after value, crossing at most one level up, with
 * a particle marking the fill point. SetUp maps both levels' exp onto one cumulative axis and
 * reports the starting state through the update callback. Play then tweens along that axis and
 * converts each value back to progress within the current level. The update callback receives a
 * level-up flag, the level, and the gauge's current and maximum exp, and the delete callback runs
 * when the animation ends.
 */
using UnityEngine;
using System;
using WeldaNex;
using UniRx;

public class UICommonObject_ServantDetailLevelupGauge : SACustomBehaviour
{
	[SerializeField] private GameObject _objGaugeParticle;

	[SerializeField] private UISprite _spriteGauge;

	private bool _isAnimation = false;
	public bool IsAnimation { get { return _isAnimation; } }
	
	private int _gaugeWidth = 0;
	private bool _isEndAnimation = false;
	
	private int _beforeLevel = 0;
	private int _afterLevel = 0;
	private int _maxLevel = 0;
	
	private int _currentLevel = 0;
	/// <summary>
	/// Exp on the cumulative axis. The before range runs from 0 to beforeRequireExp. The after
	/// range starts where the before range ends on a level up, or at 0 otherwise.
	/// </summary>
	private int _totalGaugeBeforeMinExp = 0;
	private int _totalGaugeBeforeMaxExp = 0;
	private int _totalGaugeBeforeExp = 0;
	
	private int _totalGaugeAfterMinExp = 0;
	private int _totalGaugeAfterMaxExp = 0;
	private int _totalGaugeAfterExp = 0;

	private System.Action<bool, int, int ,int> _updateCallback = null;
	private System.Action _deleteCallback = null;
	
	public void SetUp(int beforeLevel, int nextLevel, int maxLevel, int beforeExp, int beforeRequireExp, int afterExp, int afterRequireExp, bool isEndAnimation, System.Action<bool, int, int ,int> updateCallback = null, System.Action deleteCallback = null) {
		
		_beforeLevel = beforeLevel;
		_maxLevel = maxLevel;
		_isEndAnimation = isEndAnimation;
		_gaugeWidth = _spriteGauge.width;
		_updateCallback = updateCallback;
		_deleteCallback = deleteCallback;
		
		bool isLevelUp = (beforeLevel < nextLevel);
		
		_totalGaugeBeforeMinExp = 0;
		_totalGaugeBeforeMaxExp = beforeRequireExp;
		_totalGaugeBeforeExp = _totalGaugeBeforeMinExp + beforeExp;
		
		// Example with a level up: beforeExp 60 of 100 and afterExp 20 of 150 give a before range
		// of 0..100 at 60 and an after range of 100..250 at 120. Without a level up, both ranges
		// start at 0.
		_totalGaugeAfterMinExp = (isLevelUp)? _totalGaugeBeforeMaxExp : _totalGaugeBeforeMinExp;
		_totalGaugeAfterMaxExp = _totalGaugeAfterMinExp + afterRequireExp;
		_totalGaugeAfterExp = _totalGaugeAfterMinExp + afterExp;

		AppDebug.Log("_totalGaugeBeforeMinExp = " + _totalGaugeBeforeMinExp);
		AppDebug.Log("_totalGaugeBeforeMaxExp = " + _totalGaugeBeforeMaxExp);
		AppDebug.Log("_totalGaugeBeforeExp = " + _totalGaugeBeforeExp);
		AppDebug.Log("_totalGaugeAfterMinExp = " + _totalGaugeAfterMinExp);
		AppDebug.Log("_totalGaugeAfterMaxExp = " + _totalGaugeAfterMaxExp);
		AppDebug.Log("_totalGaugeAfterExp = " + _totalGaugeAfterExp);
		
		_currentLevel = _beforeLevel;
		// The start ratio, 60 / 100 = 0.6 in the example, places the particle along the gauge
		// width.
		float beforeRatio = (float)_totalGaugeBeforeExp / (float)_totalGaugeBeforeMaxExp;
		
		if(_objGaugeParticle != null)
		{
			_objGaugeParticle.transform.localPosition = new Vector3(_gaugeWidth * beforeRatio, 0, 0);
		}

		if(_updateCallback != null)
			_updateCallback(false, _currentLevel, _totalGaugeBeforeExp, _totalGaugeBeforeMaxExp);
	}
	
	public void Play() {
		
		// When exp does not change, the tween, sound and particle are skipped and the animation
		// ends at once, still calling the delete callback.
		if (_totalGaugeBeforeExp == _totalGaugeAfterExp) {
			EndLevelupGaugeAnime();
			return;
		}
		SAAudioManager.Play( "RES_ID_SE_UI_VALUEADD" , false, 2f );
		
		_isAnimation = true;
		
		if(_objGaugeParticle != null)
		{
			_objGaugeParticle.SetActive(true);
			_objGaugeParticle.GetComponent<ParticleSystem>().Play();
		}
		
		bool isLevelUp = false;
		
		// The duration is the distance measured in before-gauge lengths: (120 - 60) / 100 = 0.6 in
		// the example.
		float tweenDuration = (float)(_totalGaugeAfterExp - _totalGaugeBeforeExp)/ (float)_totalGaugeBeforeMaxExp;
		
		AppDebug.Log("_totalGaugeBeforeExp = " + _totalGaugeBeforeExp + " <<<<<<<<<<<<<<<<<<");
		AppDebug.Log("_totalGaugeAfterExp = " + _totalGaugeAfterExp + " <<<<<<<<<<<<<<<<<<");
		
		ObservableTweener.FloatTweener(_totalGaugeBeforeExp, _totalGaugeAfterExp, tweenDuration, SATweenCalculator.EaseType.linear).Subscribe(val => {
			
			int currentExp = 0;
			int maxGaugeExp = 0;
			
			// isLevelUp is captured by the closure and flips only once, so the level-up callback
			// fires a single time per Play.
			if(!isLevelUp)
			{
				currentExp = (int)val;
				maxGaugeExp = _totalGaugeBeforeMaxExp;
				
				// Crossing the before maximum raises the level. When _afterLevel is below
				// _maxLevel, the value is rebased onto the after range, so val 110 becomes 10 of
				// 150.
				if(val >= _totalGaugeBeforeMaxExp)
				{
					_currentLevel++;
					
					if(_afterLevel < _maxLevel)
					{
						currentExp = (int)(val - _totalGaugeAfterMinExp);
						maxGaugeExp = _totalGaugeAfterMaxExp - _totalGaugeAfterMinExp;
					}
					
					if(_updateCallback != null)
						_updateCallback(true, _currentLevel, currentExp, maxGaugeExp);
						
					isLevelUp = true;
				}
			}
			else
			{
				// After the level up, every value is read inside the after range.
				currentExp = (int)(val - _totalGaugeAfterMinExp);
				maxGaugeExp = _totalGaugeAfterMaxExp - _totalGaugeAfterMinExp;
			}
				
			float ratio = (float)currentExp / (float)maxGaugeExp;
			
			if(_objGaugeParticle != null)
				_objGaugeParticle.transform.localPosition = new Vector3(_gaugeWidth * ratio, 0, 0);
				
			if(_updateCallback != null)
				_updateCallback(false, _currentLevel, currentExp, maxGaugeExp);
			
			// The end is detected by exact equality with the target, so this relies on the tweener
			// emitting the target value itself.
			if(val == _totalGaugeAfterExp)
			{
				EndLevelupGaugeAnime();
			}
		});
	}
	
	void Update() {
	}
	
	/// <summary>
	/// Stops particle emission without deactivating the object; setParticleObjActive controls its
	/// visibility.
	/// </summary>
	public void EndLevelupGaugeAnime(){
		AppDebug.Log("EndLevelupGaugeAnime()");
		_isAnimation = false;
		
		if(_objGaugeParticle != null)
		{
			_objGaugeParticle.GetComponent<ParticleSystem>().Stop();
		}
		
		if(_deleteCallback != null)
		{
			_deleteCallback();
		}
	}
	
	public void setParticleObjActive(bool isActive)
	{
		if(_objGaugeParticle != null)
		{
			_objGaugeParticle.SetActive(isActive);
		}
	}
}
