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
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		linear, spring, easeOutBounce, easeInBack, easeOutBack, easeInOutBack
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

	// The eased ratio for a linear ratio t in 0..1.
	static float Ease(EaseType ease, float t)
	{
		const float s = 1.70158f, s2 = s * 1.525f;
		switch (ease)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * Mathf.Pow(1f - t, 3f);
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t;
				return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, 10f - 20f * t)) / 2f;
			case EaseType.spring: return 1f - Mathf.Cos(t * Mathf.PI * 2.5f) * (float)Math.Exp(-5f * t);
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: { float u = t - 1f; return 1f + u * u * ((s + 1f) * u + s); }
			case EaseType.easeInOutBack:
			{
				float u = 2f * t;
				if (u < 1f) return u * u * ((s2 + 1f) * u - s2) / 2f;
				u -= 2f;
				return (u * u * ((s2 + 1f) * u + s2) + 2f) / 2f;
			}
			default: return t;
		}
	}
}
