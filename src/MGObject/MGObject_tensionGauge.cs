/*
 * Drives the tension gauge for one side of a battle. Point gains come from CalcuTurnPoint (25 per
 * turn), ReceiveDamagePoint (5 per hit) and AddPoint; each gain is multiplied under the GAUGE_UP
 * field effect and capped at 100. No gains are made during fever, and ResetPoint drops the value
 * to 0, or to 35 after a missed attack. Update moves a separate displayed value toward the real
 * one a step at a time. When the displayed value crosses 100 it switches the MAX animations,
 * sounds and the cross-fire effect on or off. The MAX loop sound is shared by the player and enemy
 * gauges, which MGManager.Page reaches as P_TensionGauge and E_TensionGauge.
 */
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

public class MGObject_tensionGauge : SACustomBehaviour
{

    /// <summary>
    /// 1ターンで上昇する量
    /// </summary>
    const int TURN_POINT = 25; //ゲージ上昇

    /// <summary>
    /// 被弾時に上昇する量
    /// </summary>
    const int RESERVE_DAMAGE_POINT = 5; //ゲージ上昇

    /// <summary>
    /// 予約可能できる最低値
    /// </summary>
    const int AVAILABLE_POINT = 100; //予約可能できる最低値

    const int ATTACK_MISS_POINT = 35;   // 攻撃ミスした場合

    const int FEVER_POINT = 100;    // フィーバー突入時

    [SerializeField]
    UISlider _slider = null;
    [SerializeField]
    ParticleSystem _effect = null;
    [SerializeField]
    UISprite _sprite = null;
    [SerializeField]
    Animator _maxGaugeAnim = null;
    [SerializeField]
    Animator _maxTextAnim = null;   // MAX時に表示するアニメ用オブジェクト
    [SerializeField]
    bool _isEnemy;

    [SerializeField]
    TweenColor _sprGaugeAdd; 

    [SerializeField]
    GameObject _fiverText = null;   // フィーバーテキスト

    [SerializeField]
    UILabel _maxText;   // MAX表示テキスト

    /// <summary>
    /// Value the slider shows. Update moves it toward _currentPoint so that the slider animates
    /// instead of jumping.
    /// </summary>
    int _displayPoint = 0;
    /// <summary>
    /// ゲージの現在値
    /// </summary>
    [SerializeField]
    int _currentPoint = 0;
    bool isMax;

    /// <summary>
    /// 現在値が予約可能かどうか
    /// </summary>
    public bool IsAvailable
    {
        // Reads the real value, not the displayed one, so the gauge can count as available while
        // the slider is still rising.
        get { return (_currentPoint >= AVAILABLE_POINT) ? true : false; }
    }

    public bool IsMax
    {
        get { return isMax; }
    }

    public int Point
    {
        get { return _currentPoint; }
    }

    /// <summary>
    /// Runs as a coroutine: the effect is stopped at once, then the slider is zeroed only after
    /// MGManager finishes initialising.
    /// </summary>
    System.Collections.IEnumerator Start()
    {
        if (_effect != null)
        {
            _effect.Stop();
        }

        // 初期化待ち
        while (!MGManager.InitEnd)
        {
            yield return 0;
        }

        _slider.value = 0;
    }

    /// <summary>
    /// Raises the point to at least 100 and never lowers it. Update then animates the slider up to
    /// MAX.
    /// </summary>
    public void SetFever()
    {
        if (_fiverText != null && !_fiverText.activeSelf)
            _fiverText.SetActive(true);

        if (_currentPoint < AVAILABLE_POINT)
            _currentPoint = AVAILABLE_POINT;
    }

    void Update()
    {
        if (!MGManager.InitEnd)
            return;

        if (MGManager.SaveManager.IsSaveLoading)
            return;

        if (MGManager.BattleInfo != null && MGManager.BattleInfo.GetIsTwice())
            _maxText.text = "200%";

        // The difference is taken before the displayed value moves. So the charge effect keeps
        // playing on every frame in which the display is still catching up.
        int diff = _currentPoint - _displayPoint;

        if (_displayPoint != _currentPoint) {           
            if (diff > 0) {
                // The gauge rises by 1 point per frame. Charging from 0 to 25 therefore takes 25
                // frames.
                _displayPoint = Mathf.Clamp(_displayPoint + 1, 0, _currentPoint);
            }
            else {
                // The gauge falls by 5 points per frame and never goes below the target. For
                // example, after ResetPoint(true) it goes 100, 95, …, 35 and stops after 13
                // frames.
                _displayPoint = Mathf.Clamp(_displayPoint - 5, _currentPoint, AVAILABLE_POINT);
            }

            // 100 points map to a slider value of 1.0.
            _slider.value = 0.01f * _displayPoint;
        }

        if(_effect != null){
            if (diff > 0)
            {
                _effect.Play();
            }
            else if (_effect.isPlaying)
            {
                _effect.Stop();
            }
        }

        // MAX follows the displayed value, so it turns on only when the animation reaches 100. The
        // isMax flag makes the on and off work run once per crossing.
        if (_displayPoint >= AVAILABLE_POINT)
        {
            if (!isMax)
            {
                _sprGaugeAdd.style = UITweener.Style.PingPong;
                _sprGaugeAdd.PlayForward();
                _maxGaugeAnim.gameObject.SetActive(true);
                _maxTextAnim.gameObject.SetActive(true);
				_maxGaugeAnim.Play("anMGObject_GaugeMAX", 0, 0);
				_maxTextAnim.Play("anMGObject_GaugeMAX_Text_In", 0, 0);
                MGManager.PlaySound("RES_ID_SE_BATTLE_UI_ASSAULTGAUGE_MAX");
                // This gauge's own isMax is still false at this point, so the shared loop sound
                // starts only when neither gauge was already at MAX.
                if (!MGManager.Page.E_TensionGauge.IsMax && !MGManager.Page.P_TensionGauge.IsMax)
                {
                    MGManager.PlaySound("RES_ID_SE_BATTLE_UI_ASSAULTGAUGE_MAX_FLAME_LOOP");
                }
                if (!_isEnemy)
                {
                    MGManager.Page._btCrossFireEffect.SetActive(true);
                }
                isMax = true;
            }
        }
        else
        {
            if(isMax)
            {
                _sprGaugeAdd.style = UITweener.Style.Once;
                _sprGaugeAdd.PlayForward();

                _maxGaugeAnim.gameObject.SetActive(false);
                _maxTextAnim.gameObject.SetActive(false);

                // The loop is stopped, with a 2-second fade, only when neither gauge's real value
                // is still 100 or more.
                if (!MGManager.Page.E_TensionGauge.IsAvailable && !MGManager.Page.P_TensionGauge.IsAvailable)
                {
                    SAAudioManager.Stop("RES_ID_SE_BATTLE_UI_ASSAULTGAUGE_MAX_FLAME_LOOP", false, 2f);
                }
                if (!_isEnemy)
                {
                    MGManager.Page._btCrossFireEffect.SetActive(false);
                }
                isMax = false;
            }
        }

    }

    /// <summary>
    /// Adds one turn's charge while the gauge is below 100. Under GAUGE_UP the charge is multiplied
    /// by the field value; with a value of 2, each turn adds 50, so 0 goes to 50 and then to 100.
    /// </summary>
    public void CalcuTurnPoint()
    {
        //フィーバー時はポイ殖えない
        if (MGManager.BattleInfo.GetIsFever()) { return; }

        if (_currentPoint < AVAILABLE_POINT)
        {
            // SE再生
            MGManager.PlaySound("RES_ID_SE_BATTLE_UI_ASSAULTGAUGE_CHARGE");

            // ターン毎の短期
            int chargePoint = TURN_POINT;
            switch (MGManager.BattleInfo.FieldEffect)
            {
                //フィールドによって積みゲージ効果UP
                case MGDef.FIELD_EFFECT.GAUGE_UP:
                    chargePoint *= MGManager.BattleData.BattleInfo.fieldInfo.FIELD_TYPE_VALUE;
                    break;
            }
            _currentPoint += chargePoint;

            // Caps the result so that an overshoot (for example 90 + 25) ends at exactly 100.
            if (_currentPoint > AVAILABLE_POINT)
			{
				_currentPoint = AVAILABLE_POINT;
			}
        }
    }

    /// <summary>
    /// 被弾時のポイント加算
    /// </summary>
    public void ReceiveDamagePoint()
    {
        //フィーバー時はポイ殖えない
        if (MGManager.BattleInfo.GetIsFever()) { return; }

        // Same flow as CalcuTurnPoint, using the per-hit amount of 5 and without a sound.
        if (_currentPoint < AVAILABLE_POINT)
        {
            int chargePoint = RESERVE_DAMAGE_POINT;

            switch (MGManager.BattleInfo.FieldEffect)
            {
                //フィールドによって積みゲージ効果UP
                case MGDef.FIELD_EFFECT.GAUGE_UP:
                    chargePoint *= MGManager.BattleData.BattleInfo.fieldInfo.FIELD_TYPE_VALUE;
                    break;
            }
            _currentPoint += chargePoint;

            if (_currentPoint > AVAILABLE_POINT)
            {
                _currentPoint = AVAILABLE_POINT;
            }
        }
    }

    /// <summary>
    /// Same flow as the other gain methods, using a caller-supplied amount. A negative value would
    /// lower the point, and it is still multiplied by the field value.
    /// </summary>
    public void AddPoint(int value)
    {
        //フィーバー時はポイ殖えない
        if (MGManager.BattleInfo.GetIsFever()) { return; }

        if (_currentPoint < AVAILABLE_POINT)
        {
            int chargePoint = value;
            switch (MGManager.BattleInfo.FieldEffect)
            {
                //フィールドによって積みゲージ効果UP
                case MGDef.FIELD_EFFECT.GAUGE_UP:
                    chargePoint *= MGManager.BattleData.BattleInfo.fieldInfo.FIELD_TYPE_VALUE;
                    break;
            }
            _currentPoint += chargePoint;

            if (_currentPoint > AVAILABLE_POINT)
            {
                _currentPoint = AVAILABLE_POINT;
            }
        }

    }

    /// <summary>
    /// Sets the value directly, with no fever check and no cap.
    /// </summary>
    public void SetPoint(int point)
    {
        _currentPoint = point;
    }

    public void ResetPoint(bool isAttackMiss = false)
    {
        //フィーバー時はポイリセットしない
        if (MGManager.BattleInfo.GetIsFever()) { return; }

        // A missed attack leaves 35 points instead of emptying the gauge.
        if (isAttackMiss)
        {
            SetPoint(ATTACK_MISS_POINT);
        }
        else
		{
			_currentPoint = 0;
		}

    }
}
