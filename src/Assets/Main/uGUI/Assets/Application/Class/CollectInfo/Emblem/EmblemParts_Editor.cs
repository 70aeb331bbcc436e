/*
 * Extends an emblem part with a list of color variants and a selected color, so the item code and
 * resource ID in use can change with the color. Both constructors fill the base fields themselves
 * because they run the base's parameterless constructor. The building constructor requests sprites
 * for the base resource and for every variant at once. The copy constructor shares the source's
 * list and loader. An active flag is exposed only through a write-only setter and an observable.
 */
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

/// <summary>
/// エンブレムパーツ情報_エンブレムエディター用
/// </summary>
public class EmblemParts_Editor : EmblemParts
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public EmblemParts_Editor(
        EmblemParts.PARTS_DIV partsType, 
        string resId, 
        string partsName,
        int itemCode,
        SAResourceLoadHelper loader,
        List<API_emblem_getEmblem.colorInfo> colorList,
        int selectedColorType = 0)
    {
        PartsColorList = colorList;

        // 0 means no choice has been made. The first listed color is used, or the value stays 0
        // when the list is null or empty.
        if (selectedColorType == 0)
        {
            selectedColorType = getDefaultColorType(PartsColorList);
        }

        PartsSelectedColorType = selectedColorType;
        PartsDiv = partsType;
        PartsType = GetPartsTypeFromItemCode(itemCode);
        PartsResID = resId;
        PartsName = partsName;
        PartsItemCode = itemCode;

        // The loader is set through the Loader property because the base's loader field is
        // private.
        Loader = loader ?? new SAResourceLoadHelper();
        if (!SAUtility.IsNullOrEmpty(PartsResID))
        {
            Loader.Request<SAResourceManager.SpritePair>(PartsResID);
        }

        // Each variant's sprite starts loading now, before the user switches to that color.
        if (null != PartsColorList)
        {
            foreach(API_emblem_getEmblem.colorInfo color in PartsColorList)
            {
                string resID = "RES_ID_I" + color.FILE_PATH;
                if (!SAUtility.IsNullOrEmpty(resID))
                {
                    Loader.Request<SAResourceManager.SpritePair>(resID);
                }
            }
        }
    }

    /// <summary>
    /// Every instance, copies included, starts out inactive, because the copy constructor does not
    /// carry the source's value over.
    /// </summary>
    private ReactiveProperty<bool> _partsIsActiveProperty = new ReactiveProperty<bool>(false);
    
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public EmblemParts_Editor(EmblemParts_Editor source, int selectedColor = 0)
    {
        PartsColorList = source.PartsColorList;
        // For example, a source with selection 2 and selectedColor 0 keeps 2, and selectedColor 4
        // gives 4. If both are 0, the first listed color is used.
        PartsSelectedColorType = (selectedColor == 0) ? source.PartsSelectedColorType : selectedColor;

        if( PartsSelectedColorType == 0)
        {
            PartsSelectedColorType = getDefaultColorType(PartsColorList);
        }

        PartsDiv = source.PartsDiv;
        PartsType = source.PartsType;
        PartsResID = source.PartsResID;
        PartsName = source.PartsName;
        PartsItemCode = source.PartsItemCode;
        // No sprite requests are made here because the loader object is shared with the source.
        Loader = source.Loader;
    }
    
    /// <summary>
    /// カラーリスト
    /// </summary>
    public List<API_emblem_getEmblem.colorInfo> PartsColorList{get;private set;}
    
    /// <summary>
    /// 選択色種別
    /// </summary>
    public int PartsSelectedColorType{get;set;}
    
    /// <summary>
    /// 現在のアイテムコード
    /// </summary>
    public int CurrentPartItemCode
    {
        get
        {
            // Finds the first variant whose COLOR equals the selection and returns its item code.
            // With no match, such as selection 0, the base item code is returned.
            var colorInfo = (null != PartsColorList) ? PartsColorList.Find(col => col.COLOR == PartsSelectedColorType) : null;
            if (null != colorInfo)
            {
                return colorInfo.ITEM_CODE;
            }
            return PartsItemCode;
        }
    }
    
    /// <summary>
    /// 現在のリソースID
    /// </summary>
    public string CurrentPartResID
    {
        get
        {
            var colorInfo = (null != PartsColorList) ? PartsColorList.Find(col => col.COLOR == PartsSelectedColorType) : null;
            if (null != colorInfo)
            {
                // Uses the same lookup as CurrentPartItemCode and builds the ID from the variant's
                // FILE_PATH, with the same prefix the constructor used for its request.
                return "RES_ID_I" + colorInfo.FILE_PATH;
            }
            return PartsResID;
        }
    }

    public IObservable<bool> OnChangePartsIsActive
    {
        // Emits the current value on subscribe and then each change. Assigning the same value
        // again emits nothing.
        get { return _partsIsActiveProperty; }
    }

    public bool PartsIsActive
    {
        set
        {
            _partsIsActiveProperty.Value = value;
        }
    }

    private int getDefaultColorType(List<API_emblem_getEmblem.colorInfo> colorList)
	{
        if (null == colorList)
        {
            return 0;
        }

        // Returns the COLOR of the first entry, or 0 for an empty list or a null first entry.
        var first = colorList.FirstOrDefault();
        if(null != first)
        {
            return first.COLOR;
        }
        
        return 0;
	}
}
