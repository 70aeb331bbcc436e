/*
 * Shows the current stage's title and a turn counter as "current/limit". The text is refreshed
 * whenever a new non-null stage info is assigned.
 */
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIObject_ProgressStageInfoView : AppCustomBehaviour
{
    [SerializeField]
    private UILabel _titleLabel;
    [SerializeField]
    private UILabel _turnNumLabel;
    private ReactiveProperty<StageProgressInfo.ProgressStageInfo> _stageInfoProperty = new ReactiveProperty<StageProgressInfo.ProgressStageInfo>();
    public StageProgressInfo.ProgressStageInfo StageInfo { get { return _stageInfoProperty.Value; }  set { _stageInfoProperty.Value = value; } }

    void Start()
    {
        _stageInfoProperty
        .WhereNotNull()
        .Subscribe(stageInfo =>
        {
            _titleLabel.text = stageInfo.SelectedStageInfo.Title;
            // A limit of 0 means no limit: NowTurn 3 with LimitTurn 0 shows "3/∞", and with
            // LimitTurn 10 shows "3/10".
            _turnNumLabel.text = stageInfo.NowTurn.ToString() + "/" + (stageInfo.LimitTurn == 0 ? "∞" : stageInfo.LimitTurn.ToString());
        });
    }
}
