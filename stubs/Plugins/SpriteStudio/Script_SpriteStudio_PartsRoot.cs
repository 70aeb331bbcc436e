// Stands in for the SpriteStudio 5 player's root component (Script_SpriteStudio_PartsRoot): draws nothing, keeps
// what the code sets, and plays an animation for its length in frame time, then calls FunctionPlayEnd.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Script_SpriteStudio_PartsRoot : MonoBehaviour
{
	public enum PlayStyle
	{
		NO_CHANGE
	}

	/// <summary>Length of one play of an animation, in seconds (the animation data is not to be had here).</summary>
	public const float AnimationLength = 1f;

	/// <summary>Hides the whole character when true.</summary>
	public bool FlagHideForce;

	/// <summary>Called with this object when an animation that plays a set number of times has finished.</summary>
	public Func<GameObject, bool> FunctionPlayEnd;

	readonly List<string> _animationNames = new List<string>();
	int _playingIndex = -1;
	int _timesPlay;
	float _elapsed;

	/// <summary>The number of the animation with this name.</summary>
	public int AnimationGetIndexNo(string name)
	{
		int index = _animationNames.IndexOf(name);
		if (index < 0)
		{
			_animationNames.Add(name);
			index = _animationNames.Count - 1;
		}
		return index;
	}

	/// <summary>Plays animation indexNo timesPlay times (0: for ever); the other arguments (start frame, speed,
	/// style, labels and offsets) only matter to drawing, which is not done here.</summary>
	public bool AnimationPlay(int indexNo, int timesPlay, int frameInitial, float rateTime, PlayStyle style,
		string labelStart, int frameOffsetStart, string labelEnd, int frameOffsetEnd)
	{
		if (indexNo < 0 || indexNo >= _animationNames.Count) return false;
		_playingIndex = indexNo;
		_timesPlay = timesPlay;
		_elapsed = 0f;
		return true;
	}

	void Update()
	{
		if (_playingIndex < 0 || _timesPlay <= 0) return;
		_elapsed += Time.deltaTime;
		if (_elapsed < AnimationLength * _timesPlay) return;
		_playingIndex = -1;
		if (FunctionPlayEnd != null) FunctionPlayEnd(gameObject);
	}
}
