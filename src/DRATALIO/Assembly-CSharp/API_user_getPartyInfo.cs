/*
 * Describes three parties held as fixed fields PARTY_1 to PARTY_3 rather than a list, so code that
 * walks them must name each field. Each partyInfo nests a guardianInfo and five characterInfo
 * slots, and each characterInfo nests a weapon, a shield, and right and left skills that share the
 * skillInfo type. All these nested references start null until assigned.
 */
using LitJson;
using UnityEngine;


public class API_user_getPartyInfo : ApiParserBase
{
	public class result
	{
		public partyInfo PARTY_1;
		public partyInfo PARTY_2;
		public partyInfo PARTY_3;
	}

	public class partyInfo
	{
		public int PARTY_ID;
		/// <summary>
		/// Despite the _ID names, these fields hold whole objects, so the guardian's id is read as
		/// GUARDIAN_ID.GUARDIAN_ID and a character's id as CHARA_1_ID.CHARA_ID.
		/// </summary>
		public guardianInfo GUARDIAN_ID;
		public characterInfo CHARA_1_ID;
		public characterInfo CHARA_2_ID;
		public characterInfo CHARA_3_ID;
		public characterInfo CHARA_4_ID;
		public characterInfo CHARA_5_ID;
	}

	public class guardianInfo
	{
		public int GUARDIAN_ID;
		public int GUARDIAN_TYPE;
		public int VALUE;
	}

	public class characterInfo
	{
		public int CHARA_ID;
		public string CHARA_NAME;
		public string CHARA_IMAGE;
		public int MAX_HP;
		public int ATTRIBUTE;
		public int ATK;
		public int DEF;
		public int SPD;
		public int HIT;
		public int AVOID;
		public weaponInfo WEAPON_INFO;
		public shieldInfo SHILED_INFO;
		public skillInfo RIGHT_SKILL_INFO;
		public skillInfo LEFT_SKILL_INFO;
	}

	public class weaponInfo
	{
		public int WEAPON_ID;
		public int RANGE;
		public int POWER;
	}

	public class shieldInfo
	{
		public int SHIELD_ID;
		public int SHILED_TYPE;
	}

	public class skillInfo
	{
		public int SKILL_ID;
		public string SKILL_NAME;
		public int SKILL_TYPE;
		public int RANGE;
		public int POWER;
		public int ATK_COUNT;
		public int BAD_STATUS;
		public int PERIOD;
		public int STAR_A;
		public int STAR_B;
		public string COMMENT;
	}
}
