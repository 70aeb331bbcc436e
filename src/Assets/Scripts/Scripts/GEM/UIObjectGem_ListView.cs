/*
 * Holds a scroll-view generator reference assigned in the Inspector.
 */
using UnityEngine;

public class UIObjectGem_ListView : MonoBehaviour
{
	[SerializeField]
	public UITemplate_ScrollViewGenerator ScrollRoot;
}
