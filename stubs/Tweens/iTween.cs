// Stands in for the iTween tweening script: each tween is a component added to the tweened object
// that moves, rotates, scales or punches it in Update, with eases, delays, loops and an oncomplete message.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutQuad, easeInOutSine, easeOutExpo, easeOutBack, linear
	}

	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Rotate, Scale, Punch }

	Kind kind;
	bool isLocal, fromSet, started, reverse, stopped;
	Vector3 from, to;   // for a punch, to is the amount
	float time = 1f, delay, passed;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	string onComplete;
	GameObject onCompleteTarget;
	object onCompleteParams;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }

	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }

	// Starts at the given scale and grows (or shrinks) back to the object's present one.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		var tween = Launch(target, Kind.Scale, args);
		tween.from = tween.to;
		tween.to = target.transform.localScale;
		tween.fromSet = true;
		target.transform.localScale = tween.from;
	}

	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, Kind.Punch, args); }

	// Ends every tween running on the object where it stands.
	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>()) tween.Remove();
	}

	static iTween Launch(GameObject target, Kind kind, Hashtable hash)
	{
		var args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in hash) args[e.Key.ToString()] = e.Value;

		// A new tween of a kind replaces one of the same kind already on the object.
		foreach (var old in target.GetComponents<iTween>())
			if (old.kind == kind) old.Remove();

		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		object v;
		if (args.TryGetValue("time", out v)) tween.time = Convert.ToSingle(v);
		if (args.TryGetValue("delay", out v)) tween.delay = Convert.ToSingle(v);
		if (args.TryGetValue("easetype", out v))
			tween.easeType = v is EaseType ? (EaseType)v : (EaseType)Enum.Parse(typeof(EaseType), v.ToString(), true);
		if (args.TryGetValue("looptype", out v))
			tween.loopType = v is LoopType ? (LoopType)v : (LoopType)Enum.Parse(typeof(LoopType), v.ToString(), true);
		if (args.TryGetValue("islocal", out v)) tween.isLocal = (bool)v;
		string key = kind == Kind.Move ? "position" : kind == Kind.Rotate ? "rotation" : kind == Kind.Scale ? "scale" : "amount";
		if (args.TryGetValue(key, out v)) tween.to = (Vector3)v;
		if (args.TryGetValue("oncomplete", out v)) tween.onComplete = (string)v;
		tween.onCompleteTarget = args.TryGetValue("oncompletetarget", out v) ? (GameObject)v : target;
		if (args.TryGetValue("oncompleteparams", out v)) tween.onCompleteParams = v;
		return tween;
	}

	void Remove()
	{
		if (stopped) return;
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (stopped) return;
		float dt = Time.deltaTime;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f) return;
			dt = -delay;
			delay = 0f;
		}
		if (!started) Begin();
		passed += dt;
		float t = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
		Apply(reverse ? 1f - t : t);
		if (t < 1f) return;

		if (loopType == LoopType.none)
		{
			Remove();
			if (onComplete != null && onCompleteTarget != null)
				onCompleteTarget.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
			return;
		}
		passed = 0f;
		if (loopType == LoopType.pingPong) reverse = !reverse;
	}

	// Reads the start values once the delay has passed.
	void Begin()
	{
		started = true;
		if (fromSet) return;
		switch (kind)
		{
			case Kind.Move:
			case Kind.Punch:
				from = isLocal ? transform.localPosition : transform.position;
				break;
			case Kind.Rotate:
				// The present angles are taken in -180..180: small targets turn the short way, large ones spin.
				from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
				from = new Vector3(Signed(from.x), Signed(from.y), Signed(from.z));
				break;
			case Kind.Scale:
				from = transform.localScale;
				break;
		}
	}

	static float Signed(float angle)
	{
		angle %= 360f;
		return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
	}

	void Apply(float t)
	{
		if (kind == Kind.Punch)
		{
			// Shoots out by the amount and swings back and forth to rest where it began.
			Vector3 p = from + to * (Mathf.Sin(t * Mathf.PI * 4f) * (1f - t));
			if (isLocal) transform.localPosition = p; else transform.position = p;
			return;
		}
		Vector3 v = from + (to - from) * Ease(easeType, t);
		switch (kind)
		{
			case Kind.Move:
				if (isLocal) transform.localPosition = v; else transform.position = v;
				break;
			case Kind.Rotate:
				if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
				break;
			case Kind.Scale:
				transform.localScale = v;
				break;
		}
	}

	// The eased ratio for a linear ratio t in 0..1; the curves LeanTween also has are its own.
	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeOutQuad: return LeanTween.Ease(LeanTweenType.easeOutQuad, t);
			case EaseType.easeOutBack: return LeanTween.Ease(LeanTweenType.easeOutBack, t);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			default: return t;
		}
	}
}
