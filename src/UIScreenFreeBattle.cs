/*
 * Declares an empty screen class that adds nothing to SAUIScreenBase.
 */
using WeldaNex;

public class UIScreenFreeBattle : SAUIScreenBase {
}
