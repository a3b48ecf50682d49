// Stand-in for iTween: tweens started from a Hashtable of arguments (Hash). Each call adds an
// iTween component to the target that changes its transform over the engine's frames and
// removes itself when done. Written from the game's calls: MoveTo, ScaleBy, ShakePosition with
// the keys "x", "y", "z", "position", "amount", "time", "easetype", "islocal",
// "ignoretimescale" (keys are matched without regard to case, as the game writes both
// "easeType" and "easetype").
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutExpo,
		linear
	}

	enum Kind { Move, Scale, Shake }

	Kind kind;
	float time;
	float elapsed;
	EaseType easeType;
	bool isLocal;
	bool ignoreTimeScale;
	Vector3 from;
	Vector3 to;
	Vector3 amount;

	// Pairs of key and value into a Hashtable.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	// Moves target to "position", or to "x"/"y"/"z" with the other coordinates kept; in local
	// space when "islocal" is set.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Move);
		Transform tf = target.transform;
		tween.from = tween.isLocal ? tf.localPosition : tf.position;
		object position = Arg(args, "position");
		tween.to = position != null ? (Vector3)position : TargetComponents(args, tween.from);
	}

	// Multiplies target's local scale by "amount", or by "x"/"y"/"z" (a missing axis by 1).
	public static void ScaleBy(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Scale);
		tween.from = target.transform.localScale;
		object amount = Arg(args, "amount");
		Vector3 factor = amount != null ? (Vector3)amount : TargetComponents(args, Vector3.one);
		tween.to = Vector3.Scale(tween.from, factor);
	}

	// Shakes target's position by up to "amount" on each axis, fading out over the time, and
	// leaves it where it started.
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Shake);
		tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
		tween.amount = (Vector3)Arg(args, "amount");
	}

	static iTween Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		object time = Arg(args, "time");
		tween.time = time != null ? Convert.ToSingle(time) : 1f;
		tween.isLocal = ToBool(Arg(args, "islocal"));
		tween.ignoreTimeScale = ToBool(Arg(args, "ignoretimescale"));
		object ease = Arg(args, "easetype");
		if (ease is EaseType e) tween.easeType = e;
		else if (ease is string s) tween.easeType = (EaseType)Enum.Parse(typeof(EaseType), s, true);
		else tween.easeType = EaseType.easeOutExpo;
		return tween;
	}

	static object Arg(Hashtable args, string key)
	{
		foreach (DictionaryEntry de in args)
		{
			if (string.Equals(de.Key as string, key, StringComparison.OrdinalIgnoreCase)) return de.Value;
		}
		return null;
	}

	static bool ToBool(object value)
	{
		return value != null && Convert.ToBoolean(value);
	}

	// start with each of "x", "y", "z" that args give put in its place.
	static Vector3 TargetComponents(Hashtable args, Vector3 start)
	{
		object x = Arg(args, "x"), y = Arg(args, "y"), z = Arg(args, "z");
		if (x != null) start.x = Convert.ToSingle(x);
		if (y != null) start.y = Convert.ToSingle(y);
		if (z != null) start.z = Convert.ToSingle(z);
		return start;
	}

	void Update()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Transform tf = transform;
		switch (kind)
		{
			case Kind.Move:
				Vector3 p = from + (to - from) * Ease(t);
				if (isLocal) tf.localPosition = p; else tf.position = p;
				break;
			case Kind.Scale:
				tf.localScale = from + (to - from) * Ease(t);
				break;
			case Kind.Shake:
				float fade = 1f - t;
				Vector3 offset = new Vector3(
					UnityEngine.Random.Range(-amount.x, amount.x) * fade,
					UnityEngine.Random.Range(-amount.y, amount.y) * fade,
					UnityEngine.Random.Range(-amount.z, amount.z) * fade);
				if (isLocal) tf.localPosition = from + offset; else tf.position = from + offset;
				break;
		}
		if (t >= 1f) Destroy(this);
	}

	float Ease(float t)
	{
		switch (easeType)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}
}
