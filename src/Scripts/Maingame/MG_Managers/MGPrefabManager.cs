// The game's own code, missing from the first commit, written from its callers: the battle's store of loaded resources
// (prefabs, sprites, sprite pairs). get<T>(resID) loads a resource by its resource ID (its path from SAResourceManager's
// table; a sprite pair from its NGUI atlas) the first time, synchronously, and hands out the same object afterwards;
// an ID without a row gives null.
// setRequest<T> asks for a resource ahead (MG3dStageWork, the floor models); it is ready (IsComplete) once it has
// started and loaded what was asked.
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

public class MGPrefabManager : SACustomBehaviour
{
	private readonly Dictionary<string, object> _cache = new Dictionary<string, object>();

	private readonly List<System.Action> _requests = new List<System.Action>();
	private bool _isStarted;

	public bool IsComplete { get { return _isStarted && _requests.Count == 0; } }

	private void Start()
	{
		_isStarted = true;
	}

	private void Update()
	{
		foreach (System.Action request in _requests.ToArray())
		{
			request();
		}
		_requests.Clear();
	}

	public void setRequest<T>(string resID) where T : class
	{
		_requests.Add(() => get<T>(resID));
	}

	public T get<T>(string resID) where T : class
	{
		object cached;
		if (_cache.TryGetValue(resID, out cached) && cached is T)
		{
			return (T)cached;
		}

		SAParsedInfo_ResIDInfo info = SAResourceManager.makeLoadInfo(resID);
		T loaded = null;
		if (info != null && typeof(T) == typeof(SAResourceManager.SpritePair))
		{
			// NGUIアトラスのスプライト: アトラス（PACK_NAMEのリソース）とスプライト名の組
			SAParsedInfo_ResIDInfo atlasInfo = SAResourceManager.makeLoadInfo("RES_ID_" + info._packName);
			GameObject atlasObject = atlasInfo == null ? null : Resources.Load<GameObject>(atlasInfo._resourcePath);
			UIAtlas atlas = atlasObject == null ? null : atlasObject.GetComponent<UIAtlas>();
			if (atlas != null)
			{
				loaded = new SAResourceManager.SpritePair(atlas, info._resourceName) as T;
			}
		}
		else if (info != null)
		{
			loaded = Resources.Load(info._resourcePath, typeof(T)) as T;
		}
		if (loaded != null)
		{
			_cache[resID] = loaded;
		}
		return loaded;
	}
}
