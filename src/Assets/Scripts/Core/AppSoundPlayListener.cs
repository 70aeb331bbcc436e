/*
 * Plays a sound effect by forwarding its ID to AppSound.PlaySE.
 */
using UnityEngine;

public class AppSoundPlayListener : MonoBehaviour 
{
	public void PlaySound( AppSound.SEID seID )
	{
		AppSound.PlaySE( seID );
	}
}
