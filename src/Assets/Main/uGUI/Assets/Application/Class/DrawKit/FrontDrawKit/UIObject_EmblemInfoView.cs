/*
 * Shows the name of each editor part in the label assigned to its part type, tinted by the part's
 * selected color. The labels are redrawn whenever a new list is assigned to EmblemPartsList after
 * Awake has subscribed.
 */
using UnityEngine;
using System.Collections.Generic;
using WeldaNex;
using System.Linq;
using UniRx;

/// <summary>
/// エンブレム情報
/// </summary>
public class UIObject_EmblemInfoView : SACustomBehaviour
{
    /// <summary>
    /// エンブレム情報クラス
    /// </summary>
    [System.Serializable]
    public class EmblemPartInfo
    {
        public EmblemParts.PARTS_TYPE PartType;
        public UILabel NameLable;
    }
    
    /// <summary>
    /// エンブレム情報のリスト
    /// </summary>
    [SerializeField]
    private List<EmblemPartInfo> _partInfoList;

    ReactiveProperty<List<EmblemParts_Editor>> _emblemPartsListProperty = new ReactiveProperty<List<EmblemParts_Editor>>();
    
    public List<EmblemParts_Editor> EmblemPartsList
    {
        get
        {
            return _emblemPartsListProperty.Value;
        }
        set
        {
            _emblemPartsListProperty.Value = value;
        }
    }

    // CO_EM_SC_04 より参照
    public Dictionary<int, string> PART_COLOR_CODE = new Dictionary<int, string> 
    {
        { 0, "88888888" }, 
        { 1, "F9C978FF" }, 
        { 2, "FFFFFFFF" }, 
        { 3, "09A8A7FF" }, 
        { 4, "FF0000FF" }
    };


    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // Assigning the same list object again does not redraw, because the property skips equal
        // values. Labels for part types missing from the list keep their old text.
        _emblemPartsListProperty
            .Where(emblemPartsList => null != emblemPartsList)
            .Subscribe(emblemPartsList =>
            {
                emblemPartsList
                    .ForEach(emblemPart =>
                    {
                        // Each part type needs an entry in _partInfoList; otherwise partInfo is
                        // null and setting the label throws.
                        var partInfo = _partInfoList.Find(info => info.PartType == emblemPart.PartsType);
                        var partsSelectedColor = emblemPart.PartsSelectedColorType;
                        // The selected color type must be a key from 0 to 4; any other value
                        // throws KeyNotFoundException.
                        string colorCode = PART_COLOR_CODE[partsSelectedColor];
                    
                        // Uses NGUI color markup: "[RRGGBBAA]" starts the tint and "[-]" ends it.
                        partInfo.NameLable.text = "[" + colorCode + "]" + emblemPart.PartsName + "[-]";
                    
                    });
            });
    }
}
