/*
 * Holds the live state of one battle: each side's units in three groups (all, on the field,
 * reserve), the turn counter, the speed-ordered turn list, the choice timer, a forced result and
 * the crossfire and hunt input toggles. Units are registered through AddAllParam, AddFieldParam
 * and AddReserveParam. Deck-ID lookups, life checks and status queries then read the field lists,
 * while the win checks read the all lists. IsBattleEnd and GetResult both follow the area's
 * WIN_DIV. Movement and skill targeting combine these lists with panel queries on
 * MGManager.StageInfo, and the random choices draw from MGManager.NetworkRandom or
 * StandaloneRandom, so every extra draw shifts the values that later draws return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WeldaNex;

public class MGBattleInfo
{
    /// <summary>
    /// NORMAL means no forced outcome; any other value makes IsBattleEnd report the end and
    /// GetResult map this value directly.
    /// </summary>
    private MGDef.RESULT_TYPE _forceBattleResult = MGDef.RESULT_TYPE.NORMAL;
    private bool _isCheckPvPEndGame = false;
    private bool _isReportComplete = false;

    /// <summary>
    /// Field lists hold the units currently placed on panels; the all lists also include benched
    /// units, and the reserve lists hold the bench order used by SortReserveCharaList and
    /// ReplacementChrList.
    /// </summary>
    private List<MGChrParam> _chrFieldParamList = new List<MGChrParam>();
    private List<MGChrParam> _enmFieldParamList = new List<MGChrParam>();

    private List<MGChrParam> _chrAllParamList = new List<MGChrParam>();
    private List<MGChrParam> _enmAllParamList = new List<MGChrParam>();

    private List<MGChrParam> _chrReserveParamList = new List<MGChrParam>();
    private List<MGChrParam> _enmReserveParamList = new List<MGChrParam>();

    private int _turnCount = 0;

    /// <summary>
    /// Turn order rebuilt by UpdateSpeedOrderList, highest SPD first; targeting reads clones of it
    /// rather than the list itself.
    /// </summary>
    private List<MGChrParam> _battleSpeedList = new List<MGChrParam>();
    /// <summary>
    /// Units that died this turn, collected by AddCurrentTurnList and drained by EntryNewCharacter.
    /// </summary>
    private List<MGChrParam> _currentTurnDeadList = new List<MGChrParam>();

    private List<MGNpcBattleData> _playerNcpBattleDataList = new List<MGNpcBattleData>();
    private List<MGNpcBattleData> _enemyNcpBattleDataList = new List<MGNpcBattleData>();

    /// <summary>
    /// _targetEffect holds the marker created when CreateTagetEffect is called with isEnemy true,
    /// _enmTargetEffect the one for false; DestroyTagetEffect uses the same pairing.
    /// </summary>
    private GameObject _targetEffect = null;
    private GameObject _enmTargetEffect = null;
    private bool _crossfireFlg = false;
    private bool _huntFlg = false;

    /// <summary>
    /// _timerBase is the full choice time in seconds, _timerCount the seconds left and _timerRate
    /// their ratio; a base of zero or less makes TimerReset switch the timer to infinite.
    /// </summary>
    private float _timerBase = 0f;
    private float _timerCount = 0f;
    private float _timerRate = 1f;
    private bool _timerIsInfinity = false;

    /// <summary>
    /// Item counts copied once in the constructor, so IsHaveHuntItem answers from the start of
    /// battle while GetHaveItem reads the current counts.
    /// </summary>
    private List<int> _firstCaptureItemInfoList = new List<int>();

    /// <summary>
    /// Quest and StrategistMastery battles resume from the saved lastTurn; every other battle type
    /// keeps _turnCount at 0. The timer base and the capture item snapshot are taken from the
    /// battle info at construction time.
    /// </summary>
    public MGBattleInfo()
    {
        //保存データ読み込み
        if (MGManager.BattleData.BTType == Competition_Data.BattleType.Quest || MGManager.BattleData.BTType == Competition_Data.BattleType.StrategistMastery)
        {
            //クエストは開始ターンは現在ターン
            _turnCount = MGManager.BattleData.BattleInfo.lastTurn;
        }
        _timerBase = MGManager.BattleData.BattleInfo.fieldInfo.CHOICE_LIMIT_SECOND;
        foreach (API_battle_getBattleInfo.captureItemInfo item in MGManager.BattleData.BattleInfo.captureItemInfo)
        {
            _firstCaptureItemInfoList.Add(item.COUNT);
        }

    }

    /// <summary>
    /// Stays at the default DateTime until TimerReset runs, so TimerReset must be called before the
    /// first UpdateTimerCount or the first elapsed interval is measured from that default value.
    /// </summary>
    private DateTime _startTime = new DateTime();

    /// <summary>
    /// Turn thresholds used only in PvP and Watching battles: from turn 15 GetIsFever is true and
    /// from turn 20 GetIsTwice is true.
    /// </summary>
    public static readonly int FEVER_TURN = 15;
    public static readonly int TWICE_TURN = 20;

    public List<MGChrParam> FieldPlayers { get { return _chrFieldParamList; } }
    public List<MGChrParam> ReservePlayers { get { return _chrReserveParamList; } }
    public List<MGChrParam> Players { get { return _chrAllParamList; } }

    public List<MGChrParam> FieldEnemies { get { return _enmFieldParamList; } }
    public List<MGChrParam> ReserveEnemies { get { return _enmReserveParamList; } }
    public List<MGChrParam> Enemies { get { return _enmAllParamList; } }

    /// <summary>
    /// Builds a new list on each read, so callers may reorder or trim it without touching the
    /// stored lists. The owner puts its players first and the non-owner puts its enemies first, so
    /// the combined order is keyed to the owner rather than to the local side.
    /// </summary>
    public List<MGChrParam> AllFieldParam
    {
        get
        {
            List<MGChrParam> result = new List<MGChrParam>();

            if (MGManager.BattleData.IsOwner)
            {
                result.AddRange(_chrFieldParamList);
                result.AddRange(_enmFieldParamList);
            }
            else
            {
                result.AddRange(_enmFieldParamList);
                result.AddRange(_chrFieldParamList);
            }

            return result;
        }
    }

    public List<MGChrParam> CurrentTurnDeadList { get { return _currentTurnDeadList; } }

    public List<MGNpcBattleData> PalyerNcpBattleDataList { get { return _playerNcpBattleDataList; } }
    public List<MGNpcBattleData> EnemyNcpBattleDataList { get { return _enemyNcpBattleDataList; } }

    /// <summary>
    /// True only for PvP whose opponent info has a positive NPC_FLG; every other battle type
    /// returns false.
    /// </summary>
    public bool IsNPCBattle { get { return MGManager.BattleData.BTType == Competition_Data.BattleType.PvP && MGManager.BattleData.BattleInfo.enemyPlayerInfo.NPC_FLG > 0; } }

    //ターン
    public int TurnCount { get { return _turnCount; } }
    public MGDef.RESULT_TYPE ForceBattleResult { get { return _forceBattleResult; } }

    public bool IsCheckPvPEndGame { get { return _isCheckPvPEndGame; } }
    public bool IsReportComplete { get { return _isReportComplete; } }

    /// <summary>
    /// Plain toggle; SwitchHuntFlg only toggles when at least one capture item still has a positive
    /// count, otherwise the hunt flag keeps its value.
    /// </summary>
    public void SwitchCrossfireFlg() { _crossfireFlg = _crossfireFlg ? false : true; }
    public void SwitchHuntFlg() { if (this.GetHaveItem()) { _huntFlg = _huntFlg ? false : true; } }

    public bool IsEnemyStandby { get; set; }
    /// <summary>
    /// Enum.Parse on the numeric string gives the member with that value; a number with no named
    /// member still parses to that raw value, so this acts as a cast of FIELD_TYPE.
    /// </summary>
    public MGDef.FIELD_EFFECT FieldEffect
    {
        get
        {
            int eff = MGManager.BattleData.BattleInfo.fieldInfo.FIELD_TYPE;
            return (MGDef.FIELD_EFFECT)(int)Enum.Parse(typeof(MGDef.FIELD_EFFECT), eff.ToString());
        }
    }

    /// <summary>
    /// Reads the live counts each time; an empty captureItemInfo list yields false.
    /// </summary>
    public bool GetHaveItem()
    {
        foreach (API_battle_getBattleInfo.captureItemInfo item in MGManager.BattleData.BattleInfo.captureItemInfo)
        {
            if (item.COUNT > 0)
            {
                return true;
            }
        }
        return false;
    }

    public bool CrossFireInputFlag { get { return _crossfireFlg; } }
    public bool HuntInputFlag { get { return _huntFlg; } }
    /// <summary>
    /// Same numeric-string parse as FieldEffect, applied to the battle's autoDiv.
    /// </summary>
    public MGDef.AUTO_DIV AutoDiv { get { return (MGDef.AUTO_DIV)(int)Enum.Parse(typeof(MGDef.AUTO_DIV), MGManager.BattleData.BattleInfo.autoDiv.ToString()); } }
    /// <summary>
    /// Capture is disabled exactly when enableCaptureFlg equals 0; any other value allows it.
    /// </summary>
    public bool IsNoHuntAction { get { return MGManager.BattleData.BattleInfo.enableCaptureFlg == 0; } }

    public int EnemyWaitCount { get; set; }
    public int PlayerWaitCount { get; set; }
    public bool IsForceNoTouch { get; set; }
    public bool IsNoDamage { get; set; }      

    /// <summary>
    /// Increments first and then checks, so the fever gauge call happens on the turn that reaches
    /// 15 and again on every later turn, not just once.
    /// </summary>
    public void AddTurnCount()
    {
        _turnCount = _turnCount + 1;
        if (this.GetIsFever())
        {
            MGManager.Page.SetFeverTensionGauge();
        }
    }

    //フィーバーか？
    public bool GetIsFever()
    {
        // Other battle types never enter fever, whatever the turn count.
        if (MGManager.BattleData.BTType == Competition_Data.BattleType.PvP ||
            MGManager.BattleData.BTType == Competition_Data.BattleType.Watching)
        {
            return _turnCount >= FEVER_TURN;
        }
        return false;
    }

    //ツイストか？
    public bool GetIsTwice()
    {
        if (MGManager.BattleData.BTType == Competition_Data.BattleType.PvP ||
            MGManager.BattleData.BTType == Competition_Data.BattleType.Watching)
        {
            return _turnCount >= TWICE_TURN;
        }
        return false;
    }

    /// <summary>
    /// Adds a unit to its side's field list once; a repeated add is ignored and SetEnemyFlg runs
    /// only on the first enemy add. The entry state is set in every case, including a duplicate add
    /// or a TEAM.ALL request that logs an error and adds nothing.
    /// </summary>
    public void AddFieldParam(MGChrParam param, MGDef.TEAM team, MGDef.UNIT_ENTRY_STATE entryState)
    {
        if (team == MGDef.TEAM.PLAYER)
        {
            if (!_chrFieldParamList.Contains(param)) { _chrFieldParamList.Add(param); }
        }
        else if (team == MGDef.TEAM.ENEMY)
        {
            if (!_enmFieldParamList.Contains(param))
            {
                _enmFieldParamList.Add(param);
                param.SetEnemyFlg();
            }
        }
        else
        {
            Debug.LogError("AddFieldParamにTeam.ALLでリクエストしました");
        }
        param.SetEntryState(entryState);
    }

    /// <summary>
    /// Same once-only rule as AddFieldParam but for the all list, without an entry state.
    /// </summary>
    public void AddAllParam(MGChrParam param, MGDef.TEAM team)
    {
        if (team == MGDef.TEAM.PLAYER)
        {
            if (!_chrAllParamList.Contains(param)) { _chrAllParamList.Add(param); }
        }
        else if (team == MGDef.TEAM.ENEMY)
        {
            if (!_enmAllParamList.Contains(param))
            {
                _enmAllParamList.Add(param);
                param.SetEnemyFlg();
            }
        }
        else
        {
            Debug.LogError("AddAllParamにTeam.ALLでリクエストしました");
        }
    }

    /// <summary>
    /// Same once-only rule for the reserve list; the order of adds is kept until
    /// SortReserveCharaList reorders it.
    /// </summary>
    public void AddReserveParam(MGChrParam param, MGDef.TEAM team)
    {
        if (team == MGDef.TEAM.PLAYER)
        {
            if (!_chrReserveParamList.Contains(param)) { _chrReserveParamList.Add(param); }
        }
        else if (team == MGDef.TEAM.ENEMY)
        {
            if (!_enmReserveParamList.Contains(param))
            {
                _enmReserveParamList.Add(param);
                param.SetEnemyFlg();
            }
        }
        else
        {
            Debug.LogError("AddReserveParamにTeam.ALLでリクエストしました");
        }
    }

    /// <summary>
    /// Any team other than ENEMY, TEAM.ALL included, removes from the player reserve; a unit not in
    /// the list leaves it unchanged.
    /// </summary>
    public void DeleteReserveParam(MGChrParam param, MGDef.TEAM team)
    {
        List<MGChrParam> targetList = _chrReserveParamList;
        if (team == MGDef.TEAM.ENEMY) { targetList = _enmReserveParamList; }
        targetList.Remove(param);
    }

    /// <summary>
    /// Orders each reserve by the absolute value of FieldNumber, ascending, so negative numbers
    /// sort by magnitude: FieldNumbers -3, 1 and 2 end up as 1, 2, -3.
    /// </summary>
    public void SortReserveCharaList()
    {
        _chrReserveParamList.Sort((a, b) => { return Mathf.Abs(a.FieldNumber) - Mathf.Abs(b.FieldNumber); });
        _enmReserveParamList.Sort((a, b) => { return Mathf.Abs(a.FieldNumber) - Mathf.Abs(b.FieldNumber); }); //同上
    }

    /// <summary>
    /// Swaps the reserve slots of two deck IDs; equal IDs return at once. If an ID appears more
    /// than once, the last matching index is used, and an ID that is missing logs an error and
    /// changes nothing.
    /// </summary>
    public void ReplacementChrList(int deckId1, int deckId2, bool isEnemy)
    {
        if (deckId1 == deckId2) { return; }
        List<MGChrParam> targetList = _chrReserveParamList;
        if (isEnemy) { targetList = _enmReserveParamList; }
        int index1 = -1;
        int index2 = -1;
        for ( int i = 0; i < targetList.Count; i++ )
        {
            if ( targetList[i].DeckID == deckId1 )
            {
                index1 = i;
            }
            if ( targetList[i].DeckID == deckId2 )
            {
                index2 = i;
            }
        }
        if ( index1 < 0 || index2 < 0 )
        {
            Debug.LogError("DeckIDが正しく登録されていません = a" + index1 + "b = " + index2);
            return;
        }

        // The values written back come from the all list by deck ID rather than from the two
        // reserve slots themselves.
        MGChrParam prm2 = getAllChrParam(deckId2, isEnemy);
        MGChrParam prm1 = getAllChrParam(deckId1, isEnemy);

        targetList[index1] = prm2;
        targetList[index2] = prm1;
    }

    /// <summary>
    /// Looks only at field units, so a benched or unknown deck ID counts as not alive.
    /// </summary>
    public bool isAlive(int deckId, bool isEnemy)
    {
        //存在チェック
        MGChrParam prm = getFieldChrParam(deckId, isEnemy);
        if ( prm == null )
        {
            return false;
        }
        //生死チェック
        if ( prm.IsDead )
        {
            return false;
        }
        return true;
    }

    //魔封陣判定
    public bool isExtrudableChar(int deckId, bool isEnemy)
    {
        //存在チェック
        MGChrParam prm = getFieldChrParam(deckId, isEnemy);
        if ( prm == null )
        {
            return false;
        }
        // Returns whatever checkStatusErrorEffect reports for EXCHANGE_MOVE; a deck ID not on the
        // field gives false.
        return prm.checkStatusErrorEffect(MGDef.SKILL.STATUSERROR_EFFECT.EXCHANGE_MOVE);
    }

    //禁足判定
    public bool isCanMove(int deckId, bool isEnemy)
    {
        //存在チェック
        MGChrParam prm = getFieldChrParam(deckId, isEnemy);
        if ( prm == null )
        {
            return false;
        }
        // Same lookup with the MOVE effect; SwitchPlayerInputIcon uses the same check.
        return prm.checkStatusErrorEffect(MGDef.SKILL.STATUSERROR_EFFECT.MOVE);
    }

    //金剛防壁判定
    public bool isShieldNow(int deckId, bool isEnemy)
    {
        MGChrParam prm = getFieldChrParam(deckId, isEnemy);
        if ( prm == null )
        {
            return false;
        }
        return prm.isShieldNow();
    }

    //反射判定
    public bool isReflectionNow(int deckId, bool isEnemy)
    {
        MGChrParam prm = getFieldChrParam(deckId, isEnemy);
        if ( prm == null )
        {
            return false;
        }
        return prm.isReflectionNow();
    }

    //金剛防壁値取得
    public int getShieldNumer(int deckId, bool isEnemy)
    {
        // A deck ID not on the field gives 0 instead of a shield value.
        MGChrParam prm = getFieldChrParam(deckId, isEnemy);
        if ( prm == null )
        {
            return 0;
        }
        return prm.getShieldNumber();
    }

    //新倉庫番判定
    public void addItem(int deckId, bool isEnemy, API_battle_getBattleInfo.FIELD_DROP_INFO item)
    {
        // A deck ID not on the field silently drops the item.
        MGChrParam prm = getFieldChrParam(deckId, isEnemy);
        if ( prm == null )
        {
            return;
        }
        prm.AddChrItem(item);
    }

    //死のデコイ
    public void setCloneStart(int deckId, bool isEnemy, bool isMain = true)
    {
        // These clone methods all forward to the unit on the field and do nothing (or return
        // false) when the deck ID is not there.
        MGChrParam prm = getFieldChrParam(deckId, isEnemy);
        if ( prm == null )
        {
            return;
        }
        prm.setCloneStart(isMain);
    }
    public void setClonePosition(int deckId, bool isEnemy, Vector3 pos, bool isAnimation = false)
    {
        MGChrParam prm = getFieldChrParam(deckId, isEnemy);
        if ( prm == null )
        {
            return;
        }
        prm.setClonePosition(pos, isAnimation);
    }
    public void setCloneClose(int deckId, bool isEnemy)
    {
        MGChrParam prm = getFieldChrParam(deckId, isEnemy);
        if ( prm == null )
        {
            return;
        }
        prm.setCloneClose();
    }
    public bool isCloneAlive(int deckId, bool isEnemy)
    {
        MGChrParam prm = getFieldChrParam(deckId, isEnemy);
        if ( prm == null )
        {
            return false;
        }
        return prm.isCloneAlive();
    }

    //フィールド位置設定
    public void setFieldNumber(int deckId, bool isEnemy, int panelIndex, bool isAIMove = false)
    {
        // Unknown deck IDs are ignored, so this never places a benched unit.
        MGChrParam prm = getFieldChrParam(deckId, isEnemy);
        if ( prm == null )
        {
            return;
        }

        //透明化解除判定 (ただしAIの動きじゃない場合)
        if (prm.FieldNumber != -1 && prm.FieldNumber  != panelIndex && isAIMove == false)
        {
            prm.deleteTriggerStatusError(MGDef.SKILL.STATUSERROR_EFFECT.ERASE_MOVE);
        }

        prm.SetFieldNumber(panelIndex);
    }

    /// <summary>
    /// True as soon as any unit in the given list is not IsDead; an empty list gives false.
    /// </summary>
    public bool IsAlive(List<MGChrParam> targetList)
    {
        foreach( MGChrParam prm in targetList)
        {
            if (!prm.IsDead)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike the overload above, this reads the all lists and treats a unit as alive until its
    /// DeadState is DEAD_COFIRM, so benched units count. TEAM.ALL checks both sides, and isHero
    /// limits the check to heroes, so a side with no heroes reports false.
    /// </summary>
    public bool IsAlive(MGDef.TEAM team = MGDef.TEAM.ALL, bool isHero = false)
    {
        if (team != MGDef.TEAM.ENEMY)
        {
            foreach (MGChrParam prm in _chrAllParamList)
            {
                if (isHero && !prm.IsHero) { continue; }
                if (prm.DeadState != MGDef.UNIT_DEAD_STATE.DEAD_COFIRM)
                {
                    return true;
                }
            }
        }
        if (team != MGDef.TEAM.PLAYER)
        {
            foreach (MGChrParam prm in _enmAllParamList)
            {
                if (isHero && !prm.IsHero) { continue; }
                if (prm.DeadState != MGDef.UNIT_DEAD_STATE.DEAD_COFIRM)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Get array parameter.
    /// </summary>
    /// <returns>The parameter.</returns>
    /// <param name="chrNo">デッキIDを入れます</param>
    /// <param name="team">Team.</param>
    public MGChrParam GetParam(int chrNo, MGDef.TEAM team = MGDef.TEAM.ALL)
    {
        // Searches field lists only; TEAM.ALL, the default, logs an error and returns null.
        if (team == MGDef.TEAM.PLAYER)
        {
            foreach (MGChrParam prm in _chrFieldParamList)
            {
                if (prm.DeckID == chrNo) { return prm; }
            }
        }
        else if (team == MGDef.TEAM.ENEMY)
        {
            foreach (MGChrParam prm in _enmFieldParamList)
            {
                if (prm.DeckID == chrNo) { return prm; }
            }
        }
        else
        {
            Debug.LogError("GetParamにTeam.ALLでリクエストしました");
        }
        return null;
    }

    /// <summary>
    /// First hero in the side's all list, or null; any team other than ENEMY searches the player
    /// side.
    /// </summary>
    public MGChrParam GetHeroParam(MGDef.TEAM team)
    {
        MGChrParam result = null;
        List<MGChrParam> targetList = _chrAllParamList;
        if (team == MGDef.TEAM.ENEMY) { targetList = _enmAllParamList; }
        foreach ( MGChrParam param in targetList)
        {
            if (param.IsHero) { result = param; break; }
        }
        return result;
    }

    /// <summary>
    /// First unit of the side whose GUARDIAN_INFO is set, or null when none has it.
    /// </summary>
    public MGChrParam GetHaveGuardianInfoParam(MGDef.TEAM team)
    {
        MGChrParam result = null;
        List<MGChrParam> targetList = _chrAllParamList;
        if (team == MGDef.TEAM.ENEMY) { targetList = _enmAllParamList; }
        foreach ( MGChrParam param in targetList)
        {
            if (param.GUARDIAN_INFO != null) { result = param; break; }
        }
        return result;
    }

    /// <summary>
    /// True when every field unit of the chosen sides reports standby, so empty field lists count
    /// as standby.
    /// </summary>
    public bool IsStandby(MGDef.TEAM team = MGDef.TEAM.ALL)
    {
        if (team != MGDef.TEAM.ENEMY)
        {
            foreach (MGChrParam prm in _chrFieldParamList)
            {
                if (!prm.IsStandby()) { return false; }
            }
        }
        if (team != MGDef.TEAM.PLAYER)
        {
            foreach (MGChrParam prm in _enmFieldParamList)
            {
                if (!prm.IsStandby()) { return false; }
            }
        }
        return true;
    }

    /// <summary>
    /// A forced result ends the battle at once. Otherwise a pending death on either field keeps it
    /// running, so the win condition is judged only after queued deaths settle.
    /// </summary>
    public bool IsBattleEnd()
    {
        if (_forceBattleResult != MGDef.RESULT_TYPE.NORMAL)
        {
            return true;
        }

        foreach (MGChrParam param in _chrFieldParamList)
        {
            if (param.IsDeadReservation)
            {
                return false;
            }
        }

        foreach (MGChrParam param in _enmFieldParamList)
        {
            if (param.IsDeadReservation)
            {
                return false;
            }
        }

        // Win rules by area: 1 ends when all player heroes or all enemies are down, 2 when either
        // side's heroes are all down, 3 adds the defeat of an uncaptured boss. Any other WIN_DIV
        // never ends the battle here.
        switch (MGManager.BattleData.BattleInfo.areaInfo.WIN_DIV)
        {
            case 1://全滅
                if (!this.IsAlive(MGDef.TEAM.PLAYER, true)) { return true; } //隊長生存チェック
                if (!this.IsAlive(MGDef.TEAM.ENEMY)) { return true; }
                break;
            case 2://隊長全滅
                if (!this.IsAlive(MGDef.TEAM.PLAYER, true)) { return true; } //隊長生存チェック
                if (!this.IsAlive(MGDef.TEAM.ENEMY, true)) { return true; } //隊長生存チェック
                break;
            case 3://ボス討伐
                if (!this.IsAlive(MGDef.TEAM.PLAYER, true)) { return true; } //隊長生存チェック
                if (!this.IsAlive(MGDef.TEAM.ENEMY)) { return true; }
                //ボスを特定して倒されているかチェック
                foreach (MGChrParam prm in _enmAllParamList)
                {
                    if(prm.IsBoss && prm.isCaptured == false && prm.DeadState == MGDef.UNIT_DEAD_STATE.DEAD_COFIRM)
                    {
                        return true;
                    }
                }
                break;
        }
        return false;
    }

    //勝敗結果を取得
    public MGDef.RESULT GetResult()
    {
        //強制処理がある場合
        if (_forceBattleResult != MGDef.RESULT_TYPE.NORMAL)
        {
            // Forced types not listed here fall through to the normal WIN_DIV evaluation below.
            switch (_forceBattleResult)
            {
                case MGDef.RESULT_TYPE.PLAYER_LEAVING:
                case MGDef.RESULT_TYPE.WATCHING_PLAYER_LEAVING:
                case MGDef.RESULT_TYPE.PLAYER_ERROR:
                case MGDef.RESULT_TYPE.BOTH_LOSE:
                case MGDef.RESULT_TYPE.TURN_EXCESS:
                case MGDef.RESULT_TYPE.SKILL_LOSE:
                    return MGDef.RESULT.LOSE;
                case MGDef.RESULT_TYPE.ENEMY_LEAVING:
                case MGDef.RESULT_TYPE.SKILL_WIN:
                    return MGDef.RESULT.WIN;
                case MGDef.RESULT_TYPE.FORCE_DROW:
                    return MGDef.RESULT.DRAW;
            }
        }

        // Evaluated in order, so the first test that matches decides: under WIN_DIV 1, a living
        // player hero gives WIN before enemies are looked at, and only if none lives does a living
        // enemy give LOSE.
        switch (MGManager.BattleData.BattleInfo.areaInfo.WIN_DIV)
        {
            case 1://全滅
                if (IsAlive(MGDef.TEAM.PLAYER, true)) return MGDef.RESULT.WIN;
                if (IsAlive(MGDef.TEAM.ENEMY)) return MGDef.RESULT.LOSE;
                break;
            case 2://隊長全滅
                if (IsAlive(MGDef.TEAM.PLAYER, true)) return MGDef.RESULT.WIN;
                if (IsAlive(MGDef.TEAM.ENEMY, true)) return MGDef.RESULT.LOSE;
                break;
            case 3://ボス討伐
                if (!this.IsAlive(MGDef.TEAM.PLAYER, true)) { return MGDef.RESULT.LOSE; } //隊長が死んでいたら負け
                // Only the first boss in the list that is captured or confirmed dead decides; a
                // boss still alive and uncaptured is passed over, and if nothing decides the
                // result is DRAW.
                foreach (MGChrParam prm in _enmAllParamList)
                {
                    if (prm.IsBoss)
                    {
                        if (prm.isCaptured) { return MGDef.RESULT.WIN; } //捕獲されていたら勝ち
                        if (prm.DeadState == MGDef.UNIT_DEAD_STATE.DEAD_COFIRM)
                        {
                            return MGDef.RESULT.LOSE; //死亡していたら負け
                        }
                    }
                }
                break;
        }

        return MGDef.RESULT.DRAW;
    }

    public void SetForceResult(MGDef.RESULT_TYPE result)
    {
        _forceBattleResult = result;
    }

    /// <summary>
    /// With reset the order is rebuilt from the field units; without it the current list is
    /// re-sorted in place and dead units are dropped.
    /// </summary>
    public void UpdateSpeedOrderList(bool reset = false)
    {        
        List<MGChrParam> allChrList = new List<MGChrParam>();
        foreach( MGChrParam prm in AllFieldParam)
        {
            allChrList.Add(prm);
        }
        if (reset)
        {
            // Sorts ascending and then reverses to get highest SPD first. Equal speeds get a
            // random comparison result from the network random source, so the number of draws
            // depends on how many ties the sort compares.
            allChrList.Sort((a, b) =>
            {
                if (a == b) { return 0; }
                if (a.SPD == b.SPD)
                {
                    return MGManager.NetworkRandom.GetRangeNumber(-1, 2);
                }
                return a.SPD - b.SPD;
            });
            allChrList.Reverse();
            _battleSpeedList = allChrList;
        }
        else
        {
            //再高速列挙
            _battleSpeedList = ReSortList_SpeedOrder(_battleSpeedList, true);
        }
    }

    /// <summary>
    /// Sorts the given list in place and returns that same list. Since List.Sort does not keep
    /// equal elements in order, ties are broken by the position they held before the sort.
    /// </summary>
    public List<MGChrParam> ReSortList_SpeedOrder(List<MGChrParam> prmList, bool removeDeadUnit = true)
    {
        List<MGChrParam> oldList = new List<MGChrParam>(prmList);
        prmList.Sort((a, b) =>
        {
            if (a.SPD != b.SPD)
            {
                return a.SPD - b.SPD;
            }
            // The reversed index difference combined with the Reverse below keeps equal-speed
            // units in their old order: from A(5), B(7), C(5) the ascending sort gives C, A, B,
            // and reversing gives B, A, C, with A still before C.
            return (oldList.IndexOf(a) - oldList.IndexOf(b))*-1;
        });
        prmList.Reverse();

        if (removeDeadUnit)
        {
            prmList.RemoveAll(a => a.IsDead);
        }

        return prmList;
    }

    /// <summary>
    /// Both properties return copies, so callers can filter them without changing the stored turn
    /// order.
    /// </summary>
    public List<MGChrParam> GetBattleSpeedListClone { get { return new List<MGChrParam>(_battleSpeedList); } }
    public List<MGChrParam> GetBattleSpeedListCloneAliveOnly
    {
        get
        {
            List<MGChrParam> result = new List<MGChrParam>(_battleSpeedList);
            result.RemoveAll(a => a.IsDead);
            return result;
        }
    }

    //リストをランダムに並び替える
    private static List<MGChrParam> ShuffleChrList( List<MGChrParam> list, bool isStandalone)
    {
        // Swaps each position with one drawn at random, in place, and returns the list it was
        // given. Each call uses list.Count draws from the chosen random source.
        for (int i = 0; i < list.Count; i++)
        {
            MGChrParam tempParam = list[i];

            int rand = isStandalone ? MGManager.StandaloneRandom.GetRangeNumber(0, list.Count) : MGManager.NetworkRandom.GetRangeNumber(0, list.Count);
            list[i] = list[rand];
            list[rand] = tempParam;
        }

        return list;
    }

    /// <summary>
    /// ターゲット表示の情報セット
    /// </summary>
    /// <param name="panelId">Panel id.</param>
    /// <param name="isEnemy">Panel Player ? true:false.</param>
    public void CreateTagetEffect(int panelId, bool isEnemy = false)
    {
        // No marker is created while a save is loading. The existing marker for the same side is
        // removed first, so each side has at most one, placed 0.1 above the panel's position.
        if (MGManager.SaveManager.IsSaveLoading) { return; }

        DestroyTagetEffect(isEnemy); //念のため消しとく

        Vector3 pos3d = MGManager.StageInfo.GetFieldPos3D(panelId, isEnemy);
        if (isEnemy)
        {
            _targetEffect = SACustomBehaviour.CreateWork(MGManager.PrefabManager.get<GameObject>("RES_ID_MGOBJECT_TARGET"), MGManager.Obj3dRoot.transform, new Vector3(pos3d.x, 0.1f, pos3d.z));
            _targetEffect.GetComponent<MGObject_Target>().targetCamera = MGManager.StageInfo.camera3D.GetComponent<Camera>();
        }
        else
        {
            _enmTargetEffect = SACustomBehaviour.CreateWork(MGManager.PrefabManager.get<GameObject>("RES_ID_MGOBJECT_TARGET"), MGManager.Obj3dRoot.transform, new Vector3(pos3d.x, 0.1f, pos3d.z));
            _enmTargetEffect.GetComponent<MGObject_Target>().targetCamera = MGManager.StageInfo.camera3D.GetComponent<Camera>();
        }

    }

    /// <summary>
    /// ターゲット表示の情報を削除
    /// </summary>
    public void DestroyTagetEffect(bool isEnemy = false)
    {
        if (isEnemy)
        {
            if (_targetEffect != null)
            {
                GameObject.Destroy(_targetEffect);
                _targetEffect = null;
            }
        }
        else
        {
            if (_enmTargetEffect != null)
            {
                GameObject.Destroy(_enmTargetEffect);
                _enmTargetEffect = null;
            }
        }

    }

    /// <summary>
    /// 生存キャラが生きている場合は解猟率を表示させる
    /// </summary>
    public void CreateHuntRaitoText(int itemValue, int skillRaito = 0, MGObject_TextBase.TEXT_COLOR color = MGObject_TextBase.TEXT_COLOR.WHITE)
    {
        // Only living enemies on the field get the hunt-rate text.
        foreach( MGChrParam prm in _enmFieldParamList)
        {
            if (prm.IsDead == false)
            {
                prm.CreateHuntRaitoText(itemValue, 0, MGObject_TextBase.TEXT_COLOR.WHITE);
            }
        }
    }

    /// <summary>
    /// 解猟率の表示を削除
    /// </summary>
    public void DeleteHuntRaitoText()
    {
        // The removal touches living field enemies only, so a unit that died while showing the
        // text is skipped here.
        foreach (MGChrParam prm in _enmFieldParamList)
        {
            if (prm.IsDead == false)
            {
                prm.DeleteHuntRaitoText();
            }
        }
    }

    //ハントできないと表示させる
    public void CreateCanNotHuntEffect()
    {
        foreach (MGChrParam prm in _enmFieldParamList)
        {
            if (prm.IsDead == false)
            {
                prm.CreateCanNotCaptureEffect();
            }
        }
    }

    //ハントできない表示を削除
    public void DestroyCanNotHuntEffect()
    {
        foreach (MGChrParam prm in _enmFieldParamList)
        {
            if (prm.IsDead == false)
            {
                prm.DeleteCanNotCaptureEffect();
            }
        }
    }

    // プレイヤーの入力アイコンを切り替える
    public void SwitchPlayerInputIcon(bool isCanMove)
    {
        // Only living field players for which the MOVE status check holds get their input icon
        // switched.
        foreach (MGChrParam prm in _chrFieldParamList)
        {
            if (!prm.IsDead && prm.checkStatusErrorEffect(MGDef.SKILL.STATUSERROR_EFFECT.MOVE))
            {
                prm.switchInputIcon(isCanMove);
            }
        }
    }

    //死亡リストに登録
    public void AddCurrentTurnList(MGChrParam prm)
    {
        _currentTurnDeadList.Add(prm);
    }

    /// <summary>
    /// Replaces the list rather than clearing it, so a list already read through
    /// CurrentTurnDeadList keeps its old entries.
    /// </summary>
    public void ClearCurrentTurnList()
    {
        _currentTurnDeadList = new List<MGChrParam>();
    }

    /// <summary>
    /// Requests a new entry for every unit that died this turn, then empties the dead list so a
    /// second call requests nothing.
    /// </summary>
    public void EntryNewCharacter()
    {
        foreach (MGChrParam prm in _currentTurnDeadList)
        {
            MGManager.PhaseManager.SetCharacterEntryRequest( prm );
        }

        this.ClearCurrentTurnList();
    }

    /// <summary>
    /// Adds each unit's maximum charge to its current charge; dead units on the field are included.
    /// </summary>
    public void SetMaxChage( bool isEnemy )
    {
        List<MGChrParam> targetList = _chrFieldParamList;
        if ( isEnemy ) { targetList = _enmFieldParamList; }
        foreach ( MGChrParam prm in targetList )
        {
            prm.AddChagePoint( prm.GetMaxChargeCount() );
        }
    }

    /// <summary>
    /// 生存キャラの位置情報を更新する
    /// </summary>
    public void updateRenderObjectPosition( bool isEnemy )
    {
        // Only living units have their render objects moved.
        List<MGChrParam> targetList;
        if ( !isEnemy ) { targetList = _chrFieldParamList; }
        else { targetList = this._enmFieldParamList; }
        foreach ( MGChrParam param in targetList )
        {
            if ( !param.IsDead )
            {
                param.updateRenderObjectPosition();
            }
        }
    }

    //フィールドにいるキャラパラメーター取得
    public MGChrParam getFieldChrParam(int deckId, bool isEnemy)
    {
        // Returns the first field unit of that side with a matching deck ID, or null.
        List<MGChrParam> chrList = null;
        if ( !isEnemy )
        {
            chrList = _chrFieldParamList;
        }
        else
        {
            chrList = _enmFieldParamList;
        }
        if ( chrList == null )
        {
            return null;
        }
        foreach ( MGChrParam prm in chrList )
        {
            if ( prm.DeckID == deckId )
            {
                return prm;
            }
        }
        return null;
    }

    //ベンチにいるキャラを含めたキャラパラメーター取得
    public MGChrParam getAllChrParam(int deckId, bool isEnemy)
    {
        // Same search as getFieldChrParam but over the all list, so benched units are found too.
        List<MGChrParam> chrList = null;
        if ( !isEnemy )
        {
            chrList = this._chrAllParamList;
        }
        else
        {
            chrList = _enmAllParamList;
        }
        if ( chrList == null )
        {
            return null;
        }
        foreach ( MGChrParam prm in chrList )
        {
            if ( prm.DeckID == deckId )
            {
                return prm;
            }
        }
        return null;
    }

    /// <summary>
    /// Snapshot of one unit's panel, keyed in the backup by a caller-chosen save index.
    /// </summary>
    struct charFieldData
    {
        public charFieldData( int deckId, bool isEnemy, int fieldNumber )
        {
            this.deckId = deckId;
            this.isEnemy = isEnemy;
            this.fieldNumber = fieldNumber;
        }
        public int deckId;
        public bool isEnemy;
        public int fieldNumber;
    }

    Dictionary<int, List<charFieldData>> charFieldBackup = new Dictionary<int, List<charFieldData>>();

    //キャラフィールドパスを保存
    public void saveCharaFieldBackup( int saveIndex )
    {
        // Player units are saved first, then enemies, read through MGManager.BattleInfo.
        // Dictionary.Add throws if the index is already present, so a reused index needs
        // destroyCharaFieldBackup first.
        var list = new List<charFieldData>();
        //プレイヤー
        foreach ( MGChrParam prm in MGManager.BattleInfo.FieldPlayers )
        {
            list.Add( new charFieldData( prm.DeckID, prm.IsEnemy, prm.FieldNumber ) );
        }
        //エネミー
        foreach ( MGChrParam prm in MGManager.BattleInfo.FieldEnemies )
        {
            list.Add( new charFieldData( prm.DeckID, prm.IsEnemy, prm.FieldNumber ) );
        }
        charFieldBackup.Add( saveIndex, list );
    }

    //キャラフィールドパスを復元
    public void restoreCharaFieldBackup( int saveIndex )
    {
        // An unknown index does nothing. Saved units no longer on the field are skipped, and the
        // rest are placed with SetFieldNumber directly, so no ERASE_MOVE removal happens; the
        // field dictionary is rebuilt afterwards.
        if ( charFieldBackup.ContainsKey( saveIndex ) == false)
        {
            return;
        }

        var list = charFieldBackup[saveIndex];
        if ( list == null )
        {
            return;
        }
        foreach ( charFieldData data in list )
        {
            MGChrParam prm = getFieldChrParam( data.deckId, data.isEnemy );
            if ( prm == null )
            {
                continue;
            }
            prm.SetFieldNumber( data.fieldNumber );
        }
        //FieldInfoUpdate
        MGManager.StageInfo.UpdateFieldDic();
    }

    //フィールドパスのキャッシュを削除
    public void destroyCharaFieldBackup()
    {
        // Drops every saved snapshot at once by replacing the dictionary.
        charFieldBackup = new Dictionary<int, List<charFieldData>>();
    }

    public void moveCharacter(int deckId, bool isEnemy, int targetFieldNumber, bool isAIMove = false)
    {
        // Deck ID 0 and target -1 are rejected before the lookup below, which expects the unit to
        // be on the field.
        if (deckId == 0) { return; } //IDがなかったら不正
        if (targetFieldNumber == -1) { return; } //移動先がなかったら不正

        //移動挙動を参照して、位置IDの書き込み直しなど
        int saveFieldNumber = MGManager.BattleInfo.getFieldChrParam(deckId, isEnemy).FieldNumber;

        List<int> setIndexes = new List<int>();
        // A move of exactly 2 passes through the panel in between: from 0 to 2 the middle is
        // max(2, 0) - 1 = 1.
        if (targetFieldNumber - 2 == saveFieldNumber || targetFieldNumber + 2 == saveFieldNumber)
        {
            int middleIndex = Math.Max(targetFieldNumber, saveFieldNumber) - 1;
            setIndexes.Add(middleIndex);
        }
        // A move of exactly 6 passes through the panel 3 away from the start: from 1 to 7, 7 - 6
        // equals 1, so the stop is 7 - 3 = 4.
        if (targetFieldNumber - 6 == saveFieldNumber || targetFieldNumber + 6 == saveFieldNumber)
        {
            int tmpIndex;
            if (targetFieldNumber - 6 == saveFieldNumber){ tmpIndex = targetFieldNumber - 3; }
            else{ tmpIndex = targetFieldNumber + 3; }
            setIndexes.Add(tmpIndex);
        }
        setIndexes.Add(targetFieldNumber);

        int moveFieldNumber = saveFieldNumber;
        // Steps through each stop in order. Any unit standing there is pushed back to the panel
        // the mover just left, and the field dictionary is rebuilt before the next stop so
        // getCharaID sees the new layout. From 1 to 7, a unit at 4 goes to 1 and a unit at 7 goes
        // to 4.
        foreach(int tmpFieldNumber in setIndexes)
        {
            int moveTargetDeckId = MGManager.StageInfo.getCharaID(tmpFieldNumber, isEnemy);
            if (moveTargetDeckId != -1) //移動先に誰かいた場合
            {
                MGManager.BattleInfo.setFieldNumber(moveTargetDeckId, isEnemy, moveFieldNumber, isAIMove);
            }  
            MGManager.BattleInfo.setFieldNumber(deckId, isEnemy, tmpFieldNumber, isAIMove);
            moveFieldNumber = tmpFieldNumber;
            MGManager.StageInfo.UpdateFieldDic();
        }
    }

    //データ反映
    public void setDamageHp(MGChrParam prm, int damage)
    {
        // Applies the damage with NORMAL impact.
        prm.DamageHp(damage, MGDef.ATTRIBUTE_IMPACT.NORMAL);
    }

    //受け渡されたキャラを移動させたりします
    public void ChrMove(bool isEnemy)
    {
        //次のターンに生きているやつを移動させたりして上書き
        MGManager.BattleInfo.updateRenderObjectPosition(isEnemy);
        // Positions are updated before the ride flags and panel colors are refreshed, so the stage
        // reflects the moved units.
        MGManager.StageInfo.UpdateFieldRideFlg();
        MGManager.StageInfo.InitPanelColor();
    }

    /// <summary>
    /// A base of zero or less makes the timer infinite, which UpdateTimerCount then leaves
    /// untouched.
    /// </summary>
    public void TimerReset()
    {
        _startTime = DateTime.Now;
        _timerCount = _timerBase;
        _timerRate = 1f;
        if (_timerCount > 0f) { _timerIsInfinity = false; }
        else { _timerIsInfinity = true; }
    }

    public void UpdateTimerCount()
    {
        if (!_timerIsInfinity)
        {
            // Subtracts the wall-clock time since the last update and moves the start forward.
            // With a base of 30, an update 6 seconds after reset leaves 24 and a rate of 0.8; the
            // count can go below zero, which getTimerRate clamps to 0.
            _timerCount -= (float)(DateTime.Now - _startTime).TotalSeconds;
            _timerRate = _timerCount / _timerBase;
            _startTime = DateTime.Now;
        }
    }

    public bool timeIsInfinity{ get{ return _timerIsInfinity; } }
    public float getTimerCount{ get{ return _timerCount; } }
    public float getTimerRate{ get{ return Mathf.Max(0,_timerRate); }  }

    public float TimerBase { get { return _timerBase; } set { _timerBase = value; } }

    /// <summary>
    /// First capture item with a matching code, or null when none matches.
    /// </summary>
    public API_battle_getBattleInfo.captureItemInfo GetHuntItemInfo( int ItemCode )
    {
        foreach ( API_battle_getBattleInfo.captureItemInfo info in MGManager.BattleData.BattleInfo.captureItemInfo )
        {
            if ( info.ITEM_CODE == ItemCode )
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Each call appends one record per side, created with false for the player side and true for
    /// the enemy side.
    /// </summary>
    public void AddCreateNpcData()
    {
        _playerNcpBattleDataList.Add(new MGNpcBattleData(false));
        _enemyNcpBattleDataList.Add(new MGNpcBattleData(true));
    }

    public string getNpcjsonText ( bool isEnemy )
    {
        List<MGNpcBattleData> NCPBattleDataList = MGManager.BattleInfo.PalyerNcpBattleDataList;
        if ( isEnemy )
        {
            NCPBattleDataList = MGManager.BattleInfo.EnemyNcpBattleDataList;
        }

        // Joins each record's JSON text with no separator; an empty list gives an empty string.
        string text = string.Empty;
        foreach (MGNpcBattleData param in NCPBattleDataList)
        {
            text += param.getJsonData();
        }

        return text;
    }

    /// <summary>
    /// Both completion flags are only ever set to true within this class.
    /// </summary>
    public void SetPvPComplete()
    {
        //自分と相手と死亡したかをチェックし終えたらTrueに変える
        _isCheckPvPEndGame = true;
    }

    public void SetReportComplete()
    {
        //レポートデータをサーバーに送り終ったらTrueに変える
        _isReportComplete = true;
    }

    /// <summary>
    /// Answers from the counts copied at construction, so using items later in the battle does not
    /// change the result.
    /// </summary>
    public bool IsHaveHuntItem()
    {
        foreach (int count in _firstCaptureItemInfoList)
        {
            if (count > 0) { return true; }
        }
        return false;
    }

    public bool IsBossKill()
    {
        // True when any boss in the enemy all list is not captured, whatever its death state.
        foreach (MGChrParam param in _enmAllParamList)
        {
            if (param.IsBoss && !param.isCaptured)
            {
                return true;
            }
        }
        return false;
    }

    //スキルパラメーターから、絞り込みやソートを行い、ターゲットのリストを作成
	public List<MGChrParam> GetTargetList(Skill.TargetFilter targetFilter, MGChrParam trigger, MGChrParam target,bool isAliveOnly = true, bool isStandalone = false)
	{
		// Wraps the single target in a list and delegates to the list overload.
		List<MGChrParam> targets = new List<MGChrParam>();
		targets.Add(target);		
		return GetTargetList (targetFilter, trigger, targets, isAliveOnly,isStandalone);
	}

    /// <summary>
    /// Narrows a candidate pool in fixed stages: the start pool, the living filter, the range, the
    /// side, hero or creature, then the sort, trait filters and count limit. Because sorting
    /// happens before trimming, a TargetCount of 2 under ATK_UPPER keeps the two highest ATK units
    /// that pass every filter.
    /// </summary>
    public List<MGChrParam> GetTargetList(Skill.TargetFilter targetFilter, MGChrParam trigger, List<MGChrParam> targets, bool isAliveOnly = true, bool isStandalone = false)
	{
		List<MGChrParam> targetParamList = new List<MGChrParam>();
		bool isSpeedOrderSort = false;

        //まず当初のターゲットの付き添いを行う
        switch (targetFilter.TargetDIV) 
		{
			// EXECUTE_UNIT starts from the trigger alone, the TARGET_UNIT kinds from a copy of the
			// given targets. Every other kind starts from all field units, speed-ordered and
			// living only when sorting by SPD, shuffled otherwise.
			case MGDef.SKILL.TARGET_DIV.EXECUTE_UNIT:
                
                targetParamList.Add(trigger);
				break;
            case MGDef.SKILL.TARGET_DIV.TARGET_UNIT:
            case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_PLAYER:
            case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_ENEMY:

                if (targets != null) { targetParamList = new List<MGChrParam>(targets); }
				break;
			default:
				if (targetFilter.SortDIV == MGDef.SKILL.SORT_DIV.SPD_LOWER
					|| targetFilter.SortDIV == MGDef.SKILL.SORT_DIV.SPD_UPPER)
				{
					//高速ソートしたリストを使用
					targetParamList = MGManager.BattleInfo.GetBattleSpeedListCloneAliveOnly;
					targetParamList = MGManager.BattleInfo.ReSortList_SpeedOrder(targetParamList);
					isSpeedOrderSort = true;
				}
				else
				{
					targetParamList = ShuffleChrList(MGManager.BattleInfo.AllFieldParam, isStandalone);
				}
				break;
		}

        if (isAliveOnly)
        {
            targetParamList.RemoveAll(a => a.IsDead);
        }

		//指定のレンジに沿った場所にキャラクターがいるかチェック
		{
			//レンジ該当パネルを参照し、居る場所に合わせて移動
			List<MGStageInfo.RangePanel> rangePanelList = new List<MGStageInfo.RangePanel>();
            // A null trigger gives center -1; the range branches below still read trigger.IsEnemy.
            int center = (trigger == null) ? -1 : trigger.FieldNumber;

			switch(targetFilter.RangeDIV)
			{
				case MGDef.TARGET_RANGE.NONE:
					break;
				case MGDef.TARGET_RANGE.NORMAL_ATTACK:
				case MGDef.TARGET_RANGE.BACK_ATTACK:
					// Front and back attacks look down the trigger's column on the opposing side
					// and keep only the first living occupant; BACK_ATTACK reverses the panel
					// order so the search starts from the far end.
					List<int> PanelList = MGManager.StageInfo.getRangePanelList(MGDef.TARGET_RANGE.SAME_COLUMN, center, true);
					foreach(int i in PanelList)
					{
						if(MGManager.StageInfo.getCharaID(i, !trigger.IsEnemy) != -1)
						{
							rangePanelList.Add(new MGStageInfo.RangePanel(i, !trigger.IsEnemy));
						}
					}

					if(targetFilter.RangeDIV == MGDef.TARGET_RANGE.BACK_ATTACK)
					{
						rangePanelList.Reverse();
					}

                    {
                        List<MGChrParam> exceptionList = new List<MGChrParam>();

                        foreach (MGStageInfo.RangePanel item in rangePanelList)
                        {
                            int id = MGManager.StageInfo.getCharaID(item.Index, item.IsEnemy);
                            if (id < 0) continue;
                            if (!MGManager.BattleInfo.isAlive(id, item.IsEnemy)) continue;

                            exceptionList.Add(MGManager.BattleInfo.getFieldChrParam(id, item.IsEnemy));

                            break;
                        }

                        // The pool is cut to members of the allowed list, so at most one unit
                        // survives and none if the column is empty.
                        targetParamList.RemoveAll(a => exceptionList.Contains(a) == false);
                    }

					break;
				default:

                    // Other ranges collect the range panels on both sides: true gives the side
                    // opposite the trigger and false the trigger's own side. Every living occupant
                    // is allowed.
                    List<int> PanelIndex = MGManager.StageInfo.getRangePanelList(targetFilter.RangeDIV, center, true);
                    PanelIndex.ForEach((int index) => { rangePanelList.Add(new MGStageInfo.RangePanel(index, !trigger.IsEnemy)); });
                    PanelIndex = MGManager.StageInfo.getRangePanelList(targetFilter.RangeDIV, center, false);
                    PanelIndex.ForEach((int index) => { rangePanelList.Add(new MGStageInfo.RangePanel(index, trigger.IsEnemy)); });

                    {
                        List<MGChrParam> exceptionList = new List<MGChrParam>();

                        foreach (MGStageInfo.RangePanel item in rangePanelList)
                        {
                            int id = MGManager.StageInfo.getCharaID(item.Index, item.IsEnemy);
                            if (id < 0) continue;
                            if (!MGManager.BattleInfo.isAlive(id, item.IsEnemy)) continue;

                            exceptionList.Add(MGManager.BattleInfo.getFieldChrParam(id, item.IsEnemy));
                        }

                        targetParamList.RemoveAll(a => exceptionList.Contains(a) == false);
                    }
                    break;
			}
		}

		// PLAYER kinds keep the trigger's own side and ENEMY kinds keep the other side, whichever
		// team the trigger is on; the EXCEPT_MINE kinds also remove the trigger itself.
		switch(targetFilter.TargetDIV)
		{
			//EXECUTE_UNIT TARGET_UNIT 以上のティエルは対象の絞り込みは無視する
			case MGDef.SKILL.TARGET_DIV.EXECUTE_UNIT:
			case MGDef.SKILL.TARGET_DIV.TARGET_UNIT:
			case MGDef.SKILL.TARGET_DIV.NONE:
			case MGDef.SKILL.TARGET_DIV.ALL_HERO:
			case MGDef.SKILL.TARGET_DIV.ALL_CREATURE:
				break;	
		case MGDef.SKILL.TARGET_DIV.PLAYER_ALL:
		case MGDef.SKILL.TARGET_DIV.PLAYER_HERO:
		case MGDef.SKILL.TARGET_DIV.PLAYER_CREATURE:
		case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_PLAYER:

                targetParamList.RemoveAll(a => (!trigger.IsEnemy) ? (a.IsEnemy):(a.IsEnemy == false) );

                break;
		case MGDef.SKILL.TARGET_DIV.ENEMY_ALL:
		case MGDef.SKILL.TARGET_DIV.ENEMY_HERO:
		case MGDef.SKILL.TARGET_DIV.ENEMY_CREATURE:
		case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_ENEMY:

                targetParamList.RemoveAll(a => (trigger.IsEnemy) ? (a.IsEnemy):(a.IsEnemy == false) );

                break;
		case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_EXCEPT_MINE:
		case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_EXCEPT_MINE_CREATURE:

                targetParamList.Remove(trigger);

                break;
		case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_PLAYER_EXCEPT_MINE:
		case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_PLAYER_EXCEPT_MINE_CREATURE:

                targetParamList.RemoveAll(a => !trigger.IsEnemy ? (a.IsEnemy):(a.IsEnemy == false) );
                
                targetParamList.Remove(trigger);

                break;
		}

		// HERO kinds keep heroes only and CREATURE kinds remove heroes; the remaining kinds skip
		// this filter.
		switch(targetFilter.TargetDIV)
		{
			//プレイヤー〇〇とか、単体等の場合は全員判定を入れない
			case MGDef.SKILL.TARGET_DIV.PLAYER_ALL:
			case MGDef.SKILL.TARGET_DIV.ENEMY_ALL:
			case MGDef.SKILL.TARGET_DIV.EXECUTE_UNIT:
			case MGDef.SKILL.TARGET_DIV.TARGET_UNIT:
			case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_PLAYER:
			case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_ENEMY:
			case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_EXCEPT_MINE:
			case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_PLAYER_EXCEPT_MINE:
			case MGDef.SKILL.TARGET_DIV.NONE:
				break;
		case MGDef.SKILL.TARGET_DIV.PLAYER_HERO:
		case MGDef.SKILL.TARGET_DIV.ENEMY_HERO:
		case MGDef.SKILL.TARGET_DIV.ALL_HERO:
            
                targetParamList.RemoveAll(a => !a.IsHero);

                break;
		case MGDef.SKILL.TARGET_DIV.PLAYER_CREATURE:
		case MGDef.SKILL.TARGET_DIV.ENEMY_CREATURE:
		case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_EXCEPT_MINE_CREATURE:
		case MGDef.SKILL.TARGET_DIV.TARGET_UNIT_PLAYER_EXCEPT_MINE_CREATURE:
		case MGDef.SKILL.TARGET_DIV.ALL_CREATURE:

                targetParamList.RemoveAll(a => a.IsHero);

                break;
		}	

		//ターゲットロジック、ソートロジックの実行
		switch(targetFilter.SortDIV)
		{
			case MGDef.SKILL.SORT_DIV.NONE:
				//全員判定
				{	//ランダム並び替え
					// Random order from a fresh random key per unit, taken from the standalone or
					// network source.
					IEnumerable<MGChrParam> sortParams = targetParamList.OrderBy(_ => isStandalone ? MGManager.StandaloneRandom.GetNext() : MGManager.NetworkRandom.GetNext());
					targetParamList = new List<MGChrParam>(sortParams);
				}
				break;
			case MGDef.SKILL.SORT_DIV.ATK_UPPER:
                targetParamList.Sort((a, b) => {
                    return (a.ATK - b.ATK) * -1;
                });
				break;
			case MGDef.SKILL.SORT_DIV.ATK_LOWER:
                targetParamList.Sort((a, b) => {
                    return a.ATK - b.ATK;
                });
                break;
			case MGDef.SKILL.SORT_DIV.HPMAX_UPPER:
                targetParamList.Sort((a, b) => {
                    return (a.HpMax - b.HpMax) * -1;
                });
                break;
			case MGDef.SKILL.SORT_DIV.HPMAX_LOWER:
                targetParamList.Sort((a, b) => {
                    return a.HpMax - b.HpMax;
                });
                break;
			case MGDef.SKILL.SORT_DIV.SPD_UPPER:
                // A pool built from the turn order is already highest SPD first, so SPD_UPPER
                // keeps it and SPD_LOWER just reverses it.
                if (isSpeedOrderSort) { break; } //生存者リストが作成されている場合はそのままの順番で
                targetParamList.Sort((a, b) => {
                    return (a.SPD - b.SPD) * -1;
                });
                break;
			case MGDef.SKILL.SORT_DIV.SPD_LOWER:
                if (isSpeedOrderSort == false)
                {
                    targetParamList.Sort((a, b) => {
                        return a.SPD - b.SPD;
                    });
                }
                else
                {
                    targetParamList.Reverse();
                }
                break;
			case MGDef.SKILL.SORT_DIV.HPNOW_UPPER:

                targetParamList.Sort((a, b) => {
                    return (a.HpNow - b.HpNow) * -1;
                });
                break;
			case MGDef.SKILL.SORT_DIV.HPNOW_LOWER:
                targetParamList.Sort((a, b) => {
                    return a.HpNow - b.HpNow;
                });
                break;
			// The damage sorts compare HP missing (HpMax - HpNow) rather than a ratio: a unit at
			// 40 of 100 ranks above one at 10 of 30 under DAMAGE_RATE_UPPER.
			case MGDef.SKILL.SORT_DIV.DAMAGE_RATE_UPPER:
                targetParamList.Sort((a, b) => {
                    return (a.HpMax - a.HpNow - (b.HpMax - b.HpNow)) * -1;
                });
                break;
			case MGDef.SKILL.SORT_DIV.DAMAGE_RATE_LOWER:
                targetParamList.Sort((a, b) => {
                    return (a.HpMax - a.HpNow - (b.HpMax - b.HpNow));
                });
                break;
		}//switch
			
		//絞り込みを行い、最後TargetCountをもとに切り捨てるとよき

		//特性絞り込み
		if(targetFilter.TriveCodeList.Count>0)
			targetParamList.RemoveAll(a => !targetFilter.isTriveCodeMatch(a));
		// Each optional filter runs only when set, and the list is trimmed to TargetCount
		// afterwards; a count of 0 means no limit.
		if(targetFilter.AttributeCode != MGDef.ATTRIBUTE.NONE)
			targetParamList.RemoveAll(a => !targetFilter.isAttributeCodeMatch(a));	
		if(targetFilter.StatusErrorCode != MGDef.SKILL.STATUSERROR_CODE.NONE)
			targetParamList.RemoveAll(a => !targetFilter.isStatusErrorCodeMatch(a));
		if(targetFilter.ExtentionDIV != MGDef.SKILL.EXTENTION_VALUE.NONE)
			targetParamList.RemoveAll(a => !targetFilter.isExtentionValueMatch(a));
        //人数制限
        if(targetFilter.TargetCount > 0 && targetParamList.Count > targetFilter.TargetCount)
        	targetParamList = targetParamList.GetRange(0, targetFilter.TargetCount); //超過してるのを切る

		return targetParamList;
	}

    //対象を取得
    public List<MGChrParam> GetTargetList(int range, int targetDiv, bool isEnemy, MGChrParam trigger = null)
    {
        // Turns the range panels into living field units in panel order, skipping empty panels and
        // dead occupants.
        List<MGChrParam> paramList = new List<MGChrParam>();
        List<MGStageInfo.RangePanel> panelList = GetRangePanelList( range, targetDiv, isEnemy, trigger );

        foreach ( MGStageInfo.RangePanel item in panelList )
        {
            int id = MGManager.StageInfo.getCharaID(item.Index, item.IsEnemy);
            if (id < 0) continue;
            if (!MGManager.BattleInfo.isAlive(id, item.IsEnemy)) continue;
            paramList.Add(MGManager.BattleInfo.getFieldChrParam(id, item.IsEnemy));
        }
        return paramList;
    }

    //的パネルを取得
    public List<MGStageInfo.RangePanel> GetRangePanelList(int range, int targetDiv, bool isEnemy, MGChrParam trigger = null)
    {
        // targetDiv 1 means the caller's own side and 2 the opposing side; 4 is replaced by a draw
        // from GetRangeNumber(1, 4), and a value that is neither 1 nor 2 keeps both sides.
        List<int> paramList = new List<int>();
        List<MGStageInfo.RangePanel> retparanelList = new List<MGStageInfo.RangePanel>();
        int center = (trigger == null) ? -1 : trigger.FieldNumber;
        List<int> list;

        //ターゲット指定領域用リスト作成
        List<MGChrParam> chrList = MGManager.BattleInfo.AllFieldParam;
        if(targetDiv == 4)
        {
            //プレイヤーか敵が両方のパターンだった場合はランダムで対象を決めます
            targetDiv = MGManager.NetworkRandom.GetRangeNumber(1, 4);
        }

        if(targetDiv == 1)
        {
            chrList = (isEnemy)?MGManager.BattleInfo.FieldEnemies: MGManager.BattleInfo.FieldPlayers;
        }

        if(targetDiv == 2)
        {
            chrList = (isEnemy)?MGManager.BattleInfo.FieldPlayers: MGManager.BattleInfo.FieldEnemies;
        }

        // When targetDiv is 1 or 2, chrList is the stored field list, so this shuffle reorders
        // that list itself and also uses network random draws.
        chrList = ShuffleChrList(chrList, false);

        // The numeric range is parsed into TARGET_RANGE for the default branch, while the switch
        // below tests the raw number.
        MGDef.TARGET_RANGE rangeType = (MGDef.TARGET_RANGE)(int)Enum.Parse(typeof(MGDef.TARGET_RANGE), range.ToString());

        switch (range)
        {
            // Ranges 1 and 11 scan the trigger's column on the opposing side, 11 from the far end,
            // and keep only the first living occupant.
            case 1:
            case 11:
                //まず最前列を取得
                list = MGManager.StageInfo.getRangePanelList(MGDef.TARGET_RANGE.SAME_COLUMN, center, true);
                if ( range == 11 ) { list.Reverse(); }//後列の場合は逆方向に向く
                int num = list.Count;
                for (int i = 0; i < num; i++ )
                {
                    int id = MGManager.StageInfo.getCharaID(list[i], !isEnemy);
                    if (id != -1)
                    {
                        if (MGManager.BattleInfo.isAlive(id, !isEnemy))
                        {
                            retparanelList.Add(new MGStageInfo.RangePanel(list[i],!trigger.IsEnemy)); //対象になる先頭者を検索
                            break;
                        }
                    }
                }
                break;
            default:
                // targetDiv 1 skips the opposing side's panels and 2 skips the trigger's own
                // side's; any other value adds both.
                if (targetDiv != 1)
                {
                    paramList = MGManager.StageInfo.getRangePanelList( rangeType, center, true );
                    //Convert
                    paramList.ForEach( ( int index ) => { retparanelList.Add( new MGStageInfo.RangePanel( index, !trigger.IsEnemy ) ); } );
                }
                if (targetDiv != 2)
                {
                    paramList = MGManager.StageInfo.getRangePanelList( rangeType, center, false );
                    //Convert
                    paramList.ForEach( ( int index ) => { retparanelList.Add( new MGStageInfo.RangePanel( index, trigger.IsEnemy ) ); } );
                }


                break;
        }

        return retparanelList;
    }
}
