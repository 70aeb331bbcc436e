/*
 * Shows one row of a character's level-up bonus list: the bonus granted at level index + 1, styled
 * by whether that level is already reached, is the next one, or comes later. A row whose index has
 * no LEVEL_UP_INFO entry hides itself.
 */
using UnityEngine;
using WeldaNex;

public class UICommonObject_ServantDetailSpCell : SACustomBehaviour
{
	private const float UI_ALPHA_ENABLE = 1f;
	private const float UI_ALPHA_DISABLE = 0.5f;
	private const float UI_ALPHA_CURRENT = 0.5f;
	
	[SerializeField] private UISprite _spriteIndex;
	[SerializeField] private UISprite _iconParam;
	[SerializeField] private UILabel _labelParam;
	[SerializeField] private UISprite _sprLearnd;     // 良いアイコン
	[SerializeField] private UISprite _sprNext;       // その右側アイコン
	[SerializeField] private UIWidget _wdjParam;      // レベルアップボーナス全体
	
	readonly private Color TEXT_COLOR_ENABLE = new Color(255f,181f,0f,255f) / 255f;
	readonly private Color TEXT_COLOR_DISABLE = new Color(255f,181f,0f,255f) / 255f;
	
	public void SetUp(ParsedData_ServantUniq charaInfo, int index) {
		
		if( index < charaInfo.LEVEL_UP_INFO.Count ) {
			API_common.levelUpInfo levelUpInfo = charaInfo.LEVEL_UP_INFO[index];
			int targetLevel = index + 1;
			
			// With charaInfo.LEVEL 3, the rows for levels 1 and 2 count as learned and the row for
			// level 3 as next. Later rows get neither mark.
			bool levelUpInfoisSelected = targetLevel < charaInfo.LEVEL;
			bool levelUpInfoisSelectable = targetLevel == charaInfo.LEVEL;
			// index 0 gives CharaFormationScreen_deco_release_01.
			_spriteIndex.spriteName = "CharaFormationScreen_deco_release_0" + targetLevel;
			
			// アイコンの変更
			if(0 < levelUpInfo.HP_PLUS) {
				// The icon follows the first positive bonus in HP, attack, speed order. If none is
				// positive, the icon keeps its previous sprite.
				_iconParam.spriteName = "CommonUI_deco_09"; // ＨＰ
			}else if(0 < levelUpInfo.ATTACK_PLUS) {
				_iconParam.spriteName = "CommonUI_deco_08"; // 巧
			}else if(0 < levelUpInfo.SPEED_PLUS) {
				_iconParam.spriteName = "CommonUI_deco_10"; // みのがし
			}
			
			// ボーナスの文言
			_labelParam.text = (0 < levelUpInfo.HP_PLUS) ? "HP+" + levelUpInfo.HP_PLUS + " " : string.Empty;
			_labelParam.text += (0 < levelUpInfo.ATTACK_PLUS) ? "ATK+" + levelUpInfo.ATTACK_PLUS + " " : string.Empty;
			// Every positive bonus is listed, and each is followed by a space except speed.
			// SPEED_PLUS is in tenths, so 5 appears as SPD+0.5.
			_labelParam.text += (0 < levelUpInfo.SPEED_PLUS) ? "SPD+" + (levelUpInfo.SPEED_PLUS * 0.1f).ToString("0.0") : string.Empty;
			_labelParam.color = (levelUpInfoisSelected) ? TEXT_COLOR_ENABLE : TEXT_COLOR_DISABLE;
			
			// ボーナス全体の透明度
			_wdjParam.alpha = (levelUpInfoisSelectable) ? 0.5f : (levelUpInfoisSelected) ? 1.0f : 0.5f;
			
			// 良いアイコンの設定
			_sprLearnd.gameObject.SetActive(levelUpInfoisSelected);
			// The whole bonus is fully opaque only for learned rows and half transparent
			// otherwise. The learned mark appears only on those rows.
			_sprLearnd.alpha = (levelUpInfoisSelected) ? 1f : 0.5f;
			
			// その他のアイコンの設定
			_sprNext.gameObject.SetActive(levelUpInfoisSelectable);
			
		} else {
			
			//パラメータを持たないオブジェクトを非表示にする
			this.gameObject.SetActive(false);
		}
	}
}
