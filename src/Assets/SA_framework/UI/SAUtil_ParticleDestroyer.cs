/*
 * Destroys its GameObject once none of its child particle systems are alive. On destruction it
 * also destroys the materials of all child renderers.
 */
using UnityEngine;

namespace WeldaNex {
public class SAUtil_ParticleDestroyer : SACustomBehaviour {

	[SerializeField,Disable] ParticleSystem[] particleSystems = new ParticleSystem[0];

	void Start()
	{
		particleSystems = GetComponentsInChildren<ParticleSystem>();
	}

	void Update()
	{
		foreach(var T in particleSystems)
		{
			if( T != null )
			{
				// Stops a system early when its start lifetime is shorter than its duration and
				// its play time has reached that lifetime. For example, with lifetime 2 and
				// duration 5 it stops at time 2.
				if( T.startLifetime < T.duration && T.startLifetime <= T.time )
				{
					T.Stop();
				}
				if( T.IsAlive() )
				{
					// Any system that is still alive leaves Update, so the check runs again next
					// frame.
					return;
				}
			}
		}

		Destroy(gameObject);
	}
	
	void OnDestroy() 
    {
        var renderers = GetComponentsInChildren<Renderer>();
        foreach (var it in renderers) {
            if(it.materials == null) continue;
            for (int i = 0 ; i < it.materials.Length ; i++) {
                DestroyImmediate(it.materials[i]);
                it.materials[i] = null;
            }
        }
	}
}
}
