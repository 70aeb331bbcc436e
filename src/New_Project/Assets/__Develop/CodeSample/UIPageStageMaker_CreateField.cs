/*
 * Builds the stage maker step where the player picks a battle background, a field effect and a
 * turn limit. UIInit first makes sure _stageInfo exists, fetching edit info when none was given.
 * It then loads the cell prefab and thumbnails, creates one background cell per entry, fetches the
 * unit list in pages if it is not cached yet, and finally shows the current selections on the
 * buttons. UIButtonClicked handles navigation and writes each selection straight into _stageInfo.
 * CreateLoadSequence chains a settings request to the paged fetch in CreateGetUnitListObservable,
 * which merges the pages back into one result in offset order.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using WeldaNex;
using SA.Common.Pattern;

public class UIPageStageMaker_CreateField : UIPageStageMaker_CreateBase
{

    private const string RES_ID_UIOBJECT_STAGEMAKERFIELDCELL = "RES_ID_UIOBJECT_STAGEMAKERFIELDCELL";

    [SerializeField]
    private UIGrid _backGroundRoot = null;

    [UnityEngine.SerializeField]
    private UIPanel            _panel = null;

    [UnityEngine.SerializeField]
    private UICenterOnChild            _center = null;

	[SerializeField]
	private List<UIObject_StageMakerButton> _fieldEffectList = new List<UIObject_StageMakerButton>();

	[SerializeField]
	private List<UIObject_StageMakerButton> _fieldTurnList = new List<UIObject_StageMakerButton>();

	private List<UIObject_StageMakerFieldCell> _bgCellList = new List<UIObject_StageMakerFieldCell>();

	// API情報取得用
	private API_unit_getList.result getList_result = null;

	// API情報取得用
	private API_unit_getListSetting.result getListSetting_result = null;

	IDisposable disposable;

	protected override IEnumerator UIInit()
	{
		// The base coroutine runs to completion before _stageInfo is tested, and every later step
		// reads _stageInfo.
		yield return StartCoroutine(base.UIInit());

        // ステージ情報取得
        if (_stageInfo == null){
            // With no stage info yet, edit info for _sender.StageId is requested, and the callback
            // wraps the result in a new CreateStageInfo.
            LoadSequenceHandler loadSequence = new LoadSequenceHandler(ContentRoot,
                                                   new WebAPICallHandler<API_maker_getEditInfo.result>(new Dictionary<string, string>(){
                                                        {"stage_code"  , _sender.StageId.ToString()},
                                                        }, (result) => {
                                                            _stageInfo = new CreateStageInfo(result);
                                                            },
                                                            ContentRoot));

            yield return loadSequence.AsObservable().ToAwaitableEnumerator();
        }

        // ステージ情報が取得されるまで待つ
        yield return new WaitWhile(()=>{return _stageInfo == null;});

        // The prefab and every "RES_ID_I" + FILE_PATH + "_THUMB" sprite are requested together, so
        // the single IsLoadEnd wait below covers all the Get calls that follow.
        Loader.Request<GameObject>(RES_ID_UIOBJECT_STAGEMAKERFIELDCELL);
        // リソースのリクエスト
        foreach (API_maker_getEditInfo.backgroundInfo info in _stageInfo.EditInfo.backgroundList){
            Loader.Request<WeldaNex.SAResourceManager.SpritePair>("RES_ID_I" + info.FILE_PATH + "_THUMB");
        }

        yield return new WaitWhile(()=>{return Loader.IsLoadEnd == false;});

        // フィールドオブジェクトの生成
        foreach (API_maker_getEditInfo.backgroundInfo info in _stageInfo.EditInfo.backgroundList) {
            // Cells are created in backgroundList order, so _bgCellList[0] is the first background
            // returned by the API, and that cell serves as the default below.
            GameObject gm = SACustomBehaviour.CreateWork(Loader.Get<GameObject>(RES_ID_UIOBJECT_STAGEMAKERFIELDCELL),
                                                          _backGroundRoot.transform);
            UIObject_StageMakerFieldCell cell = gm.GetComponent<UIObject_StageMakerFieldCell>();

            cell.BackGroundCode = info.BACKGROUND_CODE;
            cell.SetLimitedFlg(info.LIMITED_FLG > 0);

            _bgCellList.Add(cell);

            Loader.Get<WeldaNex.SAResourceManager.SpritePair>("RES_ID_I" + info.FILE_PATH + "_THUMB").SetSprite(cell.FieldSprite);
        }

        // repositionNow asks the grid to lay out the new cells, and yield return 0 waits one frame
        // before continuing.
        _backGroundRoot.repositionNow = true;
        yield return 0;


        // ユニット情報取得
		if( disposable == null && _stageInfo.UnitInfo == null)
		{
			// Unit data is fetched only when _stageInfo has none and no fetch is running; the
			// DispRoot tweener plays "show" for the duration, and the subscriber clears
			// disposable, stores the result and plays "hide".
			var tw = GameObject.Find("DispRoot").GetComponent<Tweener>();
			tw.Play("show");
			disposable = CreateLoadSequence()
				.Subscribe((_)=>{
					disposable = null;
					_stageInfo.UnitInfo = getList_result;
					tw.Play("hide");
				});
			// The wait ends as soon as getList_result is set inside the sequence, which can be
			// before the subscriber copies it into _stageInfo.UnitInfo.
			yield return new WaitWhile(()=>{return getList_result == null;});
		}

		// フィールドFieldEffect初期値を反映
		_fieldEffectList[_stageInfo.FieldEffect].GetValueButtonOn();

		// フィールドTURN初期値を反映
		_fieldTurnList[_stageInfo.FieldTurn].GetValueButtonOn();

        // 背景情報もなかったら選択状態に
        if( _stageInfo.BackGroudId == 0)
        {
            // A BackGroudId of 0 means no background is chosen, so the first cell is selected and
            // its code stored; this needs backgroundList to have at least one entry.
            _bgCellList[0].SetButtonEnable(true);
            _stageInfo.BackGroudId = _bgCellList[0].BackGroundCode;
        }
        // 背景情報が有ったら
        else
        {
            // Only the cell whose code matches the saved id is enabled, and the centering scroll
            // moves to it; if no code matches, no cell is highlighted and nothing is centered.
            _bgCellList.ForEach(a => {
                a.SetButtonEnable(a.BackGroundCode == _stageInfo.BackGroudId);
                if (a.BackGroundCode == _stageInfo.BackGroudId) {
                    _center.CenterOn(a.gameObject.transform);
                }
            });
        }
    }

	/// <summary>
	/// Plays the button sound, then dispatches on the button's GameObject name; page changes wait
	/// in waitConditionsComplete until the content root is idle and this page is current.
	/// </summary>
	protected override void UIButtonClicked (UIButton btn)
	{
        SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);

        switch (btn.name){
        case "BackButton":
			// Only a "yes" answer returns to STEP0, and it passes no Sender, so the stage being
			// edited is not carried over.
			Action<bool> action = (isYes) => {
				if( isYes)
				{
					// ステータス判定
					SAUtility.waitConditionsComplete(
						() => ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
						() => {
							ContentRoot.PageOpen(UIPageStageMaker_CreateBase.StepDic[STEP.STEP0]);
						});
				}
			};

			UIPageCommon_YesNoDialog.openDialog(ContentRoot, "確 認", "作成中のステージは保存されません。\nトップへ移動しますか？",
															 string.Empty, action, string.Empty, string.Empty);

            break;
        case "NextButton":
			// ステータス判定
			SAUtility.waitConditionsComplete(
				() => ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
				() => {
					// Moving forward hands the same _stageInfo to STEP2 with TRANSITION.START.
					_endTransition = TRANSITION.NEXT;
					ContentRoot.PageOpen(UIPageStageMaker_CreateBase.StepDic[STEP.STEP2], new Sender(){Transition = TRANSITION.START, StageInfo = _stageInfo});
				});
            break;
		case "InfoButton":
			UIPageCommon_OkDialog.openDialog(ContentRoot, "フィールドを選択", "バトル背景とルールを選択します。\n背景は好みに合わせて選びましょう！", false, null, string.Empty);
			break;
        default:
            break;
        }

		// 発生したボタンがFieldEffect切り替えボタンだった際
		if( btn.name.Contains("FieldEffectButton")){
			// The effect buttons act as a radio group: the pressed one turns on and its value
			// becomes FieldEffect, and every other one is turned off.
			_fieldEffectList.ForEach(a => {
				if( btn == a.Button){
					_stageInfo.FieldEffect = a.GetValueButtonOn();
				}else{
					a.SetButtonOff();
				}
			});
		}

		// 発生したボタンがTURN切り替えボタンだった際
		if( btn.name.Contains("TurnButton")){
			// The turn buttons follow the same radio-group rule, with the value going to
			// FieldTurn.
			_fieldTurnList.ForEach(a => {
				if( btn == a.Button){
					_stageInfo.FieldTurn = a.GetValueButtonOn();
				}else{
					a.SetButtonOff();
				}
			});
		}

        // 発生したボタンが背景切り替えボタンだった際
        if (btn.name.Contains("UIObject_StageMakerFieldCell")){
            // The clicked cell's code becomes BackGroudId, and every cell is enabled or disabled
            // according to whether its code matches.
            UIObject_StageMakerFieldCell cell = btn.GetComponent<UIObject_StageMakerFieldCell>();
            _stageInfo.BackGroudId = cell.BackGroundCode;
            _bgCellList.ForEach(a =>{
                a.SetButtonEnable(cell.BackGroundCode == a.BackGroundCode);
            });
        }
	}

    /// <summary>
    /// Defer makes each subscription clear both results and send fresh requests; the settings call
    /// retries on error, and its total and getNum then drive the paged fetch through SelectMany,
    /// whose merged result lands in getList_result before a single Unit is emitted.
    /// </summary>
    private IObservable<UniRx.Unit> CreateLoadSequence(){
		return Observable.Defer(()=>{

			// リスト情報の初期化
			getList_result = null;
			getListSetting_result = null;

			var listSetting = SAManagerBase<AppWWWManager>.Instance
				.callWebAPIAsObservable<API_unit_getListSetting.result>(new Dictionary<string, string>()
				                                                        {
					{"PostTime", System.DateTime.UtcNow.ToString()},
				}).OnErrorRetry().ForEachAsync(result => {
					getListSetting_result = result;
				});


			return listSetting.SelectMany(zipedValue => CreateGetUnitListObservable(getListSetting_result.total, getListSetting_result.getNum).ForEachAsync(result => {
					getList_result = result;
				})
			).AsUnitObservable();
		});
	}

	/// <summary>
	/// ユニット情報をgetNumずつ取得します
	/// </summary>
	/// <param name="total">トータル件数</param>
	/// <param name="getNum">1取得の件数</param>
	private IObservable<API_unit_getList.result> CreateGetUnitListObservable(int total, int getNum)
	{
		// The numbers from Range(1, total) are cut into groups of getNum, and each group's first
		// number becomes a request offset; if the range yields 1..25 and getNum is 10, requests go
		// out at offsets 1, 11 and 21, each with limit 10. Merge runs the requests concurrently
		// and ToArray waits for all of them. Sorting by offset restores page order, the totals are
		// summed and aryCharaInfo lists are concatenated.
		return EnumerableGenerator.Range(1, total)
			.Buffer(getNum)
				.Select(bufferedNum => bufferedNum.First())
			.Select(bufferOffset => SAManagerBase<AppWWWManager>.Instance
					.callWebAPIAsObservable<API_unit_getList.result>(new Dictionary<string, string>
                                                                     {
                                                                         {"item_gp", "5"},
	                                                                    {"offset", bufferOffset.ToString()},
	                                                                    {"limit", getNum.ToString()},
                                                                     {"param_div", "1"},
                })
				.OnErrorRetry()
				.Select(result => new {result = result, startNum = bufferOffset}))
			.Merge()
			.ToArray()
			.Select(array => array.OrderBy(info => info.startNum).Select(info => info.result))
				.Select(resultList => new API_unit_getList.result(){
					total = resultList.Sum(result => result.total),
					aryCharaInfo = resultList.SelectMany(result => result.aryCharaInfo).ToList()
			});
	}
}
