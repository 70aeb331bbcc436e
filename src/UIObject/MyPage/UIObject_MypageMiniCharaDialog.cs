/*
 * Shows a mini character's record in a dialog. SetData writes the battle totals, ratings, name,
 * star count and in-use state to labels, keeps the info and asks the attached mini character
 * manager to load its model and motion. ChangeName and ChangeUseFlg update both the kept info and
 * the display, so they rely on SetData having run. Start only waits, frame by frame, while the
 * manager is loading.
 */
using System;
using System.Collections;

using UnityEngine;

using WeldaNex;

using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public class UIObject_MypageMiniCharaDialog: AppCustomBehaviour 
{
    [SerializeField]
    UIButton _btnClose;

	[SerializeField]
	UIButton _btnNameChange;

	[SerializeField]
	UIButton _btnSetDiciple;

    [SerializeField]
    UIButton _btnTips;

	[SerializeField]
	UILabel _labelCurrentRating;

	[SerializeField]
	UILabel _labelBestRating;

	[SerializeField]
	UILabel _labelBattleResult;

	[SerializeField]
	UILabel _labelDecipleName;

    [SerializeField]
    UILabel _labelGetVm;

	[SerializeField]
	GameObject _goDeciple;

    [SerializeField]
    private UIObject_MypageMiniCharaDialog_MiniChar miniChrMng;

    API_user_mainPage.miniCharaInfo _miniCharaInfo;
	public API_user_mainPage.miniCharaInfo MiniCharaInfo{ get { return _miniCharaInfo; } }

    IEnumerator Start()
    {
        if (miniChrMng)
        {
            while (miniChrMng.IsLoading)
            {
                yield return 0;
            }
        }
    }

	public void SetData(API_user_mainPage.miniCharaInfo miniCharaInfo)
	{
		// The total includes draws: 3 wins, 2 losses and 1 draw give 6 games.
		int totalGameCount = miniCharaInfo.WIN_COUNT + miniCharaInfo.LOSE_COUNT + miniCharaInfo.DRAW_COUNT;

		_labelBattleResult.text = string.Format ("{0}戦 {1}勝 {2}敗 {3}引き分け",
			totalGameCount, miniCharaInfo.WIN_COUNT, miniCharaInfo.LOSE_COUNT, miniCharaInfo.DRAW_COUNT);

		// Ratings are held in tenths: 1234 is shown as 123.4.
		_labelBestRating.text = string.Format ("{0:f1}", (float)miniCharaInfo.BEST_RATING_VALUE * 0.1f);
		_labelCurrentRating.text = string.Format ("{0:f1}",(float)miniCharaInfo.RATING_VALUE * 0.1f);

		_labelDecipleName.text = string.IsNullOrEmpty (miniCharaInfo.CHARA_NAME) ? "未設定" : miniCharaInfo.CHARA_NAME;

		_labelGetVm.text = string.Format ("スター{0}個", miniCharaInfo.TOTAL_VM);

		// Only the in-use case changes the set button; otherwise its enabled state is left as it
		// was.
		if (miniCharaInfo.USE_FLG == 1) {
			_btnSetDiciple.isEnabled = false;
			_goDeciple.SetActive (true);
		} else {
			_goDeciple.SetActive (false);
		}

		_miniCharaInfo = miniCharaInfo;

        if (miniChrMng)
        {
            miniChrMng.loadMiniChara(miniCharaInfo.MASCOT_MOTION_FILE_PATH, miniCharaInfo.MASCOT_FILE_PATH);
        }
    }
    
	public void ChangeName(string name)
	{
		_miniCharaInfo.CHARA_NAME = name;
		_labelDecipleName.text = name;
	}

	public void ChangeUseFlg(bool useFlg)
	{
		_miniCharaInfo.USE_FLG = useFlg ? 1 : 0;

		_btnSetDiciple.isEnabled = !useFlg;
		_goDeciple.SetActive (useFlg);
	}

	//ミニキャラの表示切り替え
	public void displayMiniChara(bool isDisplay = true){
		//ミニキャラ生成の前の場合
		if (this.miniChrMng.playerCharaRoot != null) {
			// Before the character exists there is nothing to show or hide, and the request is
			// dropped rather than remembered.
			this.miniChrMng.playerCharaRoot.SetActive (isDisplay);
		}
	}
}
