/*
 * Declares a screen type that adds no members to SAUIScreenBase.
 */
using UnityEngine;
using WeldaNex;

public class UIScreenElection : SAUIScreenBase
{

}
