/*
 * Maps each server endpoint to a relative JSON path, keyed both by an API enum value and by the
 * result type its response is parsed into. It wraps calls to those endpoints as observables on top
 * of the singleton base manager. callWebAPIAsObservable finds the path from the generic result
 * type and stamps a request_id. It then runs callAPICore lazily and copies any base parameters
 * from the response header. For listed endpoints it offers a restart when the header's DBVer
 * differs, and it turns a null result into an error. A preload cache keyed by result type lets
 * code start a request early and collect it later: CallPreloadAPI creates a loading entry and
 * retries failures every five seconds, and GetAPIResponce or the coroutine helper read the cached
 * result, evicting preload entries on first read.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;
using UniRx;

/************************************/
/* ゲームのAPIコールを一括管理　     */
/************************************/

public class AppWWWManager : SAWWWManagerBase<AppWWWManager>
{

    /// <summary>
    /// WWWのコール先および返り値はここで定義する
    /// 実際の処理はAPI呼び出し関数側で行います
    /// </summary>
    public enum API
	{
		/// <summary>
		/// NONE is paired in the table with an empty path and a null parser type, so
		/// getAPIPath(API.NONE) yields an empty string and no result type can ever resolve to it.
		/// </summary>
		NONE
		,BBS_GETADDRESSLIST
	    ,BBS_GETMESSAGELIST
	    ,BBS_GETRECOMMENDLIST
	    ,BBS_SENDMESSAGE
	    ,BBS_GOODMESSAGE
	    ,BBS_REPORTMESSAGE
	    ,BBS_ADDRESSINFO
	    ,BLACKLIST_SETLIST
	    ,BLACKLIST_GETLIST
	    ,COMMON_GETGLOBALINFO
	    ,CREATE_INSTANTCREATE
	    ,CREATE_STARTCREATE
	    ,CREATE_GETITEM
	    ,USER_GETREGISTERKEY
	    ,USER_REGISTERUSER
	    ,USER_MAINPAGE
	    ,USER_CHANGEUSERINFO
	    ,USER_GETTICKETLIST
	    ,USER_CHECKPREMIUM
	    ,GACHA_GETLIST
	    ,GACHA_EXECUTE
	    ,PRESENT_RECEIVEPRESENT
	    ,FOLLOW_SEARCH
	    ,FOLLOW_UPDATESTATUS
	    ,FOLLOW_GET_CURRENT_BATTLE_LIST
	    ,LIBRARY_GETLIST
	    ,LIBRARY_GETLISTSETTING
	    ,LOBI_GETEXID
	    ,TAKEOVER_GETCODE
	    ,TAKEOVER_REGISTERCODE
	    ,TAKEOVER_SETTWITTERTOKEN
	    ,TAKEOVER_TWITTERLOGIN
	    ,CHARA_SETDECKPOSITION
	    ,CHARA_SETMAINDECK
	    ,CHARA_UPDATEMASCOT
	    ,BATTLE_GETBATTLEINFO
	    ,BATTLE_SETFORMATION
	    ,BATTLE_GETSTAGEINFO
	    ,QUEST_GET_REWARD
	    ,QUEST_CONTINUE	    
	    ,QUEST_START_GAME
	    ,QUEST_START_STAGE
	    ,QUEST_END_GAME
	    ,QUEST_CAPTURE

	    ,PVP_TURN_WAIT
	    ,PVP_CHOICE_WAIT
	    ,PVP_FORMATION_WAIT
	    ,PVP_JOIN_GAME
	    ,PVP_JOIN_WAIT
	    ,PVP_GET_OPPONENTLIST 
	    ,PVP_PARTY_WAIT
	    ,PVP_STARTGAME
	    ,PVP_ENDGAME
	    ,PVP_GET_ARENA_LIST 
	    ,PVP_GET_FREEBATTLEINFO 
	    ,PVP_SET_LOCATION 
	    ,PVP_GET_LOCATION_POOL_USER_LIST
	    ,PVP_SET_LOCATION_POOL_STATUS
	    ,PVP_GET_LOCATION_POOL_STATUS
	    ,PVP_GET_BATTLE_LIST 
	    ,PVP_GET_BATTLE_LOG 
	    ,PVP_CHECK_END_GAME 
	    ,PVP_REPORT_BATTLE 
	    ,PVP_END_WATCH

	    ,EMBLEM_GETEMBLEM
	    ,EMBLEM_SETEMBLEM
	    ,QUEST_GETMAPLIST
	    ,QUEST_GETSTAGELIST
	    ,QUEST_GETAREALIST
	    ,UNIT_LEVELUP
	    ,UNIT_GETLIST
	    ,UNIT_GETLISTSETTING
	    ,UNIT_GETHEROLIST
	    ,UNIT_GETMAINDECKINFO
	    ,SHOP_GETLIST
	    ,SHOP_CHECKPURCHASE
	    ,SHOP_CANCELPURCHASE
	    ,SHOP_EXECUTE
	    ,SHOP_SETAGE
	    ,SHOP_GETPREMIUMINFO
	    ,PRESENT_GETLIST
	    ,INFO_GETINFO
	    ,INFO_SETINFO
	    ,FRIEND_SEARCH

	    ,VOICE_SETUSERVOICE
	    ,VOICE_GETUSERVOICE
	    ,VOICE_GETUSERVOICELIST
	    ,VOICE_SETVOICECHARA

	    ,MISSION_GETMISSIONLIST
	    ,MISSION_GETMISSIONREWARD

	    ,CHARA_GETLIST
	   	,CHARA_GETDECKPOSITION
		,CHARA_GET_DRAGON_LIST
	    ,CHARA_GET_MINICHARA_LIST

	    ,WEAPON_GETLIST
	    ,WEAPON_SETITEM

	    ,TOURNAMENT_GETLIST
	    ,TOURNAMENT_MAKETOURNAMENT
	    ,TOURNAMENT_GETINFO
	    ,TOURNAMENT_SETUSERSTATUS

	    ,TUTORIAL_MANAGEPROGRESS
	    ,TUTORIAL_MANAGEINTROQUEST

	    ,NOTICE_GETPUSHOINFO

	    ,CHARA_SELECT_OVERLAP_PROCESSING
	    ,CHARA_GETSALELIST
	    ,CHARA_SELLCHARA

	    ,USER_START_SEASON

	    ,QUESTIONNAIRE_EXECUTE

	    ,CHARA_GETSKINSLISTETTING
	    ,CHARA_GETSKINLIST
	    ,CHARA_SETSKIN

	    ,SESSION_CHECK
	    ,SESSION_UPDATE
	    ,SESSION_EXTEND

	    ,NGWORD_NGWORD

	    ,CHARA_SETLOCK
	    ,CHARA_GETLOCKLIST

	    ,CHARA_GETOBTAINMEANS
	    ,CHARA_GETOBTAINPLAN

	    ,USER_GETTODAYRECOMMEND

	    ,SYSTEM_INITIALIZE
	    ,SYSTEM_STARTSUBRESOURCE
	    ,SYSTEM_ENDSUBRESOURCE

	    ,BATTLE_ADDUNITEXP 
	    ,UNIT_GETHEROLEVELUPLIST
	    ,UNIT_HEROLEVELUP
	    ,CHARA_SETDECKINFO

	    ,MAKER_GETEDITINFO
	    ,MAKER_SETEDITINFO
	    ,MAKER_SETSTAGESTATUS	    
	    ,MAKER_GETSTAGELIST
	    ,MAKER_GETSTAGEINFO
	    ,MAKER_GETINFO
	    ,MAKER_STARTGAME
	    ,MAKER_ENDGAME
	    ,MAKER_SETGOOD
	    ,MAKER_SETFAVORITE

	    ,SHARE_GETSHAREINFO
	}

    /// <summary>
    /// コールするAPIはここで定義する
    /// </summary>
    private List<APIInfo> _apiInfoList = new List<APIInfo>()
	{
	   	  new APIInfo(  API.NONE,					string.Empty,							null                                   )
	    ,new APIInfo( API.BBS_GETADDRESSLIST,		"appli/bbs/getAddressList.json",		typeof( API_bbs_getAddressList.result    ) )
	    ,new APIInfo( API.BBS_GETMESSAGELIST,		"appli/bbs/getMessageList.json",		typeof( API_bbs_getMessageList.result    ) )
	    ,new APIInfo( API.BBS_GETRECOMMENDLIST,		"appli/bbs/getRecommendList.json",		typeof( API_bbs_getRecommendList.result  ) )
	    ,new APIInfo( API.BBS_SENDMESSAGE,			"appli/bbs/sendMessage.json",			typeof( API_bbs_sendMessage.result       ) )
	    ,new APIInfo( API.BBS_GOODMESSAGE,			"appli/bbs/goodMessage.json",			typeof( API_bbs_goodMessage.result       ) )
	    ,new APIInfo( API.BBS_REPORTMESSAGE,		"appli/bbs/reportMessage.json",			typeof( API_bbs_reportMessage.result     ) )
	    ,new APIInfo( API.BBS_ADDRESSINFO,			"appli/bbs/getAddressInfo.json",		typeof( API_bbs_getAddressInfo.result    ) )
	    ,new APIInfo( API.BLACKLIST_SETLIST,		"appli/blacklist/setList.json",			typeof( API_blacklist_setList.result     ) )
	    ,new APIInfo( API.BLACKLIST_GETLIST,		"appli/blacklist/getList.json",			typeof( API_blacklist_getList.result     ) )
	    ,new APIInfo( API.COMMON_GETGLOBALINFO,		"appli/common/getGlobalInfo.json",		typeof( API_common_getGlobalInfo.result  ) )
	    ,new APIInfo( API.CREATE_INSTANTCREATE,		"appli/create/instantCreate.json",		typeof( API_create_instantCreate.result  ) )
	    ,new APIInfo( API.CREATE_STARTCREATE,		"appli/create/startCreate.json",		typeof( API_create_startCreate.result    ) )
	    ,new APIInfo( API.CREATE_GETITEM,			"appli/create/getItem.json",			typeof( API_create_getItem.result        ) )
	    ,new APIInfo( API.USER_GETREGISTERKEY,		"appli/user/getRegisterKey.json",		typeof( API_user_getRegisterKey.result	 ) )
	    ,new APIInfo( API.USER_REGISTERUSER,		"appli/user/registerUser.json",			typeof( API_user_registerUser.result	 ) )
	    ,new APIInfo( API.USER_MAINPAGE,			"appli/user/mainPage.json",				typeof( API_user_mainPage.result	  	 ) )
	    ,new APIInfo( API.USER_CHANGEUSERINFO,		"appli/user/changeUserInfo.json",		typeof( API_user_changeUserInfo.result   ) )	    
	    ,new APIInfo( API.USER_GETTICKETLIST,		"appli/user/getTicketList.json",		typeof( API_user_getTicketList.result   ) )
	    ,new APIInfo( API.USER_CHECKPREMIUM,		"appli/user/checkPremium.json",		typeof( API_user_checkPremium.result   ) )
	    ,new APIInfo( API.GACHA_GETLIST,		    "appli/gacha/getList.json",				typeof( API_gacha_getList.result   ) )
	    ,new APIInfo( API.GACHA_EXECUTE,		    "appli/gacha/execute.json",				typeof( API_gacha_execute.result   ) )
	    ,new APIInfo( API.SHOP_GETLIST,		        "appli/shop/getList.json",				typeof( API_shop_getList.result   ) )
	    ,new APIInfo( API.SHOP_CHECKPURCHASE,		"appli/shop/checkPurchase.json",				    typeof( API_shop_checkPurchase.result   ) )
	    ,new APIInfo( API.SHOP_CANCELPURCHASE,		"appli/shop/cancelPurchase.json",				    typeof( API_shop_cancelPurchase.result   ) )
	    ,new APIInfo( API.SHOP_EXECUTE,		        "appli/shop/execute.json",				    typeof( API_shop_execute.result   ) )
	    ,new APIInfo( API.SHOP_SETAGE,		        "appli/shop/setAge.json",				    typeof( API_shop_setAge.result   ) )
	    ,new APIInfo( API.SHOP_GETPREMIUMINFO,		"appli/shop/getPremiumInfo.json",				    typeof( API_shop_getPremiumInfo.result   ) )
	    ,new APIInfo( API.PRESENT_GETLIST,		    "appli/present/getList.json",				    typeof( API_present_getList.result   ) )
	    ,new APIInfo( API.PRESENT_RECEIVEPRESENT,	"appli/present/receivePresent.json",			typeof( API_present_receivePresent.result  ) )
	    ,new APIInfo( API.INFO_GETINFO,				"appli/info/getInfo.json",				typeof( API_info_getInfo.result   ) )
	    ,new APIInfo( API.INFO_SETINFO,				"appli/info/setInfo.json",				typeof( API_info_setInfo.result   ) )
	    ,new APIInfo( API.FRIEND_SEARCH,			"appli/friends/search.json",			typeof( API_friends_search.result   ) )
	    ,new APIInfo( API.FOLLOW_SEARCH,			"appli/follow/search.json",				typeof( API_follow_search.result   ) )
	    ,new APIInfo( API.FOLLOW_UPDATESTATUS,		"appli/follow/UpdateStatus.json",		typeof( API_follow_updateStatus.result   ) )
	    ,new APIInfo( API.FOLLOW_GET_CURRENT_BATTLE_LIST, "appli/follow/getCurrentBattleList.json",	typeof( API_follow_getCurrentBattleList.result   ) )
	    ,new APIInfo( API.LIBRARY_GETLIST,		    "appli/library/getList.json",			typeof( API_library_getList.result   ) )
	    ,new APIInfo( API.LIBRARY_GETLISTSETTING,	"appli/library/getListSetting.json",	typeof( API_library_getListSetting.result   ) )
	    ,new APIInfo( API.LOBI_GETEXID,				"appli/lobi/getExid.json",				typeof( API_lobi_getExid.result   ) )
	    ,new APIInfo( API.TAKEOVER_GETCODE,			"appli/takeover/getCode.json",			typeof( API_takeover_getCode.result  ) )
	    ,new APIInfo( API.TAKEOVER_REGISTERCODE,	"appli/takeover/registerCode.json",	typeof( API_takeover_registerCode.result  ) )
	    ,new APIInfo( API.TAKEOVER_SETTWITTERTOKEN,	"appli/takeover/setTwitterToken.json",	typeof( API_takeover_setTwitterToken.result  ) )
	    ,new APIInfo( API.TAKEOVER_TWITTERLOGIN,	"appli/takeover/TwitterLogin.json",		typeof( API_takeover_TwitterLogin.result  ) )

	    ,new APIInfo( API.VOICE_SETUSERVOICE,		"appli/voice/setUserVoice.json",		typeof( API_voice_setUserVoice.result  ) )
	    ,new APIInfo( API.VOICE_GETUSERVOICE,		"appli/voice/getUserVoice.json",		typeof( API_voice_getUserVoice.result  ) )
	    ,new APIInfo( API.VOICE_GETUSERVOICELIST,	"appli/voice/getUserVoiceList.json",	typeof( API_voice_getUserVoiceList.result  ) )
	    ,new APIInfo( API.VOICE_SETVOICECHARA,		"appli/voice/setVoiceChara.json",		typeof( API_voice_setVoiceChara.result  ) )

	    ,new APIInfo( API.MISSION_GETMISSIONLIST,	"appli/mission/getMissionList.json",		typeof( API_mission_getMissionList.result  ) )
	    ,new APIInfo( API.MISSION_GETMISSIONREWARD,	"appli/mission/getMissionReward.json",		typeof( API_mission_getMissionReward.result  ) )
	    
	    ,new APIInfo( API.CHARA_GETLIST,			"appli/chara/getList.json",				            typeof( API_chara_getList.result                ) )
	    ,new APIInfo( API.CHARA_SETDECKPOSITION,	"appli/chara/setDeckPosition.json",				    typeof( API_chara_setDeckPosition.result        ) )
	    ,new APIInfo( API.CHARA_GETDECKPOSITION,	"appli/chara/getDeckPosition.json",				    typeof( API_chara_getDeckPosition.result        ) )
	    ,new APIInfo( API.CHARA_GET_DRAGON_LIST,	"appli/chara/getDragonList.json",				    typeof( API_chara_getDragonList.result         ) )
	    ,new APIInfo( API.CHARA_GET_MINICHARA_LIST,	"appli/chara/getMiniCharaList.json",				    typeof( API_chara_getMiniCharaList.result         ) )
	    ,new APIInfo( API.CHARA_SETMAINDECK,		"appli/chara/setMainDeck.json",				    typeof( API_chara_setMainDeck.result         ) )
	    ,new APIInfo( API.CHARA_UPDATEMASCOT,		"appli/chara/updateMascot.json",				    typeof( API_chara_updateMascot.result))

	    ,new APIInfo( API.QUEST_GETMAPLIST,		    "appli/quest/getMapList.json",				typeof( API_quest_getMapList.result ) )
	    ,new APIInfo( API.QUEST_GETSTAGELIST,	    "appli/quest/getStageList.json",            typeof( API_quest_getStageList.result ) )
	    ,new APIInfo( API.QUEST_GETAREALIST,	    "appli/quest/getAreaList.json",             typeof( API_quest_getAreaList.result ) )
	    ,new APIInfo( API.BATTLE_GETBATTLEINFO,		"appli/battle/getBattleInfo.json",  		typeof( API_battle_getBattleInfo.result ) )
	    ,new APIInfo( API.BATTLE_SETFORMATION,		"appli/battle/setFormation.json",  			typeof( API_battle_setFormation.result ) )
	    ,new APIInfo( API.BATTLE_GETSTAGEINFO,		"appli/battle/getStageInfo.json",			typeof( API_battle_getStageInfo.result ) )
	    ,new APIInfo( API.QUEST_START_GAME,	    	"appli/quest/startGame.json",                   null)
	    ,new APIInfo( API.QUEST_START_STAGE,	    "appli/quest/startStage.json",                  typeof( API_quest_startStage.result ) )
	    ,new APIInfo( API.QUEST_END_GAME,	    	"appli/quest/endGame.json",                   	typeof( API_quest_endGame.result ) )
	    ,new APIInfo( API.QUEST_CAPTURE,	    	"appli/quest/capture.json",                   	typeof( API_quest_capture.result ) )
	    ,new APIInfo( API.QUEST_GET_REWARD,	    	"appli/quest/getReward.json",                   typeof( API_quest_getReward.result ) )
	    ,new APIInfo( API.QUEST_CONTINUE,		    "appli/quest/continue.json",                    typeof( API_quest_continue.result ) )


	    ,new APIInfo( API.PVP_CHOICE_WAIT,	    	"appli/pvp/choiceWait.json",                  	typeof( API_pvp_choiceWait.result ) )
	    ,new APIInfo( API.PVP_FORMATION_WAIT,      	"appli/pvp/formationWait.json",               	typeof( API_pvp_formationWait.result ) )
	    ,new APIInfo( API.PVP_JOIN_GAME,      		"appli/pvp/joinGame.json",               		typeof( API_pvp_joinGame.result ) )
	    ,new APIInfo( API.PVP_JOIN_WAIT,      		"appli/pvp/joinWait.json",               		typeof( API_pvp_joinWait.result ) )
	    ,new APIInfo( API.PVP_GET_OPPONENTLIST,    	"appli/pvp/getOpponentList.json",               typeof( API_pvp_getOpponentList.result ) )
	    ,new APIInfo( API.PVP_PARTY_WAIT,    		"appli/pvp/partyWait.json",               		typeof( API_pvp_partyWait.result ) )
	    ,new APIInfo( API.PVP_STARTGAME,    		"appli/pvp/startGame.json",               		typeof( API_pvp_startGame.result ) )
	    ,new APIInfo( API.PVP_ENDGAME,    			"appli/pvp/endGame.json",               		typeof( API_pvp_endGame.result ) )
	    ,new APIInfo( API.PVP_GET_ARENA_LIST,    	"appli/pvp/getArenaList.json",               	typeof(API_pvp_getArenaList.result)  )
	    ,new APIInfo( API.PVP_GET_FREEBATTLEINFO,   "appli/pvp/getFreeBattleInfo.json",             typeof(API_pvp_getFreeBattleInfo.result))
	    ,new APIInfo( API.PVP_SET_LOCATION,			"appli/pvp/setLocation.json",            		typeof(API_pvp_setLocation.result  ))
	    ,new APIInfo( API.PVP_GET_LOCATION_POOL_USER_LIST, "appli/pvp/getLocationPoolUserList.json",typeof(API_pvp_getLocationPoolUserList.result  ))
	    ,new APIInfo( API.PVP_SET_LOCATION_POOL_STATUS,	   "appli/pvp/setLocationPoolStatus.json",  typeof(API_pvp_setLocationPoolStatus.result  ))
	    ,new APIInfo( API.PVP_GET_LOCATION_POOL_STATUS,	   "appli/pvp/getLocationPoolStatus.json",  typeof(API_pvp_getLocationPoolStatus.result))
	    ,new APIInfo( API.PVP_GET_BATTLE_LIST,		"appli/pvp/getBattleList.json",          		typeof( API_pvp_getBattleList.result) )
	    ,new APIInfo( API.PVP_TURN_WAIT,			"appli/pvp/turnWait.json",               		typeof( API_pvp_turnWait.result) )
	    ,new APIInfo( API.PVP_GET_BATTLE_LOG,		"appli/pvp/getBattleLog.json",           		typeof(API_pvp_getBattleLog.result))
	    ,new APIInfo( API.PVP_CHECK_END_GAME,		"appli/pvp/checkEndGame.json",           		typeof( API_pvp_checkEndGame.result) )
	    ,new APIInfo( API.PVP_REPORT_BATTLE,		"appli/pvp/reportBattle.json",           		typeof( API_pvp_reportBattle.result) )
	    ,new APIInfo( API.PVP_END_WATCH,		    "appli/pvp/endWatch.json",           		    typeof( API_pvp_endWatch.result) )

	    ,new APIInfo( API.WEAPON_GETLIST,	   "appli/weapon/getList.json",				typeof(API_weapon_getList.result))
	    ,new APIInfo( API.WEAPON_SETITEM,      "appli/weapon/setItem.json",				typeof(API_weapon_setItem.result))

	    ,new APIInfo( API.EMBLEM_GETEMBLEM,   "appli/emblem/getEmblem.json",				typeof(API_emblem_getEmblem.result))
	    ,new APIInfo( API.EMBLEM_SETEMBLEM,   "appli/emblem/setEmblem.json",				typeof(API_emblem_setEmblem.result))

	    ,new APIInfo( API.UNIT_LEVELUP,	   "appli/unit/levelUp.json",				typeof(API_unit_levelUp.result))
	    ,new APIInfo( API.UNIT_GETLIST,	   "appli/unit/getList.json",				typeof(API_unit_getList.result))
	    ,new APIInfo( API.UNIT_GETLISTSETTING,	   "appli/unit/getListSetting.json",				typeof(API_unit_getListSetting.result))
	    ,new APIInfo( API.UNIT_GETHEROLIST,	   "appli/unit/getHeroList.json",				typeof(API_unit_getHeroList.result))
	    ,new APIInfo( API.UNIT_GETMAINDECKINFO,	   "appli/unit/getMainDeckInfo.json",				typeof(API_unit_getMainDeckInfo.result))

	    ,new APIInfo( API.TOURNAMENT_GETLIST,		"appli/tournament/getList.json",				typeof( API_tournament_getList.result      ) )
	    ,new APIInfo( API.TOURNAMENT_MAKETOURNAMENT,"appli/tournament/makeTournament.json",			typeof( API_tournament_makeTournament.result       ) )
	    ,new APIInfo( API.TOURNAMENT_GETINFO,		"appli/tournament/getInfo.json",				typeof( API_tournament_getInfo.result       ) )
	    ,new APIInfo( API.TOURNAMENT_SETUSERSTATUS,	"appli/tournament/setUserStatus.json",			typeof( API_tournament_setUserStatus.result       ) )

	    ,new APIInfo( API.TUTORIAL_MANAGEPROGRESS,	"appli/tutorial/manageProgress.json",		typeof( API_tutorial_manageProgress.result       ) )
	    ,new APIInfo( API.TUTORIAL_MANAGEINTROQUEST,"appli/tutorial/manageIntroQuest.json",		typeof( API_tutorial_manageIntroQuest.result       ) )

	    ,new APIInfo( API.NOTICE_GETPUSHOINFO,      "appli/notice/getPushInfo.json",                typeof( API_notice_getPushInfo.result )                 )

	    ,new APIInfo( API.CHARA_SELECT_OVERLAP_PROCESSING, "appli/chara/selectOverlapProcessing.json", typeof( API_chara_selectOverlapProcessing.result ) )
	    ,new APIInfo( API.CHARA_GETSALELIST,		"appli/chara/getSaleList.json",				typeof( API_chara_getSaleList.result      ) )
	    ,new APIInfo( API.CHARA_SELLCHARA,		"appli/chara/sellChara.json",				typeof( API_chara_sellChara.result      ) )

	    ,new APIInfo( API.USER_START_SEASON,		"appli/user/startSeason.json",				typeof( API_user_startSeason.result      ) )

	    ,new APIInfo( API.QUESTIONNAIRE_EXECUTE,	"appli/questionnaire/execute.json",			typeof( API_questionnaire_execute.result      ) )

	    ,new APIInfo( API.CHARA_GETSKINSLISTETTING,	"appli/chara/getSkinListSetting.json",			typeof( API_chara_getSkinListSetting.result      ) )
	    ,new APIInfo( API.CHARA_GETSKINLIST,		"appli/chara/getSkinList.json",				typeof( API_chara_getSkinList.result      ) )
	    ,new APIInfo( API.CHARA_SETSKIN,		"appli/chara/setSkin.json",					typeof( API_chara_setSkin.result      ) )

	    ,new APIInfo( API.SESSION_CHECK,	        "appli/session/check.json",				typeof( API_session_check.result      ) )
	    ,new APIInfo( API.SESSION_UPDATE,	        "appli/session/update.json",			typeof( API_session_update.result      ) )
	    ,new APIInfo( API.SESSION_EXTEND,	        "appli/session/extend.json",			typeof( API_session_extend.result      ) )

	    ,new APIInfo( API.NGWORD_NGWORD,	        "appli/ngword/nGWord.json",				typeof( API_ngword_nGWord.result      ) )

	    ,new APIInfo( API.CHARA_SETLOCK,	        "appli/chara/setLock.json",				typeof( API_chara_setLock.result      ) )
	    ,new APIInfo( API.CHARA_GETLOCKLIST,	    "appli/chara/getLockList.json",			typeof( API_chara_getLockList.result      ) )

	    ,new APIInfo( API.CHARA_GETOBTAINMEANS,	    "appli/chara/getObtainMeans.json",		typeof( API_chara_getObtainMeans.result      ) )
	    ,new APIInfo( API.CHARA_GETOBTAINPLAN,	    "appli/chara/getObtainPlan.json",		typeof( API_chara_getObtainPlan.result      ) )

	    ,new APIInfo( API.USER_GETTODAYRECOMMEND,	"appli/user/getTodayRecommend.json",	typeof( API_user_getTodayRecommend.result      ) )

	    ,new APIInfo( API.SYSTEM_INITIALIZE,	    "appli/system/initialize.json",	            typeof( API_system_initialize.result      ) )
	    ,new APIInfo( API.SYSTEM_STARTSUBRESOURCE,	"appli/system/startSubResourceDownload.json",	typeof( API_system_startSubResourceDownload.result      ) )
	    ,new APIInfo( API.SYSTEM_ENDSUBRESOURCE,	"appli/system/endSubResourceDownload.json",	typeof( API_system_endSubResourceDownload.result      ) )

	    ,new APIInfo( API.BATTLE_ADDUNITEXP,	    "appli/battle/addUnitExp.json",             typeof( API_battle_addUnitExp.result      ) )
	    ,new APIInfo( API.UNIT_GETHEROLEVELUPLIST,  "appli/unit/getHeroLevelUpList.json",       typeof( API_unit_getHeroLevelUpList.result      ) )
	    ,new APIInfo( API.UNIT_HEROLEVELUP,     	"appli/unit/heroLevelUp.json",              typeof( API_unit_heroLevelUp.result      ) )
	    ,new APIInfo( API.CHARA_SETDECKINFO,        "appli/chara/setDeckInfo.json",             typeof( API_chara_setDeckInfo.result      ) )

        ,new APIInfo( API.MAKER_GETEDITINFO,        "appli/maker/getEditInfo.json",             typeof( API_maker_getEditInfo.result )  )
        ,new APIInfo( API.MAKER_SETEDITINFO,        "appli/maker/setEditInfo.json",             typeof( API_maker_setEditInfo.result )  )
        ,new APIInfo( API.MAKER_SETSTAGESTATUS,     "appli/maker/setStageStatus.json",          typeof( API_maker_setStageStatus.result )  )
        ,new APIInfo( API.MAKER_GETSTAGELIST,       "appli/maker/getStageList.json",            typeof( API_maker_getStageList.result )  )
        ,new APIInfo( API.MAKER_GETSTAGEINFO,       "appli/maker/getStageInfo.json",            typeof( API_maker_getStageInfo.result )  )
        ,new APIInfo( API.MAKER_STARTGAME,          "appli/maker/startGame.json",               typeof( API_maker_startGame.result )  )
        ,new APIInfo( API.MAKER_ENDGAME,            "appli/maker/endGame.json",                 typeof( API_maker_endGame.result )  )
        ,new APIInfo( API.MAKER_SETGOOD,            "appli/maker/setGood.json",                 typeof( API_maker_setGood.result )  )
        ,new APIInfo( API.MAKER_SETFAVORITE,        "appli/maker/setFavorite.json",             typeof( API_maker_setFavorite.result )  )
        ,new APIInfo( API.MAKER_GETINFO,            "appli/maker/getInfo.json",                 typeof( API_maker_getInfo.result )  )

	    ,new APIInfo( API.SHARE_GETSHAREINFO,	    "appli/unit/getShareInfo.json",				typeof( API_unit_getShareInfo.result      ) )
	};

    /// <summary>
    /// APIInfo定義クラス
    /// </summary>
    private class APIInfo
	{
		/// <summary>
		/// Each entry ties an API value to a server-relative path and to the result type it is
		/// parsed into. Both getAPIPath overloads scan the table by equality, not by position, so
		/// the table need not follow the enum order. When two entries share a key, the earlier one
		/// wins.
		/// </summary>
		public APIInfo( API api, string apiPath, System.Type parserType )
		{
			_api = api;
			_apiPath = apiPath;
			// parserType may be null, as for NONE and QUEST_START_GAME; such entries can be found
			// only through their API value, never through the generic lookup.
			_parserType = parserType;
		}
		//////////////////////////////
		// public
		public API API { get { return _api; } }
		public string APIPath { get { return _apiPath; } }
		/// <summary>
		/// Compared against typeof(T) in getAPIPath&lt;T&gt;, so this property acts as the lookup
		/// key for every generic call in this class.
		/// </summary>
		public System.Type ParserType { get { return _parserType; } }
		//////////////////////////////
		// private
		private API _api;
		private string _apiPath;
		private System.Type _parserType;
	}

    /// <summary>
    /// 必要な処理をここに記述する
    /// </summary>
	protected override List<string> ApiLongPolling_WhiteList
	{
		// Built once on first read and reused afterwards; it holds path strings resolved through
		// the table for the PVP wait and end-check endpoints and the follow battle list, rather
		// than API values.
		get
		{
			if(_longPollingAPIList == null)
			{
				_longPollingAPIList = new List<string>()
				{
					getAPIPath(API.PVP_CHOICE_WAIT),
					getAPIPath(API.PVP_FORMATION_WAIT),
					getAPIPath(API.PVP_JOIN_WAIT),
					getAPIPath(API.PVP_TURN_WAIT),
					getAPIPath(API.PVP_CHECK_END_GAME),
					getAPIPath(API.FOLLOW_GET_CURRENT_BATTLE_LIST),
				};
			}
			return _longPollingAPIList;
		}
	}
	/// <summary>
	/// Null until the getter first runs; after that, the same list instance is returned on every
	/// read.
	/// </summary>
	private List<string> _longPollingAPIList = null;

	/// <summary>
	/// Paths whose responses go through the DBVer comparison in callWebAPIAsObservable; built
	/// lazily on first read in the same way as the long-polling list and queried only with
	/// Contains.
	/// </summary>
	private List<string> CheckBundleVersionApi_Whitelist
    {
        get
        {
			if(_checkBundleVersionApiWhitelist == null)
			{
				_checkBundleVersionApiWhitelist = new List<string>()
				{
					getAPIPath(API.USER_MAINPAGE),
					getAPIPath(API.PVP_GET_ARENA_LIST),
					getAPIPath(API.QUEST_GETMAPLIST),
					getAPIPath(API.PVP_GET_FREEBATTLEINFO),
					getAPIPath(API.PVP_GET_BATTLE_LIST),
					getAPIPath(API.GACHA_GETLIST),
                    getAPIPath(API.SHOP_GETLIST),
	                getAPIPath(API.CHARA_GETSKINLIST),
	                getAPIPath(API.EMBLEM_GETEMBLEM),
                    getAPIPath(API.UNIT_GETLISTSETTING),
                    getAPIPath(API.FOLLOW_SEARCH),
                    getAPIPath(API.UNIT_GETLISTSETTING)
                };
			}
			return _checkBundleVersionApiWhitelist;
        }
    }
    private List<string> _checkBundleVersionApiWhitelist = null;

	/// <summary>
	/// The content manager that OpenDialog hands to UIMaskDialog_Base.openDialog for every dialog,
	/// including the restart prompt raised on a version mismatch.
	/// </summary>
	[SerializeField]
	SAUIContentManager _mng;

	[SerializeField][Disable]
	private string _requestIdBase;
	/// <summary>
	/// Incremented before use, so the first generated id ends in "_1"; nothing in this class resets
	/// it.
	/// </summary>
	[SerializeField][Disable]
	private int _requestIdCount = 0;

	public int LoadingCount
	{
		get
		{
			// Counts cache entries that have not reached CACHED plus the manual counter; an entry
			// that has finished but has not been read is not counted. Example: two preloads still
			// loading, one cached and unread, and _loadingCount at 1 give 2 + 1 = 3.
			return _cacheDic.Count(a => a.Value.State != CacheState.CACHED) + _loadingCount;
		}
	}
	/// <summary>
	/// Manual in-flight counter changed only through LoadingCountUp and LoadingCountDown; nothing
	/// clamps it, so an unmatched Down drives it below zero and lowers LoadingCount.
	/// </summary>
	[SerializeField]
	private int _loadingCount = 0;

	/// <summary>
	/// Preload cache keyed by result type, so at most one request per result type can be loading or
	/// cached at a time, whatever parameters it was sent with.
	/// </summary>
	private Dictionary<System.Type, CacheData> _cacheDic = new Dictionary<System.Type, CacheData>();

	void Awake()
	{
		_userInfo = AccountManager.Instance;
		// The time-of-day prefix, six digits in HHmmss form, separates this run's request ids from
		// those of a run started at a different second, since _requestIdCount starts again from
		// zero each run.
		_requestIdBase = System.DateTime.UtcNow.ToString("HHmmss");
    }

	/// <summary>
	/// The endpoint is resolved from TApiResult by the overload below; apiKind is accepted but
	/// takes no part in the lookup.
	/// </summary>
	public IObservable<TApiResult> callWebAPIAsObservable<TApiResult>( API apiKind, System.Collections.Generic.Dictionary< string, string > apiParam )
	{
		return callWebAPIAsObservable<TApiResult>( apiParam );
	}
	public IObservable<TApiResult> callWebAPIAsObservable<TApiResult>( System.Collections.Generic.Dictionary< string, string > apiParam )
	{
		// A result type absent from the table gives string.Empty here, and that empty key is what
		// callAPICore and the whitelist check then receive.
		var key = getAPIPath<TApiResult>();

		// The caller's dictionary is changed in place. An existing request_id is kept, so calling
		// again with the same dictionary, as the preload retry does, resends the same id instead
		// of drawing a new one.
		if(!apiParam.ContainsKey("request_id"))
		{
			_requestIdCount++;
			// Example: with _requestIdCount at 4, the increment makes it 5, and the id is the time
			// prefix followed by "_5".
			apiParam.Add("request_id", _requestIdBase + "_" + _requestIdCount);
		}

		// Defer postpones callAPICore until subscription, so nothing is sent when this method
		// returns. Each subscription invokes callAPICore again, while the request_id above was
		// fixed once at call time.
		return Observable.Defer(()=>

			callAPICore<TApiResult>( key, apiParam )

			).Do( (SAWWWManagerBase<AppWWWManager>.Header header)=>{

				//固有パラメータがあれば保存しておく
				if(!SAUtility.IsNullOrEmpty( header.baseParam ) )
				{
					var baseParam = SAUtility.ParseJSONtoDictionary( header.baseParam );
					// Replaces BaseParam.Value outright with the parsed dictionary instead of
					// merging into it; an empty baseParam leaves the previous value in place.
					AppGNaviStaticParam.Instance.BaseParam.Value = baseParam;

				}
                // The version check applies only to whitelisted paths; responses from other
                // endpoints pass on even if their DBVer differs.
                if(CheckBundleVersionApi_Whitelist.Contains(key))
                {
                    // An empty DBVer in the header skips the check, so only a version that is both
                    // present and different raises the dialog.
                    if(!SAUtility.IsNullOrEmpty(header.DBVer) && AppManager.DBVer != header.DBVer)
                    {
                        // The dialog is opened inside Do, so the response still flows on to the
                        // subscriber; the restart happens only when the dialog's callback runs
                        // AppManager.Restert.
                        OpenDialog(new UIMaskDialog_OKDialog.Sender()
                                   {
                                        TitleText = "更新があります",
                                        MessageText = "新しいリソースがあります。\nアプリを再起動します。",
                                        Callback = AppManager.Restert
                                   });
                    }
                }



			}).Select(  (SAWWWManagerBase<AppWWWManager>.Header header)=>{
				// The header converts its payload to TApiResult; a null here becomes a
				// CallAPIException with WWW_CONNECT_ERROR in the SelectMany below, so subscribers
				// see either a non-null result or an error.
				return header.getResult<TApiResult>();
			}
		).SelectMany( (TApiResult result)=>
			result == null ? Observable.Throw<TApiResult>(new CallAPIException(ERROR_CODE.WWW_CONNECT_ERROR)) : Observable.Return( result )
		);
	}

	/// <summary>
	/// APIを呼び出す。結果を返す必要がない場合に使用。
	/// </summary>
	/// <typeparam name="T">返り値の型</typeparam>
	public void CallPreloadAPI<T>()
	{
		// Passes null, which the overload replaces with an empty dictionary that will still
		// receive a request_id.
		CallPreloadAPI<T>(null);
	}
	/// <summary>
	/// とりあえずAPIを呼ぶだけ。レスポンスは別の場所で取得する。
	/// </summary>
	public void CallPreloadAPI<T>( System.Collections.Generic.Dictionary< string, string > param ){
		if( param == null ){
			// A fresh dictionary is needed because callWebAPIAsObservable reads and writes
			// request_id on it and would throw on null.
			param = new System.Collections.Generic.Dictionary<string, string>();
		}

		var paramType = typeof(T);

		// Any existing entry, loading or cached, blocks a new request for the same type. The new
		// parameters are dropped with only a log line, so code that wants fresh data must first
		// consume the old entry through GetAPIResponce.
		if( _cacheDic.ContainsKey( paramType ) )
		{
		    SADebug.Log("failed CallPreloadAPI. api=" + paramType.FullName + "\n現在別のAPI呼び出しがロード中またはキャッシュ中です。API呼び出しはキャンセルされます" );
			return;
		}else{
            // The entry is added before the request starts, so IsProcessAPI and LoadingCount
            // report it at once, and PreloadCacheOrWWWCallEnumrator can index _cacheDic right
            // after calling this method.
            _cacheDic.Add( paramType, new CacheData( CacheMode.PRELOAD ) );
		}

		CallPreloadAPIMain<T>( param );
	}
	/// <summary>
	/// Expects the cache entry for T to exist already; CallPreloadAPI adds it, and each retry looks
	/// it up again by type.
	/// </summary>
	private void CallPreloadAPIMain<T>( System.Collections.Generic.Dictionary< string, string > param )
	{
		var paramType = typeof(T);

		// cData is taken once per attempt, so the error and success handlers below update this
		// same entry object.
		var cData = _cacheDic[ paramType ];
		callWebAPIAsObservable<T>( param )
			.DoOnError((Exception ex) => {
				// Each failure raises the entry's retry count before the next attempt is
				// scheduled, so GetRetryCount reflects failures since the last success.
				cData.AddRetry();

				// Waits five seconds and calls this method again with the same dictionary, which
				// already holds request_id, so every attempt carries the same id. Example: two
				// failures and then a success leave RetryCount at 2 until ResetRetry sets it back
				// to 0.
				SAUtility.callLateAfterSecond(5.0f,()=>{
					//APIの再試行を行う
				CallPreloadAPIMain<T>(param);
				});
			})
			.Subscribe( (T result) =>{
            cData.ResetRetry();
            // Storing the result moves the entry to CACHED, which drops it from LoadingCount and
            // releases any coroutine waiting in PreloadCacheOrWWWCallEnumrator.
            cData.SetResult( result );
        });
	}

	/// <summary>
	/// プリロード中もしくはキャッシュ済みか
	/// </summary>
	public bool IsProcessAPI<T>()
	{
		var paramType = typeof(T);

		// True from the moment CallPreloadAPI adds the entry until a read evicts it, so it does
		// not tell a loading entry from a cached one.
		return _cacheDic.ContainsKey( paramType );
	}
	/// <summary>
	/// キャッシュからデータを取得する
	/// </summary>
	public T GetAPIResponce<T>()
	{
		var paramType = typeof(T);

		// Stays default(T) when there is no entry, for example after an earlier read has already
		// evicted the preload.
		T result = default(T);
		if( _cacheDic.ContainsKey( paramType ) ){
			var cData = _cacheDic[ paramType ];

			// If the entry is still NOW_LOADING, _result has not been set yet, so a reference-type
			// T comes back null.
			result = cData.GetResult<T>();

			// Evicting only PRELOAD entries means each preloaded response can be taken once, and
			// the type is free for a new CallPreloadAPI afterwards; entries in other modes would
			// stay after being read.
			if( cData.Mode == CacheMode.PRELOAD )
			{
				//プリロードのキャッシュは一回参照されたら削除する
				_cacheDic.Remove( paramType );
			}
		}

		return result;
	}

	/// <summary>
	/// キャッシュからデータを取得する
	/// キャッシュになかったらWWWで取得を行う
	/// </summary>
	public IEnumerator PreloadCacheOrWWWCallEnumrator<T>(System.Collections.Generic.Dictionary< string, string > param, System.Action<T> cb)
	{
		var t = typeof(T);
		// When there is no entry, this starts a preload with param. When one already exists, param
		// is ignored and the pending request or cached result is used.
		if( !_cacheDic.ContainsKey( t ) ){
			CallPreloadAPI<T>(param);
		}

		// The entry is present here because CallPreloadAPI adds it synchronously, before any
		// network work begins.
		var cData = _cacheDic[ t ];
		// Polls once per frame, since yield return 0 resumes on the next frame; if the entry is
		// already CACHED the loop is skipped entirely.
		while( cData.State != CacheState.CACHED ){
			yield return 0;
		}

		// Reading through GetAPIResponce evicts the preload entry, so this callback is the only
		// consumer of this result.
		cb( GetAPIResponce<T>() );
	}
	public void PreloadCacheOrWWWCall<T>(System.Collections.Generic.Dictionary< string, string > param, System.Action<T> cb){
		// Unity runs a coroutine up to its first yield inside StartCoroutine, so when the result
		// is already cached, cb is invoked before this method returns; otherwise it runs on a
		// later frame.
		StartCoroutine( PreloadCacheOrWWWCallEnumrator<T>(param, cb) );
	}

	/// <summary>
	/// パスを取得
	/// </summary>
	/// <returns>The API path.</returns>
	/// <param name="api">API.</param>
	private string getAPIPath( API api )
	{
		// Linear scan of the table by API value; the first match wins, and a value with no entry
		// gives string.Empty.
		foreach( var apiInfo in _apiInfoList )
		{
			if( apiInfo.API == api )
			{
				return apiInfo.APIPath;
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// パスを取得
	/// </summary>
	/// <returns>The API path.</returns>
	private string getAPIPath<T>()
	{
		var type = typeof(T);
		foreach( var apiInfo in _apiInfoList )
		{
			// Matches on ParserType, so entries with a null parser type, such as QUEST_START_GAME,
			// are never found here; a type missing from the table gives string.Empty.
			if( apiInfo.ParserType == type )
			{
				return apiInfo.APIPath;
			}
		}
		return string.Empty;
	}

	//////////////////////////////////////////////////////////////////////////
	//	以下、アプリで実装したいメソッド
	//////////////////////////////////////////////////////////////////////////
	public static void CallAPI<T>( SAUIContentManager contentRoot, System.Collections.Generic.Dictionary< string, string > param, System.Action<T> callback ){
		if( param == null ){
			// A null param is replaced so that WebAPICallHandler always receives a dictionary.
			param = new System.Collections.Generic.Dictionary<string, string>();
		}

		// The handler's observable is wrapped by ToLoadSequence against contentRoot and subscribed
		// at once. The returned subscription is not kept, so the caller has no handle to dispose
		// it.
		var ob = new WebAPICallHandler<T>( param, callback, contentRoot ).AsObservable().ToLoadSequence<Unit>(contentRoot);

		ob.Subscribe();
	}

	/// <summary>
	/// ダイアログを開く
	/// </summary>
    public static bool OpenDialog(UIMaskDialog_Base.MaskDialogSenderBase sender)
    {
        // Static entry point that routes every dialog through the singleton's serialized _mng,
        // whichever object calls it.
        return UIMaskDialog_Base.openDialog(Instance._mng, sender);
    }

	/// <summary>
	/// 現在の再試行回数を取得
	/// </summary>
	public static int GetRetryCount()
	{
		// Returns 0 when there is no cache dictionary; otherwise it sums RetryCount over every
		// entry, loading or cached. Example: entries with 2 and 1 failures give 3.
		if( Instance._cacheDic == null )
		{
			return 0;
		}

		int count = 0;
		foreach( var key in Instance._cacheDic.Keys )
		{
			count += Instance._cacheDic[key].RetryCount;
		}
		return count;
	}

	/// <summary>
	/// 通信中カウンタをアップする
	/// </summary>
	public static void LoadingCountUp(){
		// Each Up must be matched by a Down, because LoadingCount adds this counter directly to
		// the count of unfinished cache entries.
		Instance._loadingCount++;
	}
	/// <summary>
	/// 通信中カウンタをダウンする
	/// </summary>
	public static void LoadingCountDown(){
		Instance._loadingCount--;
	}
	//////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// プリロード中のAPIキャッシュ情報
	/// </summary>
	private class CacheData
	{
		private CacheMode _cacheMode;
		private CacheState _state;

		/// <summary>
		/// Held as object so one dictionary can store results of any type; GetResult casts it back
		/// to the caller's T.
		/// </summary>
		private object _result;
		/// <summary>
		/// Counts failures since the last success; it is changed only by AddRetry and ResetRetry.
		/// </summary>
		private int _retryCount;

		public CacheData( CacheMode mode )
		{
			_cacheMode = mode;
			// A new entry starts as NOW_LOADING and stays so until SetResult; LoadingCount and the
			// coroutine wait loop both read this state.
			_state = CacheState.NOW_LOADING;
		}

		public void SetResult( object result )
		{
			_result = result;
			// The state changes only here, from NOW_LOADING to CACHED; nothing moves it back,
			// because consumed entries are removed from the dictionary instead.
			_state = CacheState.CACHED;
		}
		public T GetResult<T>()
		{
			// An unchecked cast that throws InvalidCastException if T does not match the stored
			// object's type; callers avoid this by keying the dictionary with typeof(T).
			return (T)_result;
		}

		public CacheMode Mode{ get{ return _cacheMode; } }
		public CacheState State{ get{ return _state; } }

		public void AddRetry(){
			_retryCount++;
		}
		public void ResetRetry(){
			_retryCount = 0;
		}
		public int RetryCount{ get{ return _retryCount; } }
	}

	/// <summary>
	/// Lifecycle of a cache entry: it is constructed as NOW_LOADING and moved to CACHED by
	/// SetResult.
	/// </summary>
	private enum CacheState
	{
		NONE,
		NOW_LOADING,
		CACHED,
	}
	/// <summary>
	/// Mode decides eviction in GetAPIResponce: PRELOAD entries are removed on first read, and
	/// entries in any other mode are kept.
	/// </summary>
	private enum CacheMode
	{
		NONE,
		PRELOAD,
		TIMESPAN,
		ETERNITY,
	}
}
