/*
 * Collects battle log entries for the current log turn and turns the characters involved into
 * resource and sprite names for display. The turn counter starts one past the last turn recorded
 * in the battle data. AddBattleLog appends entries, and CleanUpBattleLog empties the list and
 * advances the counter whenever the current turn differs from that first turn.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 戦闘ログに最低限必要な情報を保持しておくクラス
/// </summary>
public class MGBattleLogManager
{
    public class BattleLog
    {
        public bool _isEnemy;
        public bool _isGuardian;
        public string _triggerFilePath = string.Empty;
        public string _targetFilePath = string.Empty;
        public string _triggerFrameName = string.Empty;
        public string _targetFrameName = string.Empty;
        public string _logText = string.Empty;
        //ログ種別アイコンのスプライト名
        public string _logTypeIcon = string.Empty;

        /// <summary>
        /// Frame names combine side and hero flag: an enemy hero gives
        /// MaingameScreen_thumb_log_frame_02_01, and an allied non-hero gives ..._frame_01_02.
        /// </summary>
        public BattleLog(MGChrParam trigger, MGChrParam target, string log, LOG_TYPE type)
        {
            // Guardian entries skip the trigger, so _isEnemy stays false and the trigger path and
            // frame stay empty strings.
            _isGuardian = (type == LOG_TYPE.GUARDIAN);
            //ガーディアンガードの時はnullが入るのでパスする
            if (!_isGuardian && trigger != null)
            {
                _isEnemy = trigger.IsEnemy;

                _triggerFilePath = "RES_ID_" + trigger.ChrImgPath;
                _triggerFrameName =
                    "MaingameScreen_thumb_log_frame_0" + (trigger.IsEnemy ? "2" : "1") +
                    "_0" + (trigger.IsHero ? "1" : "2");
            }

            if (target != null)
            {
                _targetFilePath = "RES_ID_" + target.ChrImgPath;
                _targetFrameName =
                    "MaingameScreen_thumb_log_frame_0" + (target.IsEnemy ? "2" : "1") +
                    "_0" + (target.IsHero ? "1" : "2");
            }

            // The icon suffix is the enum's number: ATTACK (1) gives MaingameScreen_ico_log_01 and
            // RESERVE (7) gives ..._ico_log_07. NONE leaves the icon empty.
            if (type != LOG_TYPE.NONE)
                _logTypeIcon = "MaingameScreen_ico_log_0" + (int)type;

            _logText = log;
        }
    }
    
    private int _logTurn;
    private List<BattleLog> _battleLogList = new List<BattleLog>();
    public List<BattleLog> BattleLogList { get { return _battleLogList; } }

    public int LogTurn { get { return _logTurn; } }

    public MGBattleLogManager()
    {
        _logTurn = MGManager.BattleData.BattleInfo.lastTurn + 1;
    }

    /// <summary>
    /// 戦闘ログを追加する
    /// </summary>
    public void AddBattleLog(MGChrParam trigger, MGChrParam target, string log, LOG_TYPE type)
    {
        _battleLogList.Add(new BattleLog(trigger, target, log, type));
    }

    public void CleanUpBattleLog()
    {
        // On the turn right after the recorded last turn, the list is kept. On any other turn the
        // log is cleared and the log turn advances by one.
        if (MGManager.BattleInfo.TurnCount != MGManager.BattleData.BattleInfo.lastTurn + 1)
        {
            _battleLogList.Clear();
            _logTurn++;
        }
    }

    public enum LOG_TYPE
    {
        NONE = 0,   //無し
        ATTACK,   //攻撃
        DEAD,   //死亡
        AWAKE,   //アウェイク
        ABILITY,   //アビリティ
        CROSSFIRE,   //クロスファイア
        GUARDIAN,   //ガーディアン
        RESERVE,   //リザーブ
    };
}
