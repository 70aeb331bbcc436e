/*
 * Title screen class with no members of its own; everything comes from SAUIScreenBase.
 */
using WeldaNex;

public class UIScreenTitle : SAUIScreenBase
{
}
