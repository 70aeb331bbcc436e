/*
 * Mini character manager for the my-page dialog: after the base setup it loops the IDLE_MYPAGE
 * motion, and it replaces the base Update with one that does nothing.
 */
using System;

using UnityEngine;

using WeldaNex;


using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class UIObject_MypageMiniCharaDialog_MiniChar : MiniCharaManagerBase
{
    public override void initMotion()
    {
        base.initMotion();
        ChangeMotion(false, MiniCharacterController.MOTION_TYPE.IDLE_MYPAGE, MiniCharacterController.TIMES_PLAY.LOOP);
    }

    public override void Update()
    {
    }
}
