/*
 * Represents a single slot in the layer list. It shows the name of the editor part it holds, and
 * shows its settings object only while it holds a real part.
 */
using UnityEngine;
using WeldaNex;
using UniRx;

/// <summary>
/// レイヤーリストのセル
/// </summary>
public class UIObject_LayerCell : SACustomBehaviour 
{
    /// <summary>
    /// 名前
    /// </summary>
	[SerializeField]
	private UILabel _nameLabel;

    /// <summary>
    /// 下から出現する設定オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject _settingObject;

    /// <summary>
    /// エンブレムパーツ情報
    /// </summary>
    private ReactiveProperty<EmblemParts_Editor> _partsInfoProperty = new ReactiveProperty<EmblemParts_Editor>();
    
    /// <summary>
    /// エンブレムパーツ情報
    /// </summary>
    public EmblemParts_Editor PartsInfo
    {
        get { return _partsInfoProperty.Value; }
        set { _partsInfoProperty.Value = value; }
    }
    
    /// <summary>
    /// 初期化
    /// </summary>
	protected void Start()
    {
        // The subscription runs once right away with the current value, so the cell is drawn as
        // soon as Start runs.
        _partsInfoProperty.Subscribe(partsInfo =>
        {
			if(partsInfo != null && partsInfo.PartsType != EmblemParts.PARTS_TYPE.NONE) {
                if (_settingObject != null)
                {
                    _settingObject.SetActive(true);
                }
				_nameLabel.text = partsInfo.PartsName;
			}
			else {
                // An empty slot (null or NONE) hides the settings object but leaves the previous
                // name in the label.
                if (_settingObject != null)
                {
                    _settingObject.SetActive(false);
                }
			}
        });
	}
}
