using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGObject_TextBase : WeldaNex.SACustomBehaviour {
	/// <summary>
	/// ラベル
	/// </summary>
	[SerializeField]
	private UILabel _labelText;

	/// <summary>
	/// 最後に破棄するか、フラグ
	/// </summary>
	[SerializeField]
	private bool isDelete = true;

	/// <summary>
	/// 色列挙
	/// </summary>
	public enum TEXT_COLOR {
		WHITE,
		RED,
		BLUE,
	}

	/// <summary>
	/// 色情報
	/// </summary>
	private static readonly Dictionary<TEXT_COLOR, Color> _textColor =
		new Dictionary<TEXT_COLOR, Color>() {
			  { TEXT_COLOR.WHITE, new Color(255f / 255, 255f / 255, 255f / 255) }
			, { TEXT_COLOR.RED, new Color(255f / 255, 0, 0) }
			, { TEXT_COLOR.BLUE, new Color(0, 255f / 255, 255f / 255) }
			};

	/// <summary>
	/// テキストとカラーをセットする
	/// テキストベースを作っておけば、いろんなカラーで使えるのでは
	/// </summary>
	/// <param name="str">文字列</param>
	/// <param name="color">表示カラー</param>
	public void SetParam(string str, TEXT_COLOR color) {
		_labelText.text = str;
		// The dictionary indexer throws for a TEXT_COLOR with no entry, so each new enum value
		// needs a colour here.
		_labelText.color = _textColor[color];

		// With isDelete false, the label stays until something else destroys it.
		if (isDelete) {
			StartCoroutine(DestoryWait());
		}
	}

	/// <summary>
	/// 破棄待ち
	/// </summary>
	private IEnumerator DestoryWait() {
		yield return new WaitForSeconds(1f);
		Destroy(this.gameObject);
	}
}
