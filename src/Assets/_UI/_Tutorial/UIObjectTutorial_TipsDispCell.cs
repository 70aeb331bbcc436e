/*
 * Fills one tips cell with an image, title, detail text and a position counter, e.g. count 2 and
 * maxCount 5 shows "2/5".
 */
using WeldaNex;
using UnityEngine;

public class UIObjectTutorial_TipsDispCell : SACustomBehaviour
{
	[SerializeField]
	private UITexture _tipsImage;

	[SerializeField]
	private UILabel _tipsTitle;

	[SerializeField]
	private UILabel _tipsDetail;

	[SerializeField]
	private UILabel _countLabel;

	public void Setup(Texture tex, string title, string detail, int count, int maxCount)
	{
		_tipsImage.mainTexture = tex;
		_tipsTitle.text = title;
		_tipsDetail.text = detail;
		_countLabel.text = count + "/" + maxCount;
	}
}
