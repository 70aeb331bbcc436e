// Stands in for the LWF renderer's Unity component (LWFObject): loads no animation data and draws nothing, but
// keeps the loaders, handlers and playheads the code sets, and runs its LWF over the engine's frame time.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LWFObject : MonoBehaviour
{
	/// <summary>The loaded animation; null until Load.</summary>
	public LWF.LWF lwf;

	/// <summary>The name of the animation file being shown.</summary>
	protected string lwfName;

	Func<string, byte[]> _dataLoader;
	Func<string, Texture2D> _textureLoader;
	Camera _camera;
	readonly List<KeyValuePair<string, Action<LWF.Movie, LWF.Button>>> _pendingEvents = new List<KeyValuePair<string, Action<LWF.Movie, LWF.Button>>>();
	readonly List<bool> _pendingEventReplaces = new List<bool>();
	readonly List<KeyValuePair<string, Action<LWF.Movie>[]>> _pendingMovieHandlers = new List<KeyValuePair<string, Action<LWF.Movie>[]>>();

	/// <summary>Sets how the animation data and its textures are read by name.</summary>
	public void SetLoader(Func<string, byte[]> lwfDataLoader, Func<string, Texture2D> textureLoader)
	{
		_dataLoader = lwfDataLoader;
		_textureLoader = textureLoader;
	}

	/// <summary>Draws through meshes rather than batches: nothing is drawn here either way.</summary>
	public void UseDrawMeshRenderer()
	{
	}

	/// <summary>Loads the animation at path: a fresh LWF with a playing root movie, whose timeline the data loader's
	/// bytes describe (nothing is drawn), takes the handlers set so far.</summary>
	public bool Load(string path, string texturePrefix, string fontPrefix, float zOffset, float zRate,
		int renderQueueOffset, Camera camera, bool autoUpdate, bool useAdditionalColor)
	{
		lwfName = path;
		_camera = camera;
		lwf = new LWF.LWF(_dataLoader == null ? null : _dataLoader(path));
		// its textures go into the renderer's cache, each with a material of its own (nothing is drawn)
		var cache = LWF.UnityRenderer.ResourceCache.SharedInstance().textureCache;
		foreach (string texture in lwf.Textures)
			if (!cache.ContainsKey(texture))
				cache[texture] = new LWF.UnityRenderer.CacheItem<LWF.UnityRenderer.TextureContext>(
					new LWF.UnityRenderer.TextureContext { material = new Material(Shader.Find("Standard")) });
		foreach (KeyValuePair<string, Action<LWF.Movie>[]> h in _pendingMovieHandlers)
			lwf.AddMovieEventHandler(h.Key, h.Value[0], h.Value[1], h.Value[2], h.Value[3], h.Value[4], h.Value[5]);
		_pendingMovieHandlers.Clear();
		for (int i = 0; i < _pendingEvents.Count; i++)
		{
			if (_pendingEventReplaces[i]) lwf.SetEventHandler(_pendingEvents[i].Key, _pendingEvents[i].Value);
			else lwf.AddEventHandler(_pendingEvents[i].Key, _pendingEvents[i].Value);
		}
		_pendingEvents.Clear();
		_pendingEventReplaces.Clear();
		return true;
	}

	/// <summary>Sets the handlers of a movie (load, postLoad, unload, enterFrame, update, render).</summary>
	public void SetMovieEventHandler(string instanceName, Action<LWF.Movie> load, Action<LWF.Movie> postLoad, Action<LWF.Movie> unload,
		Action<LWF.Movie> enterFrame, Action<LWF.Movie> update, Action<LWF.Movie> render)
	{
		if (lwf != null) lwf.AddMovieEventHandler(instanceName, load, postLoad, unload, enterFrame, update, render);
		else _pendingMovieHandlers.Add(new KeyValuePair<string, Action<LWF.Movie>[]>(instanceName,
			new[] { load, postLoad, unload, enterFrame, update, render }));
	}

	/// <summary>Adds a handler of a timeline event, such as "End"; kept until Load if nothing is loaded yet.</summary>
	public void AddEventHandler(string eventName, Action<LWF.Movie, LWF.Button> handler)
	{
		if (lwf != null) { lwf.AddEventHandler(eventName, handler); return; }
		_pendingEvents.Add(new KeyValuePair<string, Action<LWF.Movie, LWF.Button>>(eventName, handler));
		_pendingEventReplaces.Add(false);
	}

	/// <summary>Replaces the handlers of a timeline event with this one.</summary>
	public void SetEventHandler(string eventName, Action<LWF.Movie, LWF.Button> handler)
	{
		if (lwf != null) { lwf.SetEventHandler(eventName, handler); return; }
		_pendingEvents.Add(new KeyValuePair<string, Action<LWF.Movie, LWF.Button>>(eventName, handler));
		_pendingEventReplaces.Add(true);
	}

	public void GotoAndPlayMovie(string instanceName, int frame, bool immortal = false)
	{
		if (lwf != null) lwf[instanceName].GotoAndPlay(frame);
	}

	public void GotoAndPlayMovie(string instanceName, string label, bool immortal = false)
	{
		if (lwf != null) lwf[instanceName].GotoAndPlay(label);
	}

	// A tap that the host gives the animation's object (UICamera.Tap: it has no collider, it is the screen it is drawn on) is
	// a finger on the screen, which the code reads from Input (button 0 down, then up the frame after).
	void OnPress(bool pressed)
	{
		if (pressed) Input.PressMouse(UICamera.lastTouchPosition);
		else Input.ReleaseMouse();
	}

	void Update()
	{
		if (lwf != null) lwf.Exec(Time.deltaTime);
	}

	protected void OnDestroy()
	{
		if (lwf != null) lwf.Destroy();
		lwf = null;
	}
}
