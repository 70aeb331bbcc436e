// The game's own framework (WeldaNex): a component that plays named tween sequences (set up in the prefab) over frame time.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex.UITween;

/// <summary>
/// 名前付きのシーケンス（"State0"、"Show"…）を再生するコンポーネント。
/// 名前のないシーケンスは即座に終わる
/// </summary>
public class Tweener : MonoBehaviour
{
	[SerializeField]
	List<TweenSequence> _sequences = new List<TweenSequence>();

	/// <summary>
	/// Keyed by sequence name, with null stored as empty; the value is null while a run is
	/// starting.
	/// </summary>
	readonly Dictionary<string, Coroutine> _playing = new Dictionary<string, Coroutine>();

	/// <summary>いずれかのシーケンスを再生中か</summary>
	public bool isPlaying
	{
		get { return _playing.Count > 0; }
	}

	/// <summary>指定のシーケンスを再生中か</summary>
	public bool IsPlaying(string sequenceName)
	{
		// A null name means the same as an empty one.
		return _playing.ContainsKey(sequenceName ?? string.Empty);
	}

	/// <summary>シーケンスを（最初から）再生する</summary>
	public void Play(string sequenceName)
	{
		var key = sequenceName ?? string.Empty;
		// Stopping the same name first makes Play restart from the beginning.
		Stop(key);
		var sequence = _sequences.Find(seq => seq.name == key);
		// For a missing sequence or an inactive component nothing is recorded, so IsPlaying is
		// false and PlayAndEndWait returns at once.
		if (sequence == null || !isActiveAndEnabled)
		{
			return;
		}
		// The entry goes in before StartCoroutine, because PlaySequence runs at once up to its
		// first yield: a zero-length sequence finishes and removes the key inside the call, and
		// the check below keeps a finished run from being added back.
		_playing[key] = null;
		var routine = StartCoroutine(PlaySequence(key, sequence));
		if (_playing.ContainsKey(key))
		{
			_playing[key] = routine;
		}
	}

	/// <summary>すべてのシーケンスを止める（その時点の値のまま）</summary>
	public void Stop()
	{
		// The keys are copied because Stop removes entries while the loop runs.
		foreach (var key in new List<string>(_playing.Keys))
		{
			Stop(key);
		}
	}

	/// <summary>シーケンスを止める（その時点の値のまま）</summary>
	public void Stop(string sequenceName)
	{
		var key = sequenceName ?? string.Empty;
		Coroutine routine;
		if (_playing.TryGetValue(key, out routine))
		{
			_playing.Remove(key);
			// The coroutine is null when Stop comes in while a run is still starting.
			if (routine != null)
			{
				StopCoroutine(routine);
			}
		}
	}

	/// <summary>シーケンスを再生し、終わるまで待つ</summary>
	public IEnumerator PlayAndEndWait(string sequenceName)
	{
		Play(sequenceName);
		while (IsPlaying(sequenceName))
		{
			yield return null;
		}
	}

	/// <summary>シーケンスを再生し、終わるまで待つ</summary>
	public IEnumerator PlayEndWait(string sequenceName)
	{
		return PlayAndEndWait(sequenceName);
	}

	IEnumerator PlaySequence(string key, TweenSequence sequence)
	{
		var length = sequence.Length;
		float elapsed = 0f;
		while (true)
		{
			foreach (var step in sequence.steps)
			{
				// Steps are applied before the end check, so the last pass writes values at or
				// past the full length; a zero-length sequence applies every end value in one
				// pass.
				step.Apply(transform, elapsed);
			}
			if (elapsed >= length)
			{
				break;
			}
			yield return null;
			// Elapsed grows by frame time: at 60 fps a 0.5-second sequence takes about 30 frames,
			// its last pass at elapsed ≥ 0.5.
			elapsed += Time.deltaTime;
		}
		_playing.Remove(key);
	}

	void OnDisable()
	{
		// Disabling the component stops its coroutines, so the entries are cleared; otherwise
		// isPlaying would stay true for good.
		_playing.Clear();
	}
}
