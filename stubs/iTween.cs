// A small working replacement of the iTween plug-in, not the plug-in itself: it has only the calls,
// keys and ease types that the game's scripts use. A tween is an iTween component on its target,
// advanced by its Update each frame while that object is active; destroying it stops the tween.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, spring, easeInSine, easeOutSine, easeInBack, easeOutBack }

	static readonly System.Random random = new System.Random();
	string kind;
	Hashtable args;
	float elapsed;
	bool begun;
	// A value tween runs from start.x to end.x.
	Vector3 start, end;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Calls "onupdate" on "onupdatetarget" each frame with the value from "from" to "to".</summary>
	public static void ValueTo(GameObject target, Hashtable args) => Launch(target, "value", args);
	/// <summary>Scales to "scale", or to "x", "y", "z" where given.</summary>
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
	/// <summary>Moves the local position to "x", "y", "z" where given.</summary>
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
	/// <summary>Swells the scale by "amount" and lets it swing back to where it started.</summary>
	public static void PunchScale(GameObject target, Hashtable args) => Launch(target, "punch", args);
	/// <summary>Shakes the scale at random by up to "amount", dying away to where it started.</summary>
	public static void ShakeScale(GameObject target, Hashtable args) => Launch(target, "shake", args);

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
	}

	float Get(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

	void Update()
	{
		elapsed += Time.deltaTime;
		float delay = Get("delay", 0), time = Get("time", 1);
		if (elapsed < delay) return;
		if (!begun) Begin();
		float t = time > 0 ? Math.Min(1, (elapsed - delay) / time) : 1;
		float e = Ease(args["easetype"] is EaseType type ? type : EaseType.linear, t);
		// The last step lands on the end value exactly.
		var reached = t >= 1 ? end : start + (end - start) * e;
		switch (kind)
		{
			case "value": Send(args["onupdatetarget"] as GameObject ?? gameObject, (string)args["onupdate"], reached.x); break;
			case "scale": transform.localScale = reached; break;
			case "move": transform.localPosition = reached; break;
			case "punch": transform.localScale = start + end * (MathF.Sin(t * MathF.PI * 4) * (1 - t)); break;
			case "shake":
				float left = 1 - t;
				transform.localScale = start + new Vector3(end.x * Shake(), end.y * Shake(), end.z * Shake()) * left;
				break;
		}
		if (t < 1) return;
		DestroyImmediate(this);
		if (args["oncomplete"] is string done) Send(args["oncompletetarget"] as GameObject ?? gameObject, done, null);
	}

	static float Shake() => (float)(random.NextDouble() * 2 - 1);

	void Begin()
	{
		begun = true;
		if (kind == "value")
		{
			start = new Vector3(Get("from", 0), 0, 0);
			end = new Vector3(Get("to", 0), 0, 0);
			return;
		}
		start = kind == "move" ? transform.localPosition : transform.localScale;
		end = args["amount"] is Vector3 amount ? amount
			: args["scale"] is Vector3 scale ? scale
			: new Vector3(Get("x", start.x), Get("y", start.y), Get("z", start.z));
	}

	static float Ease(EaseType type, float t)
	{
		const float back = 1.70158f;
		switch (type)
		{
			case EaseType.spring: return 1 - MathF.Cos(t * MathF.PI * 2.5f) * (1 - t) * (1 - t);
			case EaseType.easeInSine: return 1 - MathF.Cos(t * MathF.PI / 2);
			case EaseType.easeOutSine: return MathF.Sin(t * MathF.PI / 2);
			case EaseType.easeInBack: return t * t * ((back + 1) * t - back);
			case EaseType.easeOutBack: t -= 1; return t * t * ((back + 1) * t + back) + 1;
			default: return t;
		}
	}

	/// <summary>Calls the method by name on the target's scripts, the value converted to its parameter's type.</summary>
	static void Send(GameObject target, string method, object value)
	{
		foreach (var script in target.components.ToArray())
		{
			if (!(script is MonoBehaviour b) || Engine.Method(b.GetType(), method) is not { } m) continue;
			var parameters = m.GetParameters();
			object argument = parameters.Length == 0 ? null
				: parameters[0].ParameterType == typeof(int) ? (int)(float)value
				: Convert.ChangeType(value, parameters[0].ParameterType);
			Engine.Call(b, method, argument);
		}
	}
}
