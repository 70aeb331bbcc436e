/*
 * Captures one side's choice for the current turn as a serializable record, pulling everything
 * from the shared MGManager state. The constructor first fills every field from the player's input
 * and reserves, then overwrites them with the enemy's values when isEnemy is true. It also lists
 * reserve deck IDs and a fixed nine-cell board snapshot. getJsonData turns the finished record
 * into indented JSON through Unity's JsonUtility.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MGNpcBattleData{
    public int turn;
    public int choice_d_order;
    public int isFor;
    public int for_choice	;
    public int thinkTime;
    public List<int> reserve_code = new List<int>();
    public List<int> position_code = new List<int>();

    public MGNpcBattleData(bool isEnemy){
        turn = MGManager.BattleInfo.TurnCount;
        var input = MGManager.TurnInputData;

        choice_d_order = input._playerId;
        // isFor is a 0/1 flag derived from the cross-fire panel: -1 means none, so it gives 0,
        // while any other panel ID, e.g. 3, gives 1 and is also kept in for_choice.
        isFor = input._cfPlayerToEnemyPanelID == -1 ? 0 : 1;
        for_choice = input._cfPlayerToEnemyPanelID ;
        var reserve = MGManager.BattleInfo.ReservePlayers;
        thinkTime = input.PlayerThinkTime;

        if(isEnemy){
            choice_d_order = input._enemyId;
            isFor = input._cfEnemyToPlayerPanelID == -1 ? 0 : 1;
            for_choice = input._cfEnemyToPlayerPanelID ;
            reserve = MGManager.BattleInfo.ReserveEnemies;
            thinkTime = input.EnmThinkTime;
        }
        
        for(int i = 0; i < reserve.Count; i++){
            reserve_code.Add(reserve[i].DeckID);
        }

        //盤面のデッキIDのリストを作る
        for(int i = 0; i < 9; i++){
            int id = MGManager.StageInfo.getCharaID(i, isEnemy);
            var chrParam = id != -1 ? MGManager.BattleInfo.getFieldChrParam(id, isEnemy) : null;
            if(chrParam != null){
                position_code.Add(chrParam.DeckID);
            }else{
                position_code.Add(0);
            }
        }
    }

    public string getJsonData(){
        var json = JsonUtility.ToJson(this, true);
        return json;
    }
}
