/*
 * Shows one tip in the boot tips list by assigning a picture, a title and a detail text to its
 * three serialized widgets through SetData.
 */
using WeldaNex;
using UnityEngine;

//==============================================================================
//  UIObject_BootTipsCell.cs
//==============================================================================
//==============================================================================
/// <summary>
///  BootTips内チップスマテリアル
/// </summary>
//==============================================================================
public class UIObject_BootTipsCell:SACustomBehaviour
{
	[SerializeField]private UITexture _mainImage;
	[SerializeField]private UILabel _labelName;
	[SerializeField]private UILabel _labelDetail;

	/// <summary>
	/// Assigns all three widgets directly with no checks, so every serialized field must be set in
	/// the inspector before SetData is called.
	/// </summary>
	public void SetData(Texture tex,string name,string detail){
		_mainImage.mainTexture=tex;
		_labelName.text=name;
		_labelDetail.text=detail;
	}
}
