/*
 * Declares an arena screen class that adds nothing to SAUIScreenBase.
 */
using WeldaNex;

public class UIScreenArena : SAUIScreenBase {
}
