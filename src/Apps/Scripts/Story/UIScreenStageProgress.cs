/*
 * Declares a screen type that adds no members to SAUIScreenBase.
 */
using WeldaNex;

public class UIScreenStageProgress : SAUIScreenBase
{
}
