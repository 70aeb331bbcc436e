/*
 * Skill master variant built entirely by the base constructor, with an extra private counter
 * field.
 */
using UnityEngine;
using MGDef;

namespace Skill
{
    public class MGParsedSkillMaster_GuardianSkill : ParsedSkillMasterBase
    {
    	private int _chargeCount;
    	
        public MGParsedSkillMaster_GuardianSkill(MGChrParam owner, API_common.skillInfo info) : base(owner, info)
        {
        }
    }
}
