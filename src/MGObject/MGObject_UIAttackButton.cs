/*
 * Lets a reserve icon be dragged onto another reserve icon so the two swap places. On drag start
 * the icon's position is remembered and its three sprite layers are raised to depths 1000–1002, so
 * it draws above every other icon while it moves. On release over a surface whose name contains
 * "MGObject_UIReserveIcon", the sprite, frame, attribute and deck ID are exchanged with that
 * surface's icon, and the battle manager's reservation list is swapped to match. When the drag
 * ends, the icon snaps back to its start position and its depths drop back to 1–3.
 */
using System;
using UnityEngine;

public class UIObject_DragDropItem : UIDragDropItem {

    [SerializeField]
    private MGObject_UIReserveIcon _unitIcon = null;
    public MGObject_UIReserveIcon UnitIcon
    {
        get { return _unitIcon; }
    }

    /// <summary>
    /// Position recorded at drag start and restored at drag end. Vector3.zero doubles as "never
    /// dragged", which reset() relies on.
    /// </summary>
    Vector3 _startPosition = Vector3.zero;


    protected override void OnDragDropEnd()
    {
        base.transform.localPosition = _startPosition;
        _unitIcon.IconSprite.depth = 1;
        _unitIcon.IconFrame.depth = 2;
        _unitIcon.IconAttribute.depth = 3;
        base.OnDragDropEnd();
    }

    protected override void OnDragStart()
    {
        _unitIcon.IconSprite.depth = 1000;
        _unitIcon.IconFrame.depth = 1001;
        _unitIcon.IconAttribute.depth = 1002;
        _startPosition = base.transform.localPosition;
        base.OnDragStart();
    }



    //どのオブジェクトの上でドロップされたか
    protected override void OnDragDropRelease(GameObject surface)
    {
        //ドロップした先にオブジェクトがあったら、そのアイコンと今ドラッグしてるアイコンを入れ替える
        if (surface != null && surface.name.Contains("MGObject_UIReserveIcon"))
        {
            // The dragged icon's values are saved first because the next steps overwrite them with
            // the target's values.
            string base_icon = _unitIcon.IconSprite.spriteName;
            string base_flame = _unitIcon.IconFrame.spriteName;
            string base_attr = _unitIcon.IconAttribute.spriteName;
            int base_deckID = _unitIcon.DeckID;

            UIObject_DragDropItem target = surface.GetComponent<UIObject_DragDropItem>();

            //入れ替える前にデッキIDが分かるように入れ替え前のデッキIDを取得しておく
            int target_deckID = target.UnitIcon.DeckID;

            //お互いのアイコンを入れ替え
           _unitIcon.changeIconSprite(target._unitIcon.IconSprite.spriteName);
           _unitIcon.changeIconFrame(target._unitIcon.IconFrame.spriteName);
           _unitIcon.changeIconAttribute(target._unitIcon.IconAttribute.spriteName);
           // The deck IDs are swapped along with the artwork so that each icon still points at the
           // deck slot its picture belongs to.
           _unitIcon.SetDeckId(target_deckID);

            target.UnitIcon.changeIconSprite(base_icon);
            target.UnitIcon.changeIconFrame(base_flame);
            target.UnitIcon.changeIconAttribute(base_attr);
            target.UnitIcon.SetDeckId(base_deckID);


            //バトルマネージャが持っている予約情報も入れ替え
            MGManager.BattleInfo.ReplacementChrList(base_deckID, target_deckID, false);
        }


        base.OnDragDropRelease(surface);
    }

    public void reset()
    {
        // Does nothing until a drag has recorded a start position. A start position that really is
        // Vector3.zero is therefore never restored here.
        if (_startPosition != Vector3.zero && base.transform.localPosition != _startPosition)
        {
            base.transform.localPosition = _startPosition;
        }
    }
}
