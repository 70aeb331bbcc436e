/*
 * Fills one battle log row from a BattleLog: trigger and target icons with frames, a type icon,
 * the text and a guardian mark. Any part whose path or name is empty is hidden instead of drawn.
 */
using UnityEngine;
using WeldaNex;

public class MGObject_UIBattleLogIcon : MonoBehaviour {

	[SerializeField] private UISprite _triggerIcon;
	[SerializeField] private UISprite _triggerframe;
	[SerializeField] private UISprite _targetIcon;
	[SerializeField] private UISprite _targetframe;
	[SerializeField] private UISprite _typeIcon;
	[SerializeField] private UILabel _logtext;
	[SerializeField] private UISprite _arrow;
	[SerializeField] private UISprite _guardianIcon;

	public void SetLogData(MGBattleLogManager.BattleLog logData){

		// The guardian icon is only ever switched on here, so its hidden state has to come from
		// the prefab.
		if(logData._isGuardian){
			_guardianIcon.gameObject.SetActive(true);
		}

		if(!string.IsNullOrEmpty(logData._triggerFilePath)){
			// The log's path is used directly as the resource id, with no RES_ID_ prefix added.
			MGManager.PrefabManager.get<SAResourceManager.SpritePair>(logData._triggerFilePath).SetSprite(_triggerIcon);
			_triggerframe.spriteName = logData._triggerFrameName;
		}else{
			_triggerIcon.gameObject.SetActive(false);
			_triggerframe.gameObject.SetActive(false);
		}

		if(!string.IsNullOrEmpty(logData._targetFilePath)){
			MGManager.PrefabManager.get<SAResourceManager.SpritePair>(logData._targetFilePath).SetSprite(_targetIcon);
			_targetframe.spriteName = logData._targetFrameName;
		}else{
			// With no target, the arrow is hidden as well, leaving a trigger-only row.
			_targetIcon.gameObject.SetActive(false);
			_targetframe.gameObject.SetActive(false);
			_arrow.gameObject.SetActive(false);
		}

		if(!string.IsNullOrEmpty(logData._logTypeIcon)){
			_typeIcon.spriteName = logData._logTypeIcon;
		}else{
			_typeIcon.gameObject.SetActive(false);
		}
		_logtext.text = logData._logText;
	}
}
