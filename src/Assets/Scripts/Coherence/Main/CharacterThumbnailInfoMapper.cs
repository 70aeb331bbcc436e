/*
 * Converts the records returned by several server APIs into CharacterThumbnailInfo objects, which
 * start loading sprites as soon as they are built. Every overload builds the portrait ID as
 * "RES_ID_I" + FILE_PATH + "_ICON". Heroes are treated as leaders, with the mastery level taken
 * from LEVEL and a frame rarity of 0; servants get a frame rarity of RARE_RANK / 10. Records that
 * carry no character stats get placeholder values of 1 for HP, attack and deck order, and
 * attribute NONE. ToLevelupInfo and GetAwakeLevel are the shared helpers for level-up lists and
 * charge skill points.
 */
using WeldaNex;
using System.Collections.Generic;
using System.Linq;


public static class CharacterThumbnailInfoMapper
{
	private const string CHARACTER_THUMBNAIL_RESID_FORMAT	= "RES_ID_I{0}_ICON";
	/// <summary>
	/// Portrait used when a hero-list slot has no matching character data.
	/// </summary>
	private const string CHARACTER_THUMBNAIL_RESID_EMPTY	= "RES_ID_I504_EMPTY_ICON";

	//
	// NOTE: CharacterThumbnailInfo should not have reference to same id(such as charaInfo.CHARA_ID) since mapped CharacterThumbnailInfo will create another resource id.
	// Ex:	RES_ID_SP_BTL_CHICON_XXX_00 is created with RES_ID_BTL_CHRACTER_XXX_ICON, since both CharacterThumbnailInfo is created from same charaInfo.
	//

	//
	// Methods
	// 
	// Use Battle/GetBattleInfo.
	public static CharacterThumbnailInfo	ToCharacterThumbnailInfo(
		this API_battle_getBattleInfo.deckInfo	deckInfo,
		SAResourceLoadHelper							loader = null
	)
	{
		// Charge count of the first main skill, or 0 when there is none.
		int awakeLevel = GetAwakeLevel( deckInfo.charaInfo.SKILL_INFO );

		List< CharacterThumbnailInfo.LevelupInfo > listLevelup = null;
		// Level-up rows are kept only for servants at level 1 or above; e.g. LEVEL 4 keeps entries
		// 0 to 2, one per level gained.
		if( deckInfo.charaInfo.ITEM_DIV_CODE != (int)API_item_div.HERO && deckInfo.charaInfo.LEVEL > 0 )
		{
			listLevelup = deckInfo.charaInfo.LEVEL_UP_INFO.GetRange(0, deckInfo.charaInfo.LEVEL - 1).Select( info => info.ToLevelupInfo() ).ToList();
		}

		// Integer division drops the units digit, e.g. RARE_RANK 35 gives frame rarity 3. HP comes
		// from NOW_HP, the current value, rather than TOTAL_HP.
		return new CharacterThumbnailInfo
		(
			deckInfo.charaInfo.CHARA_ID,
			deckInfo.charaInfo.ITEM_CODE,
			deckInfo.charaInfo.ITEM_NAME,
			deckInfo.charaInfo.ITEM_DIV_CODE == (int)API_item_div.HERO ? 0 : ( deckInfo.charaInfo.RARE_RANK / 10 ),	// Hero(MenuChara501): 0, Servant(MenuChara800): 1-5.
			deckInfo.charaInfo.ITEM_DIV_CODE == (int)API_item_div.HERO ? deckInfo.charaInfo.LEVEL : 0,
			deckInfo.NOW_HP,
			deckInfo.charaInfo.TOTAL_ATTACK,
			deckInfo.DECK_ORDER,
			( CharacterThumbnailInfo.ATTRIBUTE ) deckInfo.charaInfo.ATTRIBUTE_CODE,
			string.Format( CHARACTER_THUMBNAIL_RESID_FORMAT, deckInfo.charaInfo.FILE_PATH ),
			awakeLevel,		// Charge Skill Point

			deckInfo.charaInfo.ITEM_DIV_CODE == (int)API_item_div.HERO,	// IsLeader, false if fetching servant data.
			listLevelup,

			loader
		);
	}

	// Use Unit/GetHeroList.
	public static CharacterThumbnailInfo	ToCharacterThumbnailInfo( this API_unit_getHeroList.positionInfo source, List< API_common.charaInfo > charaInfoList, SAResourceLoadHelper loader = null )
	{
		// Finds the character occupying this slot by CHARA_ID; a null result means no character
		// data was found for the slot.
		API_common.charaInfo charaInfo = charaInfoList.FirstOrDefault( info => info.CHARA_ID == source.CHARA_ID );

		// The placeholder still separates leader from servant through LEADER_FLG. Leaders get
		// frame rarity 0 and the base leader frame; servants get rarity 1 and
		// "RES_ID_COMMONUI_THUMB_FRAME_01". Attribute NONE keeps the attribute icon from loading.
		if( charaInfo == null )
		{
			// Empty, just in case.
			return new CharacterThumbnailInfo(
							0,
							0,
							"Empty",
							source.LEADER_FLG == 1 ? 0 : 1,	// Hero: 0, Servant: Since CharaInfo.ITEM_DIV_CODE is NULL, use LEADER_FLG to judge this item is hero or not. 
							0,								// MasteryLv
							0,
							0,
							source.POSITION_CODE,
							CharacterThumbnailInfo.ATTRIBUTE.NONE,
							CHARACTER_THUMBNAIL_RESID_EMPTY,
							0,
							source.LEADER_FLG == 1,
							null,
							loader
			);
		}
		else
		{
			List< CharacterThumbnailInfo.LevelupInfo > listLevelup = null;
			if( charaInfo.ITEM_DIV_CODE != (int)API_item_div.HERO && charaInfo.LEVEL > 0 )
			{
				listLevelup = charaInfo.LEVEL_UP_INFO.GetRange(0, charaInfo.LEVEL - 1).Select( info => info.ToLevelupInfo() ).ToList();
			}

			// Here frame rarity follows LEADER_FLG while mastery level follows ITEM_DIV_CODE, and
			// HP is TOTAL_HP. The charge skill point comes from the first skill with SKILL_DIV 1,
			// found with First, which throws when no such skill exists.
			return new CharacterThumbnailInfo
			(
				charaInfo.CHARA_ID,
				charaInfo.ITEM_CODE,
				charaInfo.ITEM_NAME,
				source.LEADER_FLG == 1 ? 0 : ( charaInfo.RARE_RANK / 10 ),	// Hero: 0, Servant: 1-5.
				charaInfo.ITEM_DIV_CODE == (int)API_item_div.HERO ? charaInfo.LEVEL : 0,
				charaInfo.TOTAL_HP,
				charaInfo.TOTAL_ATTACK,
				source.POSITION_CODE,
				( CharacterThumbnailInfo.ATTRIBUTE ) charaInfo.ATTRIBUTE_CODE,
				string.Format( CHARACTER_THUMBNAIL_RESID_FORMAT, charaInfo.FILE_PATH ),
				charaInfo.SKILL_INFO.First( info => info.SKILL_DIV == 1 ).CHARGE_COUNT,		// Charge Skill Point.

				source.LEADER_FLG == 1,
				listLevelup,

				loader
			);
		}
	}

	// Use Quest/GetAreaList.
	public static CharacterThumbnailInfo	ToCharacterThumbnailInfo(
		this API_quest_getAreaList.deckInfo	source,
		SAResourceLoadHelper						loader = null
	)
	{
		// Same mapping as the battle deck overload; for non-heroes the level-up list is the first
		// LEVEL - 1 entries, e.g. LEVEL 3 keeps two.
		int awakeLevel = GetAwakeLevel( source.charaInfo.SKILL_INFO );
		return new CharacterThumbnailInfo
		(
			source.charaInfo.CHARA_ID,
			source.charaInfo.ITEM_CODE,
			source.charaInfo.ITEM_NAME,
			source.charaInfo.ITEM_DIV_CODE == (int)API_item_div.HERO ? 0 : ( source.charaInfo.RARE_RANK / 10 ),	// Hero(MenuChara501): 0, Servant(MenuChara800): 1-5.
			source.charaInfo.ITEM_DIV_CODE == (int)API_item_div.HERO ? source.charaInfo.LEVEL : 0,
			source.NOW_HP,
			source.charaInfo.TOTAL_ATTACK,
			source.DECK_ORDER,
			( CharacterThumbnailInfo.ATTRIBUTE ) source.charaInfo.ATTRIBUTE_CODE,
			string.Format( CHARACTER_THUMBNAIL_RESID_FORMAT, source.charaInfo.FILE_PATH ),
			awakeLevel,		// ChargeSkillPoint.

			source.charaInfo.ITEM_DIV_CODE == (int)API_item_div.HERO,	// false if fetching servant data.
			source.charaInfo.ITEM_DIV_CODE == (int)API_item_div.HERO ? null : source.charaInfo.LEVEL_UP_INFO.GetRange(0, source.charaInfo.LEVEL - 1).Select( info => info.ToLevelupInfo() ).ToList(),
			loader
		);
	}

	// Use Pvp/GetArenaList.
	public static CharacterThumbnailInfo	ToCharacterThumbnailInfo(
		this API_pvp_getArenaList.heroInfo	source,
		SAResourceLoadHelper							loader = null
	)
	{
		// Arena hero records carry no stats, so this yields a leader thumbnail with mastery 0: the
		// base leader frame and backgrounds, no mastery icon and no attribute icon.
		return new CharacterThumbnailInfo
		(
			0,
			source.ITEM_CODE,
			source.ITEM_NAME,
			0,
			0,
			1,
			1,
			1,
			CharacterThumbnailInfo.ATTRIBUTE.NONE,	// No data available in arena, coherence.
			string.Format( CHARACTER_THUMBNAIL_RESID_FORMAT, source.FILE_PATH ),
			0,
			true,

			null,
			loader
		);
	}

	// Use Quest/GetStageList.
	public static CharacterThumbnailInfo	ToCharacterThumbnailInfo(
		this API_quest_getStageList.achievementInfo		source,
		SAResourceLoadHelper				loader = null
	)
	{
		// Treated as a non-leader with frame rarity 0, so the frame ID ends in 00 and the
		// non-leader backgrounds are used.
		return new CharacterThumbnailInfo
		(
			0,
			source.ITEM_CODE,
			source.ITEM_NAME,
			0,
			0,
			1,
			1,
			1,
			CharacterThumbnailInfo.ATTRIBUTE.NONE,	// No data available.
			string.Format( CHARACTER_THUMBNAIL_RESID_FORMAT, source.FILE_PATH ),
			0,
			false,

			null,
			loader
		);
	}

	// Use Master/getMasterData.
	public static CharacterThumbnailInfo	ToCharacterThumbnailInfo(
		this API_common.skinInfo				source,
		SAResourceLoadHelper					loader = null
	)
	{
		// Built the same way as the stage achievement record: a non-leader with frame rarity 0 and
		// no stats.
		return new CharacterThumbnailInfo
		(
			0,
			source.ITEM_CODE,
			source.ITEM_NAME,
			0,
			0,
			1,
			1,
			1,
			CharacterThumbnailInfo.ATTRIBUTE.NONE,	// No data available.
			string.Format( CHARACTER_THUMBNAIL_RESID_FORMAT, source.FILE_PATH ),
			0,
			false,

			null,
			loader
		);
	}

	// No match service api.
	public static CharacterThumbnailInfo	ToCharacterThumbnailInfo(
		this API_common.charaInfo	source,
		SAResourceLoadHelper							loader = null
	)
	{
		// Keeps level-up data by default.
		return ToCharacterThumbnailInfo( source, true, loader );
	}

	public static CharacterThumbnailInfo	ToCharacterThumbnailInfo(
		this API_common.charaInfo	source,
		bool								isUseLevelInfo,
		SAResourceLoadHelper							loader = null
	)
	{
		// Uses the CHARGE_COUNT of the first main skill; null entries are skipped, and the value
		// stays 0 when no main skill exists.
		int chargeSkillPoint = 0;
		foreach( API_common.skillInfo skillInfo in source.SKILL_INFO )
		{
			// coherence.
			if( skillInfo == null )
			{
				continue;
			}

			// SKILL_DIV=1 is main skill.
			if( skillInfo.SKILL_DIV == 1 )
			{
				chargeSkillPoint = skillInfo.CHARGE_COUNT;
				break;
			}
		}

		// The level-up list is built only for non-heroes, and only when isUseLevelInfo is set and
		// LEVEL_UP_INFO is non-empty with at least LEVEL - 1 entries. For example, LEVEL 5 with 4
		// entries keeps all 4, while LEVEL 5 with 3 entries gives null.
		return new CharacterThumbnailInfo
		(
			source.CHARA_ID,
			source.ITEM_CODE,
			source.ITEM_NAME,
			source.ITEM_DIV_CODE == (int)API_item_div.HERO ? 0 : ( source.RARE_RANK / 10 ),	// Hero(MenuChara501): 0, Servant(MenuChara800): 1-5.
			source.ITEM_DIV_CODE == (int)API_item_div.HERO ? source.LEVEL : 0,
			source.TOTAL_HP,
			source.TOTAL_ATTACK,
			1,				// CharaInfo does not have DeckOrder, so just specify 1.
			( CharacterThumbnailInfo.ATTRIBUTE ) source.ATTRIBUTE_CODE,
			string.Format( CHARACTER_THUMBNAIL_RESID_FORMAT, source.FILE_PATH ),
			chargeSkillPoint,
			source.ITEM_DIV_CODE == (int)API_item_div.HERO,	// false if fetching servant data.

			source.ITEM_DIV_CODE == (int)API_item_div.HERO ? null : isUseLevelInfo && source.LEVEL_UP_INFO != null && source.LEVEL_UP_INFO.Count >= source.LEVEL - 1 && source.LEVEL_UP_INFO.Count > 0
											? source.LEVEL_UP_INFO.GetRange(0, source.LEVEL - 1).Select( info => info.ToLevelupInfo() ).ToList() : null,
			loader
		);
	}

	//
	// Duplicate codes with LevelUpConfirmPopup.cs.
	//
	public static CharacterThumbnailInfo.LevelupInfo	ToLevelupInfo(
		this API_common.levelUpInfo	source
	)
	{
		// Copies the three per-level increases one to one.
		return new CharacterThumbnailInfo.LevelupInfo(
			source.HP_PLUS,
			source.ATTACK_PLUS,
			source.SPEED_PLUS
		);
	}

	/// <summary>
	/// Returns the CHARGE_COUNT of the first SKILL_DIV 1 entry, or 0 when the list has none.
	/// </summary>
	private static int GetAwakeLevel(List<API_common.skillInfo> skList)
    {
		var awakeLevel = 0;
		foreach (API_common.skillInfo skillInfo in skList)
		{
			// SKILL_DIV=1 is main skill.
			if (skillInfo.SKILL_DIV == 1)
			{
				awakeLevel = skillInfo.CHARGE_COUNT;
				break;
			}
		}

		return awakeLevel;
	}
}
