/*
 * Declares the string event keys used for KPI tracking on top of SAKpiManagerBase, covering login
 * bonus, gacha, enhance, friend, tutorial, quest, PvP, level up, spend and shop events.
 */
using UnityEngine;
using WeldaNex;

/// <summary>
/// アプリケーションのKPIマネージャ
/// </summary>
public class AppKpiManager : SAKpiManagerBase
{
	public const string EVENT_KEY_GAME_LOGINBONUS_SHOW = "game_loginBonus_show";
	public const string EVENT_KEY_GAME_GACHA_EXECUTE = "game_gacha_execute";
	public const string EVENT_KEY_GAME_CHARAENHANCE_EXECUTE = "game_charaEnhance_execute";
	public const string EVENT_KEY_GAME_FRIEND_REQUEST = "game_friend_request";
	public const string EVENT_KEY_GAME_TUTORIAL_START = "game_tutorial_start";
	public const string EVENT_KEY_GAME_TUTORIAL_END = "game_tutorial_end";
	public const string EVENT_KEY_GAME_QUEST_START = "game_quest_start";
	public const string EVENT_KEY_GAME_QUEST_END = "game_quest_end";
	public const string EVENT_KEY_GAME_PVP_START = "game_pvp_start";
	public const string EVENT_KEY_GAME_PVP_END = "game_pvp_end";
	public const string EVENT_KEY_USER_LEVELUP = "user_levelup";
	public const string EVENT_KEY_SPEND_PAYGACHA = "spend_payGacha";
	public const string EVENT_KEY_SPEND_RECOVER_AP = "spend_recoverAp";
	/// <summary>
	/// The constant name follows the game_ pattern, but its value is buy_gem, so search by value
	/// when tracing it.
	/// </summary>
	public const string EVENT_KEY_GAME_SHOP_EXECUTE = "buy_gem";

	/// <summary>
	/// A private constructor blocks construction from outside, so the class serves only as a holder
	/// for its constants.
	/// </summary>
	private AppKpiManager()
	{
	}
}
