// Replaces iTween for this game: MoveTo with a Hashtable of arguments (x, y, z, islocal, time, delay, easeType,
// loopType, oncomplete, oncompletetarget), moving the object over the engine's frame time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutSine,
		easeInOutSine,
		easeOutExpo
	}

	Vector3 _from;
	Vector3 _to;
	bool _isLocal;
	float _time;
	float _delay;
	float _elapsed;
	bool _started;
	EaseType _ease;
	string _loopType;
	string _onComplete;
	GameObject _onCompleteTarget;
	object _onCompleteParams;
	Hashtable _args;

	/// <summary>Moves target to the x/y/z given (the axes not given stay), in "time" seconds after "delay".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._args = args;
		tween._isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
		tween._time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween._delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween._ease = EaseType.easeOutExpo;
		if (args.ContainsKey("easeType"))
		{
			// A name outside these three ends as easeOutSine, because a failed Enum.TryParse sets
			// its out value to the enum's first member; iTween instead gives names such as linear
			// their own curve.
			object e = args["easeType"];
			if (e is EaseType) tween._ease = (EaseType)e;
			else Enum.TryParse(Convert.ToString(e), true, out tween._ease);
		}
		tween._loopType = args.ContainsKey("loopType") ? Convert.ToString(args["loopType"]) : "none";
		tween._onComplete = args.ContainsKey("oncomplete") ? Convert.ToString(args["oncomplete"]) : null;
		tween._onCompleteTarget = args.ContainsKey("oncompletetarget") ? args["oncompletetarget"] as GameObject : target;
		tween._onCompleteParams = args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (!_started)
		{
			_delay -= dt;
			if (_delay > 0f) return;
			Begin();
			dt = 0f;
		}
		_elapsed += dt;
		float t = _time <= 0f ? 1f : Mathf.Clamp01(_elapsed / _time);
		Apply(Vector3.LerpUnclamped(_from, _to, Ease(t)));
		if (t < 1f) return;

		if (string.Equals(_loopType, "loop", StringComparison.OrdinalIgnoreCase))
		{
			_elapsed = 0f;
			Apply(_from);
		}
		else if (string.Equals(_loopType, "pingPong", StringComparison.OrdinalIgnoreCase))
		{
			_elapsed = 0f;
			Vector3 swap = _from;
			_from = _to;
			_to = swap;
		}
		else
		{
			enabled = false;
			Destroy(this);
			if (_onComplete != null && _onCompleteTarget != null)
			{
				if (_onCompleteParams != null) _onCompleteTarget.SendMessage(_onComplete, _onCompleteParams, SendMessageOptions.DontRequireReceiver);
				else _onCompleteTarget.SendMessage(_onComplete, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void Begin()
	{
		_started = true;
		_from = _isLocal ? transform.localPosition : transform.position;
		_to = _from;
		// A Transform given as position throws an invalid cast here, whereas iTween also accepts a
		// Transform as position.
		if (_args.ContainsKey("position")) _to = (Vector3)_args["position"];
		if (_args.ContainsKey("x")) _to.x = Convert.ToSingle(_args["x"]);
		if (_args.ContainsKey("y")) _to.y = Convert.ToSingle(_args["y"]);
		if (_args.ContainsKey("z")) _to.z = Convert.ToSingle(_args["z"]);
	}

	void Apply(Vector3 p)
	{
		if (_isLocal) transform.localPosition = p;
		else transform.position = p;
	}

	float Ease(float t)
	{
		switch (_ease)
		{
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}
}
