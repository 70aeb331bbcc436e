/*
 * Declares the stage maker screen; all its behavior comes from SAUIScreenBase.
 */
using WeldaNex;
using UnityEngine;

public class UIScreenStageMaker : SAUIScreenBase
{
}
