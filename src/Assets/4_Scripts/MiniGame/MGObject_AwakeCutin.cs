/*
 * Plays an awakening cut-in. SetTexture puts one texture on every listed NGUI texture, starts the
 * animation and plays the cut-in sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityExtension;
using WeldaNex;

public class MGObject_AwakeCutin : MonoBehaviour
{
	[SerializeField]
	private Animation _anim;
    [SerializeField]
    private GameObject effectObject;
    [SerializeField]
	private List<UITexture> _textureList = new List<UITexture>();

	// Use this for initialization
	void Start()
	{
        // Falls back to this object's Animation when none is assigned, since SetTexture plays it.
        if( _anim == null )
        {
            _anim = GetComponent<Animation>();
        }
	}

	public IEnumerator SetTexture( Texture2D texture )
	{
		foreach (UITexture tex in _textureList)
		{
			tex.mainTexture = texture;
		}
        _anim.Play();
        MGManager.PlaySound( "RES_ID_SE_BATTLE_CUTIN_WAKING_LWF" );
		// Yielding 0 makes the coroutine end one frame later.
		yield return 0;
	}

    public void Destroy()
    {
        // The one-argument call resolves to Object.Destroy, so this removes the whole cut-in
        // object.
        Destroy( gameObject );
    }
}
