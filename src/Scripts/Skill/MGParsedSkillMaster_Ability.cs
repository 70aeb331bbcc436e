/*
 * Skill master variant that adds nothing to the base parsing or behavior.
 */
using UnityEngine;
using MGDef;

namespace Skill
{
    public class MGParsedSkillMaster_Ability : ParsedSkillMasterBase
    {
        public MGParsedSkillMaster_Ability(MGChrParam owner, API_common.skillInfo info) : base(owner, info)
        {
        }
    }
}
