/*
 * Each frame, once the manager has finished initialising and the page allows 3D touch, this script
 * records the panel where a touch started and which board it was on, then times the press. If the
 * touch is released within timeLimit seconds on the same panel, it opens, switches or closes the
 * skill detail for the character on that panel. Longer presses are dropped at release.
 * touchTimeReset clears the touch state for the next touch.
 */
using UnityEngine;

public class MG3DUnitToucher : MonoBehaviour {
	int				touchPanel = -1;				/* 右ボタン開始位置ｉｎｄｅｘ */
	int				separatePanel = -1;				/* 解除位置ｉｎｄｅｘ */
	float			timeNow;						/* 押下時間計測 */
	bool			touchPanelIsEnemy;				/* 押されたユニットは敵か	 */
	public	bool	isTouchCharaIconDetail;			/* detail出た時、		 */
	float			timeLimit	= 0.3f;	/* 時間制限 */
	void Update () {
		if ( MGManager.InitEnd ) {
			if ( !MGManager.Page.IsCan3DTouch ) {
				return;
			}
			int		push	= MGManager.StageInfo.getTouchStartPanelIndex( true );			// 敵盤
			int		fade    = MGManager.StageInfo.getTouchStartPanelIndex( false );			// 自盤
			if ( push != -1 ) {
				touchPanel = push;
				touchPanelIsEnemy = true;
			}
			// This check comes after the enemy board, so a touch reported on both boards counts as
			// being on the own board.
			if ( fade != -1 ) {
				touchPanel = fade;
				touchPanelIsEnemy = false;
			}
			// プッシュ時
			if ( touchPanel == -1 ) {
				// With no touch in progress, a mouse-button release closes a detail that this
				// script opened.
				if ( isTouchCharaIconDetail ) {
					if ( MGManager.Page.GetDetailActive() )	{
						//	detailが出た
						if ( Input.GetMouseButtonUp( 0 )) {
							// detail閉じる
							isTouchCharaIconDetail = false;
							MGManager.Page.DeleteSkillDetail(); 
						}
					}
				}
				return;
			}
			// プッシュ中
			else if ( timeNow < timeLimit ) {
				// プッシュ中
				timeNow += Time.deltaTime;
				// リリース時
				if ( MGManager.StageInfo.isTouchEndTiming()) {
					// リリースの受取を行う
					separatePanel = MGManager.StageInfo.getTouchEndPanelIndex();
					// The tap counts only if the release lands on the start panel. Otherwise the
					// state is simply reset below.
					if ( touchPanel == separatePanel ) {
						int chrId = MGManager.StageInfo.getCharaID( touchPanel, touchPanelIsEnemy ); 
						MGChrParam param = MGManager.BattleInfo.getFieldChrParam( chrId, touchPanelIsEnemy ); 
						if ( param != null ) {
							// Tapping the character whose detail is already shown closes it
							// instead of opening it again.
							if ( MGManager.Page.GetEqualDetail( param )) {
								// 同じ人　削除
								MGManager.Page.DeleteSkillDetail();
							} else {
								isTouchCharaIconDetail = true;
								if( param.IsEnemy ){
									MGManager.PlaySound( "RES_ID_SE_UI_BUTTON_SELECTING" ); // 敵タップした
								}
								MGManager.Page.SetSkillDetail( param );
							}
						} else if ( MGManager.Page.GetDetailActive()) {
							// 間違ったところの指離しでdetail呼ばない
							isTouchCharaIconDetail = false;
							MGManager.Page.DeleteSkillDetail();
						}
					}
					// The state is reset after every release within the time limit, whether or not
					// it was a valid tap.
					touchTimeReset();
				}
			}
			else {
				// 時間制限超えたら全部リセット
				if ( MGManager.StageInfo.isTouchEndTiming()) {
					// For example, a 0.4 s hold passes 0.3 s, so its release lands here and only
					// resets the state.
					touchTimeReset();
				}
			}
		}
	}
	public void touchTimeReset() {
		touchPanel					= -1;
		separatePanel				= -1;
		timeNow						=  0;
	}
}
