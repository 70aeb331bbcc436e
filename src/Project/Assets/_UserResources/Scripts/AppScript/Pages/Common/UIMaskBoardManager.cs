/*
 * At Start, divides screen width by height and compares the result with 640/1136 (about 0.563). A
 * smaller ratio enables the vertical boards; otherwise the side mask boards are enabled. For
 * example, 1536x2048 gives 0.75, so the side masks show.
 */
using UnityEngine;

public class UIMaskBoardManager : MonoBehaviour
{
	[SerializeField]
	GameObject[] _verticalBoard;
	[SerializeField]
	GameObject[] _sideMaskBoard;
	
	void Start ()
	{
		float aspect = (float)Screen.width / (float)Screen.height;
		float aspectFlag = 640f / 1136f;
		bool isVertical = false;
		if(aspect < aspectFlag)
		{
			isVertical = true;
		}

		foreach(GameObject obj in _verticalBoard)
		{
			obj.SetActive( isVertical );
		}

		foreach(GameObject obj in _sideMaskBoard)
		{
			obj.SetActive( !isVertical );
		}
	}
}
