using UnityEngine;

public class COLOR_CODE_LIST{

	/// <summary>
	/// スプライトの色一覧 ※Unity色がめっちゃ違う
	/// </summary>
	public enum COLOR{
		/// <summary>
		/// Members take implicit values 0 to 5 in this order, so inserting or reordering them
		/// changes any stored integer values.
		/// </summary>
		BLUE		//青
	    ,PINK		//ピンク
	    ,ORANGE		//橙
	    ,ORANGE_REVERSE		//反転橙
	    ,ORANGE_NEW_TAB
	    ,GREY		//灰
	}

	/// <summary>
	/// 文字画像テクスチャ：注視の色
	/// </summary>
	public static Color LABEL_CENTER_ON{
		get{
			// The three-argument Color constructor sets alpha to 1, and that holds for every
			// colour here.
			return new Color(1.0f,1.0f,1.0f);
		}
	}

	/// <summary>
	/// 文字画像テクスチャ：非注視の色
	/// </summary>
	public static Color LABEL_CENTER_OFF{
		get{
			// 0.5098039 is 130/255, a mid grey.
			return new Color(0.5098039f,0.5098039f,0.5098039f);
		}
	}


	/// <summary>
	/// 文字画像テクスチャ：青色スプライト非注視時のアウトラインライン色
	/// </summary>
	public static Color BLUE_BUTTON_LABEL_OUT_LINE_ON{
		get{
			// Channels are 0-255 values divided by 255, e.g. 30/255 is about 0.118.
			return new Color(30.0f/255.0f,70.0f/255.0f,145.0f/255.0f);
		}
	}

	/// <summary>
	/// 文字画像テクスチャ：青色スプライト注視時のアウトラインライン色
	/// </summary>
	public static Color BLUE_BUTTON_LABEL_OUT_LINE_OFF{
		get{
			return new Color(10.0f/255.0f,30.0f/255.0f,60.0f/255.0f);
		}
	}


	/// <summary>
	/// 文字画像テクスチャ：ピンク色スプライト非注視時のアウトラインライン色
	/// </summary>
	public static Color PINK_BUTTON_LABEL_OUT_LINE_ON{
		get{
			return new Color(155.0f/255.0f,20.0f/255.0f,155.0f/255.0f);
		}
	}

	/// <summary>
	/// 文字画像テクスチャ：ピンク色スプライト注視時のアウトラインライン色
	/// </summary>
	public static Color PINK_BUTTON_LABEL_OUT_LINE_OFF{
		get{
			return new Color(60.0f/255.0f,10.0f/255.0f,60.0f/255.0f);
		}
	}


	/// <summary>
	/// 文字画像テクスチャ：橙色スプライト非注視時のアウトラインライン色
	/// </summary>
	public static Color ORANGE_BUTTON_LABEL_OUT_LINE_ON{
		get{
			return new Color(185.0f/255.0f,70.0f/255.0f,0.0f);
		}
	}

	/// <summary>
	/// 文字画像テクスチャ：橙色スプライト注視時のアウトラインライン色
	/// </summary>
	public static Color ORANGE_BUTTON_LABEL_OUT_LINE_OFF{
		get{
			return new Color(75.0f/255.0f,30.0f/255.0f,0.0f);;
		}
	}


	/// <summary>
	/// 文字画像テクスチャ：灰色スプライト非注視時のアウトラインライン色
	/// </summary>
	public static Color GREY_BUTTON_LABEL_OUT_LINE_ON{
		get{
			return new Color(60.0f/255.0f,60.0f/255.0f,60.0f/255.0f);
		}
	}

	/// <summary>
	/// 文字画像テクスチャ：灰色スプライト注視時のアウトラインライン色
	/// </summary>
	public static Color GREY_BUTTON_LABEL_OUT_LINE_OFF{
		get{
			return new Color(60.0f/255.0f,60.0f/255.0f,60.0f/255.0f);
		}
	}
}
