/*
 * Persists and restores an in-progress quest battle through AppSaveData so it can be replayed
 * after a restart. The constructor has two modes. If battle info is supplied, a quest's ID, type
 * and starting positions are written and saved at once and nothing is loaded. Otherwise the stored
 * ID, type, positions and the numbered input and reserve entries are read back into queues. During
 * that replay, GetInputData/GetReserveData read the queue heads, RemoveInputData pops them in
 * lockstep and UpdateSaveLoadingGauge shows progress. Save stays disabled until the queues empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using WeldaNex;

public class MGSaveManager{

    [Serializable]
    public class PlayerPositionData{
        public List<int> deckIdList = new List<int>();
        public List<int> positionCodeList = new List<int>();

        //自分のDict情報をPositionDataに変換
        public void SetPositionData(){
            foreach(var dec in MGManager.BattleData.ChrDic){
                deckIdList.Add(dec.Key);
                positionCodeList.Add(dec.Value);
            } 
        }

        //自分の持つ情報をDict化
        public Dictionary<int,int> GetPositionData(){
            Dictionary<int,int> positionDic = new Dictionary<int,int>();
            for(int i = 0; i < deckIdList.Count; i++){
                // Dictionary.Add throws if the same deck ID appears twice in deckIdList.
                positionDic.Add(deckIdList[i], positionCodeList[i]);
            }
            return positionDic;
        }
    }

    //現在の予備情報保存用クラス
    [Serializable]
    public class PlayerReserveData{
        public List<int> reserveList = new List<int>(); 

        //引数に与えられた予備情報を自分に設定
        public void SetReserveData(List<MGChrParam> list){
            foreach(var chr in list){
                reserveList.Add(chr.DeckID);
            }
        }
    }

    /// <summary>
    /// Each key string below is combined with an index for the input and reserve entries, e.g.
    /// "INPUT_DATA" + 2 gives "INPUT_DATA2", and COUNT holds how many such pairs exist.
    /// </summary>
    private enum SAVE_KEY
    {
        COUNT_KEY = 0,		//セーブデータ数キー (myplayerのセーブデータ関連)
        INPUT_KEY,		//セーブ入力データ配列～

        BATTLE_ID_KEY,		//対戦ID
        POSITION_KEY,		//対戦開始時のPosition情報
        BATTLE_TYPE_KEY,    //対戦タイプ
        RESERVE_INFO_KEY    //次ターンの予備情報
    }

    //上記のキーと対応させる
    private static readonly Dictionary<SAVE_KEY, string> _saveKeyDic = new Dictionary<SAVE_KEY, string>(){
                                                                        { SAVE_KEY.COUNT_KEY, "COUNT" },
                                                                        { SAVE_KEY.INPUT_KEY, "INPUT_DATA" },
                                                                        { SAVE_KEY.BATTLE_ID_KEY, "BATTLE_ID" },
                                                                        { SAVE_KEY.POSITION_KEY, "POSITION_DATA" },
                                                                        { SAVE_KEY.BATTLE_TYPE_KEY, "BATTLE_TYPE" },
                                                                        { SAVE_KEY.RESERVE_INFO_KEY , "RESERVE_INFO" }
                                                                    };
                                                                        /* KeyDic終わり */
                                                                        
    private int _battleID;                                 //対戦ID
    private Competition_Data.BattleType _battleType;       //対戦タイプ
    private List<MGManager.InputData> _inputSaveList;      //選んだ入力リストのセーブ情報
    private List<PlayerReserveData> _reserveList;          //予備リストのセーブ情報
    private int _maxSaveCount;                             //現在のセーブ総数
    private Dictionary<int,int> _playerDec;                //対戦開始時のポジション情報

    /// <summary>
    /// _battleID stays 0 when the constructor took the new-battle branch, so IsSave is only true
    /// after a load found a nonzero stored ID.
    /// </summary>
    public bool IsSave{ get { return _battleID != 0; } }                  //セーブデータがあるか判定
    public bool IsSaveLoading{ get { return _inputSaveList != null && _inputSaveList.Count > 0; } }    //入力リストがセットされているか
    public int BattleID{ get { return _battleID; } }                      //セーブデータの対戦IDを取得
    public Competition_Data.BattleType BattleType{ get { return _battleType; } }
    public Dictionary<int,int> PlayerDec { get { return _playerDec; } }

    public MGSaveManager(Competition_Data battleData){
        _inputSaveList = new List<MGManager.InputData>();   //入力リストの初期化
        _reserveList = new List<PlayerReserveData>();       //予備リストの初期化
        _playerDec = new Dictionary<int,int>();             //ポジションリストの初期化

        //セーブデータ情報の上書き受付
        if(battleData.BattleInfo != null){
            if(battleData.BTType == Competition_Data.BattleType.Quest){
                //IDとBattleTypeの登録
                AppSaveData.SetInt(_saveKeyDic[SAVE_KEY.BATTLE_ID_KEY], battleData.BTID);
                AppSaveData.SetInt(_saveKeyDic[SAVE_KEY.BATTLE_TYPE_KEY], (int)battleData.BTType);
                //リソース側から戦う前のポジション情報を取得しセーブデータへ設定
                var tempPosition = new PlayerPositionData();
                tempPosition.SetPositionData();
                AppSaveData.SetData(_saveKeyDic[SAVE_KEY.POSITION_KEY], tempPosition);
                //セーブ照合をしやすくするために一度ここで保存をする
                AppSaveData.Save();
            }
            // Returning here skips the load entirely, leaving the queues empty and IsSaveLoading
            // false, so later Save calls are allowed.
            return;
        }
        //セーブデータ情報の取得 (外部からセーブ情報を受け付けていない場合に、セーブ情報が残っていればここに来る)
        AppSaveData.Load();
        //IDとBattleTypeの取得
        _battleID = AppSaveData.GetInt(_saveKeyDic[SAVE_KEY.BATTLE_ID_KEY]);
        // The stored int is turned into a string and parsed back, so a stored 2 becomes the
        // BattleType member whose value is 2.
        _battleType = (Competition_Data.BattleType)Enum.Parse(typeof(Competition_Data.BattleType), AppSaveData.GetInt(_saveKeyDic[SAVE_KEY.BATTLE_TYPE_KEY]).ToString());
        //戦った時に設定されていた座標情報の取得
        var positionData = AppSaveData.GetData<PlayerPositionData>(_saveKeyDic[SAVE_KEY.POSITION_KEY]);
        _playerDec = positionData.GetPositionData();
        //入力リストと予備リストの受け取り
        int tempCount = AppSaveData.GetInt(_saveKeyDic[SAVE_KEY.COUNT_KEY]);
        // A count of 0 leaves both queues empty, and _maxSaveCount becomes 0, which makes
        // UpdateSaveLoadingGauge return immediately.
        if(tempCount > 0 ){
            for(int i = 0; i < tempCount; i++){
                _inputSaveList.Add(AppSaveData.GetData<MGManager.InputData>(_saveKeyDic[SAVE_KEY.INPUT_KEY] + i));
                _reserveList.Add(AppSaveData.GetData<PlayerReserveData>(_saveKeyDic[SAVE_KEY.RESERVE_INFO_KEY] + i));
            }
        }
        _maxSaveCount = tempCount;
    }

    public void Save(){
        //クエストじゃないならセーブしない
        if(MGManager.BattleData.BTType != Competition_Data.BattleType.Quest) {
            return;
        }
        //現在セーブ読み込み中なら保存しない
        if( IsSaveLoading ){
            return;
        }

        SADebug.Log("MGSaveManager : データをセーブ");
        //入力と予備リストの上書きセーブ
        for (int i = 0; i < MGManager.InputDataList.Count; i ++ ) {
            AppSaveData.SetData(_saveKeyDic[SAVE_KEY.INPUT_KEY] + i, MGManager.InputDataList[i]);
        }
        for(int i = 0; i < MGManager.InputReserveList.Count; i ++){
            AppSaveData.SetData(_saveKeyDic[SAVE_KEY.RESERVE_INFO_KEY] + i, MGManager.InputReserveList[i]);
        }
        
        //リスト数のセーブ
        AppSaveData.SetInt(_saveKeyDic[SAVE_KEY.COUNT_KEY], MGManager.InputDataList.Count );
        AppSaveData.Save();
    }
    public void Clear(){
        //クエストじゃないならクリアしない
        if(MGManager.BattleData.BTType != Competition_Data.BattleType.Quest) {
            return;
        }
        SADebug.Log("MGSaveManager : セーブデータをクリア");
        // Clear wipes the whole AppSaveData store and not just this class's keys; like Save it
        // does nothing outside quests.
        AppSaveData.Clear();
        AppSaveData.Save();
    }

    //入力リストの取得
    public MGManager.InputData GetInputData(){
        // Both getters read the head of their queue and throw if the replay queue is already
        // empty.
        return _inputSaveList[0];
    }

    //取得した予備情報を返す
    public PlayerReserveData GetReserveData(){
        return _reserveList[0];
    }

    //ロードしていないと使わない機能---
    //取得した入力リストを削除（ロードした時のみ呼ばれるべき） 
    public void RemoveInputData(){
        if(_inputSaveList.Count > 0 ){

            //入力リストと、予備リストの削除
            _inputSaveList.Remove(_inputSaveList[0]);
            _reserveList.Remove(_reserveList[0]);

            //リストが空になったらBGMを再生し、ローディングを閉じる
            if(_inputSaveList.Count == 0){
                MGManager.SelectPlayBGM();
                MGManager.Page._loadingTweener.PlayReverse();
            }
        }
    }

    //セーブデータの有無判定
    public static bool IsSaveData() {
        // This check is static and reloads the store itself, so it works before any instance
        // exists; it requires a positive ID, unlike IsSave's nonzero test.
        AppSaveData.Load();
        int id = AppSaveData.GetInt(_saveKeyDic[SAVE_KEY.BATTLE_ID_KEY]);
        if(id > 0){
            return true;
        }else{
            return false;
        }
    }

    //セーブロード中のゲージ更新
    public void UpdateSaveLoadingGauge(){
        // With 0 or 1 stored entries there is no progress to show, and this also avoids dividing
        // by zero.
        if( _maxSaveCount <= 1){ return; }
        // The formula reduces to (max - remaining) / (max - 1); with 5 saved and 3 left it gives
        // 2/4 = 0.5, shown as "50%", and with 1 left it reaches 1.0.
        float ratio = (float)(_maxSaveCount - 1 - (_inputSaveList.Count - 1)) / (float)(_maxSaveCount - 1);
        MGManager.Page.SetLoadingGauge( ratio , ((int)(ratio * 100)).ToString() + "%", true);
    }
}
