/*
 * Maps the skill-charge effect to an Entity type through GetEntityType.
 */
using System;
using MGDef;
using Skill;
using CommonLogic;
using UnityEngine;

namespace SkillCode0081
{
    /// <summary>
    /// スキルチャージ.
    /// </summary>
    public class ParsedEffectMaster : Skill.ParsedEffectMaster
    {
        public ParsedEffectMaster()
        {
        }

        public override System.Type GetEntityType {
            get {
                return typeof(Entity);
            }
        }
    }
}
