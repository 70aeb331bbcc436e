/*
 * Adds no members to SAUIScreenBase and exists only as a separate screen type.
 */
using WeldaNex;

public class UIScreenRival : SAUIScreenBase
{
}
