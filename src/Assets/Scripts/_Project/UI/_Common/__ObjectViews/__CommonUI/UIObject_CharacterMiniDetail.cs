/// <summary>
/// Read-only data holder for a character's mini detail: thumbnail info, charge skill and ability
/// texts, status error text, race text, cost with its type text, speed, attribute and a skin flag.
/// All values are set once by the constructor. Its parameter order differs from the property order
/// (cost type follows cost, speed precedes race), so callers must follow the parameter list.
/// </summary>
public class CharacterMiniDetailInfo
{
	public CharacterThumbnailInfo CharacterThumbnailInfo { get; private set; }
	
	public string ChargeSkillText { get; private set; }

	public string Ability1Text { get; private set; }

	public string Ability2Text { get; private set; }

	public string StatusErrorText { get; private set; }

	public string CharacterRaceText { get; private set; }

	public int Cost { get; private set; }

	public int Spd { get; private set; }

	public int Attribute { get; private set; }
	
	public string CostTypeText { get; private set; }

	public bool IsSkin { get; private set; }
	
	public CharacterMiniDetailInfo(
		CharacterThumbnailInfo characterThumbnailInfo,
		string chargeSkillText,
		string ability1Text,
		string ability2Text,
		string statusErrorText,
		int cost,
		string costTypeText,
		int spd,
		string characterRaceText,
		int attribute,
		bool isSkin)
	{
		CharacterThumbnailInfo = characterThumbnailInfo;
		ChargeSkillText = chargeSkillText;
		Ability1Text = ability1Text;
		Ability2Text = ability2Text;
		StatusErrorText = statusErrorText;
		Cost = cost;
		Spd = spd;
		CharacterRaceText = characterRaceText;
		Attribute = attribute;
		CostTypeText = costTypeText;
		IsSkin = isSkin;
	}
}
