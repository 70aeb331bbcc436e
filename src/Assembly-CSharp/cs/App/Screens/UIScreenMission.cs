/*
 * Declares a screen type with no members of its own, so all behaviour comes from SAUIScreenBase.
 */
using WeldaNex;

public class UIScreenMission : SAUIScreenBase
{
}
