/*
 * Switches a stage crystal icon to a success look, with its label shown and the sprite swapped, or
 * to a failed look tinted gray.
 */
using UnityEngine;

public class UIObject_StageCrystal : MonoBehaviour
{
    [SerializeField]
    private UISprite _sprCrystal;
    [SerializeField]
    private UILabel _label;

    public void SetSuccessCrystal()
    {
        _label.gameObject.SetActive(true);
        _sprCrystal.spriteName = "CommonUI_ico_crystal_get_01";
    }

    public void SetFailedCrystal()
    {
        // Only the tint changes; the sprite name and the label stay as they were.
        _sprCrystal.color = new Color(0.5f, 0.5f, 0.5f);
    }
}
