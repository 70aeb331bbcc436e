/*
 * Screen type with no members of its own; behaviour comes from SAUIScreenBase.
 */
using UnityEngine;
using WeldaNex;

public class UIScreenHeroesQuestSelect : SAUIScreenBase
{
}
