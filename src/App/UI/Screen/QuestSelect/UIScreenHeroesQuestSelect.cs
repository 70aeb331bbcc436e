using UnityEngine;

public class UIScreenHeroesQuestSelect : SAUIScreenBase
{
}
