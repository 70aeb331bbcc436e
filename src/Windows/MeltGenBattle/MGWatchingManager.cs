/*
 * Rebuilds a battle for replay viewing from server battle logs. The constructor parses both sides'
 * logs into per-turn WatchingInputData lists, indexed by turn. It then places the player's
 * characters using the first logged entry. Each turn, getData fetches a side's entry and
 * applytData writes its choice into the live input and swaps in the logged reserves. IsCount tells
 * callers whether both sides still have an entry for the current turn. A per-turn applause counter
 * is also kept.
 */
using System.Collections.Generic;
using AppDebug = WeldaNex.SADebug;

public class MGWatchingManager{
    public class WatchingInputData{
        //MGInputData
        public MGManager.InputData _inputData;
        //思考時間
        public float _thinkTime;
        //選択肢の後に左から9マスのインデックス
        public List<int> _positionList = new List<int>();
        //選択肢の後に控えのインデックス
        public List<int> _reserveList = new List<int>();
        
        //コンストラクタ
        public WatchingInputData(MGManager.InputData input , List<int> positionList ,List<int> reserveList ,float time){
            _inputData = input;
            _positionList = positionList;
            _reserveList = reserveList;
            _thinkTime = time;
        }

        /// <summary>
        /// Only the given side's fields are copied, so the other side's values already in input are
        /// left untouched.
        /// </summary>
        public void applytData(MGManager.InputData input, bool isEnemy){
            //入力情報
            if(isEnemy){
                input._enemyId = _inputData._enemyId;
                input._enemyPanelID = _inputData._enemyPanelID;
                input._cfEnemyToPlayerPanelID = _inputData._cfEnemyToPlayerPanelID;
                input._noEnemyMove = _inputData._noEnemyMove;
            }else{
                input._playerId = _inputData._playerId;
                input._playerPanelID = _inputData._playerPanelID;
                input._cfPlayerToEnemyPanelID  = _inputData._cfPlayerToEnemyPanelID;
                input._noMove = _inputData._noMove;
            }

            //予備情報の差し替え
            List<MGChrParam> reserveList;
            if(isEnemy){
                reserveList = MGManager.BattleInfo.ReserveEnemies;
            }else{
                reserveList = MGManager.BattleInfo.ReservePlayers;
            }
            //予備情報の差し替え
            for(int i = 0; i < reserveList.Count ; i++){
                MGManager.BattleInfo.ReplacementChrList(reserveList[i].DeckID, _reserveList[i], isEnemy);
            }
        }
    }

    //振り返りで使用するプロパティ
    private bool _isTimeSkip;
    public bool IsTimeSkip { get{ return _isTimeSkip; } }
    /// <summary>
    /// Both lists are indexed by turn, so a turn count of 3 needs at least four entries on each
    /// side before getData(3, ...) is safe.
    /// </summary>
    public bool IsCount { get{return _playerInputDataList.Count > MGManager.BattleInfo.TurnCount && _enemyInputDataList.Count > MGManager.BattleInfo.TurnCount;}}
    List<WatchingInputData> _playerInputDataList = new List<WatchingInputData>();
    List<WatchingInputData> _enemyInputDataList = new List<WatchingInputData>();

    //拍手用
    int _applauseCount;
    Dictionary<int, int> _applauseCountDic = new Dictionary<int, int>();
    public Dictionary<int, int> ApplauseCountDic { get{return _applauseCountDic; } }

    //コンストラクタ
    public MGWatchingManager(){
        //BattleLogパース
        ParseBattleLogData(MGManager.BattleData.BattleInfo.myBattleLog , false);
        ParseBattleLogData(MGManager.BattleData.BattleInfo.enemyBattleLog , true);
        //開始ポジションの設定
        var playerStartLogDic = getFirstPositionDic( _playerInputDataList[0]._positionList);
        var playerReserveLogDic = getFirstPositionDic( _playerInputDataList[0]._reserveList, true);
        
        foreach(KeyValuePair<int , int> log in playerReserveLogDic){
            // Board cells map to 0..8 and reserves to negative slots, so both fit in one
            // dictionary; a deck ID present in both lists would make Add throw.
            playerStartLogDic.Add(log.Key ,log.Value);
        }

        MGManager.BattleData.SetCharacter( playerStartLogDic, -1 );
    }

    public void ParseBattleLogData(List<API_common.battleLog> logList, bool isEnemy){
           
        foreach(API_common.battleLog log in logList){
            var input = new MGManager.InputData();
            //クロスファイアマスを記録する
            if(log.FORECAST_FLG != 0){
                if(isEnemy){
                    input.SetEnemyCrossFirePanel( log.F_POSITION_CODE );
                }else{
                    input.SetCrossFirePanel( log.F_POSITION_CODE );
                }
            }
            //指した場所をログから判定
            var positionCodeList = new List<int>(){
            log.POSITION_CODE_0, log.POSITION_CODE_1, log.POSITION_CODE_2,
            log.POSITION_CODE_3, log.POSITION_CODE_4, log.POSITION_CODE_5,
            log.POSITION_CODE_6, log.POSITION_CODE_7, log.POSITION_CODE_8
            };

            //適さなかった、又はスキップした時に指す場所なし。
            if( log.DECK_ORDER == 0 || log.SKIP_FLG > 0 ){
                input.setNoMove();
            }else{
                for(int i = 0; i < positionCodeList.Count; i++){
                    if(positionCodeList[i] == log.DECK_ORDER ){
                            if(isEnemy){
                                input.SetEnemyData(log.DECK_ORDER , i);
                            }else{
                                input.SetData(log.DECK_ORDER, i);
                            }
                    }
                }   
            }

            //予備情報をリストにまとめた物をサーバーのJSONからパースする
            var reserveCodeList = new List<int>(){
            log.RESERVE_CODE_1, log.RESERVE_CODE_2, log.RESERVE_CODE_3,
            log.RESERVE_CODE_4, log.RESERVE_CODE_5, log.RESERVE_CODE_6
            };

            //敵と自分でできたリストを分ける
            if(isEnemy){
                _enemyInputDataList.Add( new WatchingInputData( input , positionCodeList , reserveCodeList, log.THINK_SECONDS));
            }else {
                _playerInputDataList.Add( new WatchingInputData( input , positionCodeList , reserveCodeList, log.THINK_SECONDS));
            }
        }
    }

    //ターンと敵か味方から入力データを取得
    public WatchingInputData getData(int turn ,bool isEnemy){
        if(isEnemy){
            return _enemyInputDataList[turn];
        }else {
            return _playerInputDataList[turn];
        }
    }

    //指定のリストからDictを作成する
    public Dictionary<int,int> getFirstPositionDic( List<int> positionList , bool isReserve = false){
        var dic = new Dictionary<int,int>();
        for(int i = 0; i < positionList.Count ; i++){
            //デッキIDが指定されてたらIndexとともにディクショナリに入れる
            if(positionList[i] > 0){
                //予備ならマイナスの値にする
                if( isReserve ){
                    dic.Add(positionList[i], -(i+1));   //Indexを+1してマイナスにする
                }else{
                    dic.Add(positionList[i], i);        //マスの左手からIndexが割り当てられているのでそのまま入れる
                }
            }
        }

        return dic;
    }

    public void SwitchIsTimeSkip() {
        _isTimeSkip = !_isTimeSkip;
    }

    //拍手の使用回数を+1
    public void AddApplause() {
        _applauseCount++;
    }

    //拍手の使用回数をリストに入れて拍手回数を初期化
    public void SetListApplause() {
        // Only the first recording for a turn is kept, but the counter is reset in every case, so
        // applause added after that recording is dropped.
        if ( !_applauseCountDic.ContainsKey(MGManager.BattleInfo.TurnCount) ) {
            _applauseCountDic.Add(MGManager.BattleInfo.TurnCount, _applauseCount);
        }
        _applauseCount = 0;
    }
}
