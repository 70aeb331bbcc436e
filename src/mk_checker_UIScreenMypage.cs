/*
 * Declares an empty screen class deriving from SAUIScreenBase that adds nothing to it.
 */
using UnityEngine;
using WeldaNex;

public class UIScreenMypage : SAUIScreenBase {
}
