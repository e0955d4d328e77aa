// Stands in for the LeanTween tweening script: tweens of transforms and values, advanced each
// frame by a behaviour on a hidden GameObject, with the eases, delays and update callbacks the game uses.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad, easeOutBack, easeOutBounce, punch }

// One running tween; the setters return it so they can be chained.
public class LTDescr
{
	internal GameObject target;
	internal float time, delay, passed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action begin;          // reads the start values once the delay has passed
	internal Action<float> apply;   // sets the tweened property for an eased ratio
	internal Action<float> onFloat;
	internal Action<Vector2> onVector2;
	internal Action<Vector3> onVector3;
	internal Action<Color> onColor;
	bool started;

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setDelay(float seconds) { delay = seconds; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { onFloat = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Vector2> onUpdate) { onVector2 = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Vector3> onUpdate) { onVector3 = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Color> onUpdate) { onColor = onUpdate; return this; }

	// Advances the tween by dt seconds; true once it has ended or its target is gone.
	internal bool Step(float dt)
	{
		if (target == null) return true;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f) return false;
			dt = -delay;
			delay = 0f;
		}
		if (!started) { started = true; if (begin != null) begin(); }
		passed += dt;
		float t = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
		apply(LeanTween.Ease(ease, t));
		return t >= 1f;
	}
}

public static class LeanTween
{
	// The hidden behaviour that advances every tween once a frame.
	class Runner : MonoBehaviour
	{
		void Update()
		{
			var current = new List<LTDescr>(tweens);
			foreach (var d in current)
				if (tweens.Contains(d) && d.Step(Time.deltaTime)) tweens.Remove(d);
		}
	}

	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static Runner runner;

	static LTDescr Add(GameObject target, float time)
	{
		if (runner == null)
		{
			tweens.Clear();
			var go = new GameObject("~LeanTween");
			go.hideFlags = HideFlags.HideAndDontSave;
			runner = go.AddComponent<Runner>();
		}
		var d = new LTDescr { target = target, time = time };
		tweens.Add(d);
		return d;
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float r) { return a + (b - a) * r; }

	// The nearest equivalent of angle b to angle a, so a rotation turns the short way.
	static float Closest(float a, float b) { return a + ((b - a) % 360f + 540f) % 360f - 180f; }

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		var t = gameObject.transform;
		Vector3 from = Vector3.zero;
		var d = Add(gameObject, time);
		d.begin = () => from = t.localPosition;
		d.apply = r => t.localPosition = Lerp(from, to, r);
		return d;
	}

	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		var d = Add(rectTrans.gameObject, time);
		d.begin = () => from = rectTrans.anchoredPosition3D;
		d.apply = r => rectTrans.anchoredPosition3D = Lerp(from, to, r);
		return d;
	}

	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
	{
		var t = gameObject.transform;
		Vector3 from = Vector3.zero, end = to;
		var d = Add(gameObject, time);
		d.begin = () =>
		{
			from = t.localEulerAngles;
			end = new Vector3(Closest(from.x, to.x), Closest(from.y, to.y), Closest(from.z, to.z));
		};
		d.apply = r => t.localEulerAngles = Lerp(from, end, r);
		return d;
	}

	// Turns by the given degrees about an axis of the object's own space.
	public static LTDescr rotateAround(RectTransform rectTrans, Vector3 axis, float add, float time)
	{
		Quaternion from = Quaternion.identity;
		var d = Add(rectTrans.gameObject, time);
		d.begin = () => from = rectTrans.localRotation;
		d.apply = r => rectTrans.localRotation = from * Quaternion.AngleAxis(add * r, axis);
		return d;
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return scale(gameObject.transform, to, time); }

	public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) { return scale((Transform)rectTrans, to, time); }

	static LTDescr scale(Transform t, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		var d = Add(t.gameObject, time);
		d.begin = () => from = t.localScale;
		d.apply = r => t.localScale = Lerp(from, to, r);
		return d;
	}

	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		var d = Add(gameObject, time);
		d.apply = r => { if (d.onFloat != null) d.onFloat(from + (to - from) * r); };
		return d;
	}

	public static LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time)
	{
		var d = Add(gameObject, time);
		d.apply = r => { if (d.onVector2 != null) d.onVector2(from + (to - from) * r); };
		return d;
	}

	public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time)
	{
		var d = Add(gameObject, time);
		d.apply = r => { if (d.onVector3 != null) d.onVector3(Lerp(from, to, r)); };
		return d;
	}

	public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
	{
		var d = Add(gameObject, time);
		d.apply = r => { if (d.onColor != null) d.onColor(from + (to - from) * r); };
		return d;
	}

	// Stops every tween of that object where it stands.
	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(d => d.target == gameObject);
	}

	// The eased ratio for a linear ratio t in 0..1.
	internal static float Ease(LeanTweenType ease, float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeOutQuad:
				return 1f - (1f - t) * (1f - t);
			case LeanTweenType.easeOutBack:
			{
				const float s = 1.70158f;
				float u = t - 1f;
				return 1f + u * u * ((s + 1f) * u + s);
			}
			case LeanTweenType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			case LeanTweenType.punch:
				// Out to the full amount and back, swinging a little past each way as it dies down.
				return Mathf.Sin(t * Mathf.PI * 4f) * (1f - t);
			default:
				return t;
		}
	}
}
