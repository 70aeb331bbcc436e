/// <summary>
/// スキルの静的ユーティリティクラス。
/// </summary>
public abstract class SkillUtility
{

	/// <summary>
	/// スキル情報を取得する。
	/// </summary>
	/// <param name="num">Number.</param>
	public static API_common.skillInfo getSkillInfoFromApplidataDB(int num)
	{
		// Looks up the master row whose "ID" column equals num as text. A missing row logs a
		// warning and still returns a default-filled skillInfo, so callers never receive null.
		ParsedInfo_TestSkillMaster _applidata = DataParser_TestSkillMaster.Instance.Parse(
			"ID",
			num.ToString()
		);
		API_common.skillInfo _apiData = new API_common.skillInfo();
		if (_applidata != null){
			_apiData.SKILL_GROUP_CODE = _applidata._id;
			_apiData.SKILL_NAME = _applidata._skill_name;
			_apiData.SKILL_DETAIL = _applidata._skill_detail;
			_apiData.SKILL_DIV = _applidata._skill_div;
			_apiData.CHARGE_COUNT = _applidata._charge_count;
			_apiData.START_TIMING_DIV = _applidata._timing_div;
			// A target code of 0 means no start target, and START_TARGET_INFO then keeps its
			// default.
			if (_applidata._target_code != 0){
				_apiData.START_TARGET_INFO = getSkillTargetInfoFromApplidataDB(_applidata._target_code);
			}
			_apiData.START_COUNT = _applidata._start_count;
			// Zero codes are skipped, so SKILL_EFFECT_INFO can be shorter than _skill_effect and
			// keeps the non-zero codes in their order.
			foreach (int _skillEffectCode in _applidata._skill_effect){
				if (_skillEffectCode != 0){
					_apiData.SKILL_EFFECT_INFO.Add(getSkillEffectInfoFromApplidataDB(_skillEffectCode));
				}
			}
		}
		else {
			AppDebug.LogWarning("AppliDataにないスキルを取得しようとしました：スキルID(" + num + ")");
		}
		return _apiData;
	}

	/// <summary>
	/// スキルエフェクトの情報を取得する。
	/// </summary>
	/// <param name="num">Number.</param>
	public static API_common.skillEffectInfo getSkillEffectInfoFromApplidataDB(int num) {
		ParsedInfo_TestSkillEffectMaster _applidata = DataParser_TestSkillEffectMaster.Instance.Parse(
			"ID",
			num.ToString()
		);
		API_common.skillEffectInfo _apiData = new API_common.skillEffectInfo();
		if (_applidata != null){
			_apiData.SKILL_EFFECT_CODE = _applidata._id;
			_apiData.SKILL_EFFECT_DIV = _applidata._skill_effect_div;
			_apiData.END_TIMING_DIV = _applidata._end_timing_div;
			_apiData.END_COUNT = _applidata._end_count;
			// As in the skill lookup, a code of 0 leaves the matching target info at its default.
			if (_applidata._skill_target_code != 0){
				_apiData.SKILL_TARGET_INFO = getSkillTargetInfoFromApplidataDB(_applidata._skill_target_code);
			}
			if (_applidata._reference_target_code != 0){
				_apiData.REFERENCE_TARGET_INFO = getSkillTargetInfoFromApplidataDB(_applidata._reference_target_code);
			}
			_apiData.ADD_DAMAGE = _applidata._add_damage;
			_apiData.DAMAGE_RATIO = _applidata._damage_ratio;
			_apiData.HIT_COUNT = _applidata._hit_count;
			// _param must hold at least five entries, or these reads throw.
			_apiData.PARAM_1 = _applidata._param[0];
			_apiData.PARAM_2 = _applidata._param[1];
			_apiData.PARAM_3 = _applidata._param[2];
			_apiData.PARAM_4 = _applidata._param[3];
			_apiData.PARAM_5 = _applidata._param[4];
		}
		else {
			AppDebug.LogWarning("AppliDataにないスキルエフェクトを取得しようとしました：スキルエフェクトID(" + num + ")");
		}
		return _apiData;
	}

	/// <summary>
	/// スキルの対象の情報を取得する。
	/// </summary>
	/// <param name="num">Number.</param>
	static API_common.skillTargetInfo getSkillTargetInfoFromApplidataDB(int num) {
		// Same rule as the other lookups: a missing row logs a warning and returns a
		// default-filled object.
		ParsedInfo_TestTargetMaster _applidata = DataParser_TestTargetMaster.Instance.Parse(
			"ID",
			num.ToString()
		);
		API_common.skillTargetInfo _apiData = new API_common.skillTargetInfo();
		if (_applidata != null) {
			_apiData.SKILL_TARGET_CODE = _applidata._id;
			_apiData.TARGET_DIV = _applidata._target_div;
			_apiData.TARGET_COUNT = _applidata._target_count;
			_apiData.TARGET_AREA_DIV = _applidata._target_area_div;
			_apiData.SORT_DIV = _applidata._sort_div;
			_apiData.EXTENTION_VALUE = _applidata._extention_value;
		}
		else {
			AppDebug.LogWarning("AppliDataにないターゲットインフォを取得しようとしました：ターゲットインフォID(" + num + ")");
		}
		return _apiData;
	}

}
