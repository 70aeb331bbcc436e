/*
 * Skill master variant that parses like the base and keeps its own charge counter, set to zero on
 * construction.
 */
using UnityEngine;
using MGDef;

namespace Skill
{
    public class MGParsedSkillMaster_ChargeSkill : ParsedSkillMasterBase
    {
    	private int					_chargeCount;
    	
    	// コンストラクタ
        public MGParsedSkillMaster_ChargeSkill(MGChrParam owner, API_common.skillInfo info) : base(owner, info)
        {
        	_chargeCount = 0;
        }
    }
}
