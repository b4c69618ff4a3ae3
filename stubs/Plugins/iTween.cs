// Replacement of the iTween plug-in, written from its callers in the game's scripts. A tween is a component
// on its object, advanced by Time.deltaTime: it takes its start values when it starts (after its delay), sets
// the exact end value on its last frame, then sends oncomplete to oncompletetarget or its own object. A new tween
// replaces the running ones of its kind on its object, but a move by axis is not started while a move to a position
// runs there; a finished or stopped tween is out of the way, so an oncomplete can launch the next.
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class iTween : MonoBehaviour
{
	string kind;
	Hashtable args;
	float elapsed;
	bool begun;
	Vector3 from;

	public static Hashtable Hash(params object[] pairs)
	{
		var h = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2)
			h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
	public static void FadeTo(GameObject target, Hashtable args) => Launch(target, "fade", args);
	public static void ValueTo(GameObject target, Hashtable args) => Launch(target, "value", args);
	public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, "shake", args);
	public static void ShakeRotation(GameObject target, Hashtable args) => Launch(target, "shakeRotation", args);

	/// <summary>Removes every tween on the object.</summary>
	public static void Stop(GameObject target)
	{
		Array.ForEach(target.GetComponents<iTween>(), Stop);
	}

	static void Stop(iTween t)
	{
		t.enabled = false;
		Destroy(t);
	}

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		var running = Array.FindAll(target.GetComponents<iTween>(), r => r.enabled && r.kind == kind);
		if (kind == "move" && !args.Contains("position") && Array.Exists(running, r => r.args.Contains("position")))
			return;
		Array.ForEach(running, Stop);
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
	}

	float Number(string name, float otherwise) => args.Contains(name) ? Convert.ToSingle(args[name]) : otherwise;

	bool Local => args.Contains("islocal") && (bool)args["islocal"];

	Vector3 Current
	{
		get
		{
			switch (kind)
			{
				case "move": return Local ? transform.localPosition : transform.position;
				case "scale": return transform.localScale;
				case "fade": return new Vector3(renderer.material.color.a, 0, 0);
				case "shake": return transform.position;
				case "shakeRotation": return transform.localEulerAngles;
				default: return new Vector3(Number("from", 0), 0, 0);
			}
		}
		set
		{
			switch (kind)
			{
				case "move":
					if (Local)
						transform.localPosition = value;
					else
						transform.position = value;
					break;
				case "scale": transform.localScale = value; break;
				case "fade": renderer.material.color.a = value.x; break;
				case "shake": transform.position = value; break;
				case "shakeRotation": transform.localEulerAngles = value; break;
				default: gameObject.SendMessage((string)args["onupdate"], value.x); break;
			}
		}
	}

	Vector3 Target()
	{
		switch (kind)
		{
			case "move":
				var p = args.Contains("position") ? (Vector3)args["position"] : from;
				return new Vector3(Number("x", p.x), Number("y", p.y), Number("z", p.z));
			case "scale": return (Vector3)args["scale"];
			case "fade": return new Vector3(Number("alpha", 0), 0, 0);
			case "value": return new Vector3(Number("to", 0), 0, 0);
			default: return from;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float delay = Number("delay", 0), time = Number("time", 1);
		if (elapsed < delay)
			return;
		if (!begun)
		{
			begun = true;
			from = Current;
		}
		float t = time > 0 ? Mathf.Clamp((elapsed - delay) / time, 0, 1) : 1;
		var to = Target();
		if (kind.StartsWith("shake"))
		{
			var amount = args.Contains("amount") ? (Vector3)args["amount"] : new Vector3(0, 0, Number("z", 0));
			float left = 1 - t;
			Current = from + new Vector3(Random.Range(-amount.x, amount.x) * left, Random.Range(-amount.y, amount.y) * left, Random.Range(-amount.z, amount.z) * left);
		}
		else
		{
			float e = Ease(args.Contains("easetype") ? (string)args["easetype"] : "linear", t);
			var now = Current;
			var step = from + (to - from) * e;
			// A move by axis sets only its own axes and leaves the others as they are.
			if (kind == "move" && !args.Contains("position"))
				step = new Vector3(args.Contains("x") ? step.x : now.x, args.Contains("y") ? step.y : now.y, args.Contains("z") ? step.z : now.z);
			Current = step;
		}
		if (t < 1)
			return;
		Stop(this);
		if (args.Contains("oncomplete"))
		{
			var target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"]);
		}
	}

	static float Ease(string type, float t)
	{
		switch (type)
		{
			case "easeInQuad": return t * t;
			case "easeOutQuad": return t * (2 - t);
			case "easeInOutQuad": return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			case "easeOutBack":
				float u = t - 1;
				return 1 + u * u * (2.70158f * u + 1.70158f);
			case "easeOutElastic":
				return t <= 0 || t >= 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
			case "easeOutBounce":
				if (t < 1 / 2.75f)
					return 7.5625f * t * t;
				if (t < 2 / 2.75f)
					return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
				if (t < 2.5f / 2.75f)
					return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
				return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
			default: return t;
		}
	}
}
