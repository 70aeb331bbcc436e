// The game's own code, missing from the first commit, written from its callers: plays the battle's effects. An effect
// is the prefab of a resource ID (through MGPrefabManager), made under a parent at a world position; the caller may
// keep the new object through the callback (MGStageInfo keeps the guardian circles to remove them later). An effect
// that destroys itself goes once its particles have stopped (SAUtil_ParticleDestroyer).
using UnityEngine;
using WeldaNex;

public class MGEffectManager : SACustomBehaviour
{
	public delegate void effectCreateCallback(GameObject obj);

	public void PlayEffect(Vector3 pos, string resID, GameObject parent, effectCreateCallback callback = null, bool isAutoDestroy = true)
	{
		GameObject prefab = MGManager.PrefabManager.get<GameObject>(resID);
		if (prefab == null)
		{
			return;
		}

		GameObject obj = CreateWork(prefab, parent != null ? parent.transform : null);
		obj.transform.position = pos;
		if (isAutoDestroy && obj.GetComponent<SAUtil_ParticleDestroyer>() == null)
		{
			obj.AddComponent<SAUtil_ParticleDestroyer>();
		}

		if (callback != null)
		{
			callback(obj);
		}
	}
}
