/*
 * Holds a player's AI settings taken from the server's player info: think rank, random-rate
 * corrections, an algorithm number and two logic lists. Without info, the defaults stay in place:
 * rank 1, number 1, zero rates and empty lists.
 */
using System.Collections.Generic;

public class MGUserParam{
    private int _randomRate;                                           //動き補正の数値
    private int _randomRateRead;                                       //把握能力補正の数値
    private int _thinkRank = 1;                                        //AI・シンクランク
    private int _mindNum = 1;                                          //アルゴリズム番号
	private List<API_battle_getBattleInfo.logicInfo> _logicData = new List<API_battle_getBattleInfo.logicInfo>();         //ロジック情報
    private List<API_battle_getBattleInfo.logicInfo> _logicDataRead = new List<API_battle_getBattleInfo.logicInfo>();     //把握能力ロジック情報
	public int ThinkRank { get{ return _thinkRank; } }
    public int RandomRate { get{ return _randomRate; } }
    public int RandomRateRead { get{ return _randomRateRead; } }
    public int MindNum { get{ return _mindNum; } }
    public List<API_battle_getBattleInfo.logicInfo> LogicData { get{ return _logicData; } }
    public List<API_battle_getBattleInfo.logicInfo> LogicDataRead { get{ return _logicDataRead; } }

    public MGUserParam(API_battle_getBattleInfo.playerInfo userParam = null){

        if(userParam != null){
		    _logicData = userParam.LOGIC_DATA;
            // When no separate read logic is sent, _logicDataRead refers to the same list object
            // as _logicData, so changes to one are visible through the other.
            if(userParam.LOGIC_DATA_READ != null){
                _logicDataRead = userParam.LOGIC_DATA_READ;
            }else{
                _logicDataRead = _logicData;
            }
            _thinkRank = userParam.THINK_RANK;
            _randomRate = userParam.SELECT_JUDGE_RANGE;
            _randomRateRead = userParam.READ_SELECT_JUDGE_RANGE;
            // _mindNum takes GAMBLER_RATE, so MindNum reports that server value and not a separate
            // field.
            _mindNum = userParam.GAMBLER_RATE;
        }else{
            AppDebug.Log("プレイヤーのパラメータ取得失敗");
        }
    }
}
