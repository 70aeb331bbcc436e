/*
 * Gives read-only access to a behaviour assigned in the Inspector.
 */
using UnityEngine;

public class SAUtil_OwnerObjectHolder : MonoBehaviour {

	[SerializeField] WeldaNex.SACustomBehaviour _target;
	public WeldaNex.SACustomBehaviour Target{
		get{return _target;}
	}
}
