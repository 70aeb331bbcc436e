/*
 * Reports this skill code's Entity class through the GetEntityType override.
 */
namespace SkillCode0041
{

    public class ParsedEffectMaster : Skill.ParsedEffectMaster
    {
        public override global::System.Type GetEntityType { get { return typeof(Entity); } }
    }
}
