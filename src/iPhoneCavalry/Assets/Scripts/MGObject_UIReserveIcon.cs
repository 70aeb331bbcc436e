/*
 * Draws a reserve unit icon. When the base class's SetData calls Init, it looks up the unit by
 * deck id and side, sets the portrait, attribute and frame, and starts with dragging disabled.
 * DragDropActive switches the drag component on the same GameObject and dims the portrait while
 * dragging is off. The change methods let callers swap single sprites directly.
 */
using UnityEngine;
using WeldaNex;

public class MGObject_UIReserveIcon : MGObject_UIUnitIconBase
{
    [SerializeField] private UISprite _iconSprite;
    [SerializeField] private UISprite _iconFrame;
    [SerializeField] private UISprite _iconAttribute;

    public UISprite IconSprite
    {
        get { return this._iconSprite; }
    }

    public UISprite IconFrame
    {
        get { return this._iconFrame; }
    }

    public UISprite IconAttribute
    {
        get { return this._iconAttribute; }
    }

    protected override void Init()
    {
        // DeckID and IsEnemy are stored by SetData just before this runs.
        var data = MGManager.BattleInfo.getAllChrParam(this.DeckID, this.IsEnemy);
        MGManager.PrefabManager.get<SAResourceManager.SpritePair>("RES_ID_" + data.ChrImgPath).SetSprite(this._iconSprite);
        this._iconAttribute.spriteName = "MaingameScreen_ico_attribute_" + string.Format("{0:D2}", data.Type);
        this.setIconFrame(data.IsHero, data.RARE_RANK, data.Level);
        this.DragDropActive(false);
    }

    public void DragDropActive(bool isActive)
    {
        var mono = this.GetComponent<UIObject_DragDropItem>();
        // With no drag component, this returns before changing the portrait color.
        if (mono == null) {
            return;
        }

        mono.reset();
        if (isActive) {
            mono.enabled = true;
            this._iconSprite.color = new Color(1f, 1f, 1f);
        } else {
            mono.enabled = false;
            // A disabled icon is tinted half grey to show it cannot be dragged.
            this._iconSprite.color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// Uses the same frame rule as the detail panel: a hero at level 9 gives _00_02, and a non-hero
    /// with RARE_RANK 20 gives MaingameScreen_thumb_frame_02.
    /// </summary>
    public void setIconFrame(bool isHero, int reality, int level)
    {
        if (isHero) {
            var frameNum = 0;
            if (level < 6) {
                frameNum = 0;
            } else if (level < 9) {
                frameNum = 1;
            } else {
                frameNum = 2;
            }

            this._iconFrame.spriteName = "MaingameScreen_thumb_frame_00" + (frameNum > 0 ? "_" + string.Format("{0:D2}", frameNum) : "");
        } else {
            this._iconFrame.spriteName = "MaingameScreen_thumb_frame_0" + (reality / 10);
        }
    }

    public void changeIconSprite(string name)
    {
        // The name is uppercased into the id, e.g. c001 becomes RES_ID_C001; a null result leaves
        // the current portrait.
        var _sprite = MGManager.PrefabManager.get<SAResourceManager.SpritePair>("RES_ID_" + name.ToUpper());
        if (_sprite != null) {
            _sprite.SetSprite(this._iconSprite);
        }
    }

    public void changeIconFrame(string name)
    {
        this._iconFrame.spriteName = name;
    }

    public void changeIconAttribute(string name)
    {
        this._iconAttribute.spriteName = name;
    }

    public void resetSize()
    {
        // The Vector2 converts to a Vector3 with z set to 0.
        this._iconSprite.transform.localScale = new Vector2(1f, 1f);
    }
}
