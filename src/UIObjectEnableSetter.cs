/*
 * Switches an optional UIPanel and a list of game objects on or off by index. If no panel is
 * assigned in the inspector, Start uses a UIPanel on the same object.
 */
using UnityEngine;
using WeldaNex;

public class UIObjectEnableSetter : AppCustomBehaviour {

	[SerializeField]
	private UIPanel _panel;

	[SerializeField]
	private GameObject[] _gameobject = new GameObject[0];

	void Start () {
		if (_panel == null) {
			_panel = GetComponent<UIPanel> ();	
		}
	}

	public void SetPanelActive() {
		if (_panel != null) {
			_panel.enabled = true;	
		}
	}

	public void SetPanelDeActive() {
		if (_panel != null) {
			_panel.enabled = false;	
		}
	}

	public void SetGameobjectActive (int id) {
		// An id at or above the array length, or an empty slot, is ignored.
		if (_gameobject.Length > id && _gameobject [id] != null) {
			_gameobject [id].SetActive (true);
		}
	}

	public void SetGameobjectDeActive (int id) {
		if (_gameobject.Length > id && _gameobject [id] != null) {
			_gameobject [id].SetActive (false);
		}
	}
}
