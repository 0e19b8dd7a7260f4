// Stand-in for the iTween plug-in (not here): a tween moves, scales or colours its object over scaled time, then sends
// its oncomplete message. Every ease is linear; loops restart (loop) or turn back (pingPong) and send oncomplete each time.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these ten ease names exist here; iTween's other names, such as easeInCubic, are not
	/// defined in this stub.
	/// </summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInBack, easeOutBack, easeInOutBack, easeOutBounce, spring, punch }
	public enum LoopType { none, loop, pingPong }

	string kind;
	Hashtable args;
	float duration, delay, elapsed;
	LoopType loop;
	Vector3 fromVector, toVector;
	float fromAlpha, toAlpha;
	Color fromColor, toColor;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ColorTo(GameObject target, Color color, float time) { Launch(target, "color", Hash("color", color, "time", time)); }
	public static void FadeTo(GameObject target, float alpha, float time) { Launch(target, "fade", Hash("alpha", alpha, "time", time)); }
	public static void Stop(GameObject target) { foreach (var t in target.GetComponents<iTween>()) Destroy(t); }

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		var lower = new Hashtable();
		foreach (DictionaryEntry e in args) lower[e.Key.ToString().ToLowerInvariant()] = e.Value;
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = lower;
		tween.duration = lower.ContainsKey("time") ? System.Convert.ToSingle(lower["time"]) : 1f;
		tween.delay = lower.ContainsKey("delay") ? System.Convert.ToSingle(lower["delay"]) : 0f;
		tween.loop = lower.ContainsKey("looptype") ? (LoopType)lower["looptype"] : LoopType.none;
		if (tween.delay <= 0) tween.Begin();
	}

	// A tween that starts stops the tweens of its kind already running on its object, and starts from where it is.
	void Begin()
	{
		foreach (var old in GetComponents<iTween>().Where(t => t != this && t.kind == kind)) DestroyImmediate(old);
		From();
	}

	void From()
	{
		var t = transform;
		switch (kind)
		{
			case "move":
				// The world position always moves here: an "islocal" argument is ignored, whereas
				// iTween moves localPosition when it is true.
				fromVector = t.position;
				toVector = args["position"] is Transform p ? p.position : args.ContainsKey("position") ? (Vector3)args["position"] : fromVector;
				if (args.ContainsKey("x")) toVector.x = System.Convert.ToSingle(args["x"]);
				if (args.ContainsKey("y")) toVector.y = System.Convert.ToSingle(args["y"]);
				if (args.ContainsKey("z")) toVector.z = System.Convert.ToSingle(args["z"]);
				if (args.ContainsKey("speed")) duration = Vector3.Distance(fromVector, toVector) / System.Convert.ToSingle(args["speed"]);
				break;
			case "scale":
				fromVector = t.localScale;
				toVector = (Vector3)args["scale"];
				break;
			case "color":
				fromColor = GetColor();
				toColor = (Color)args["color"];
				break;
			case "fade":
				fromAlpha = GetColor().a;
				toAlpha = System.Convert.ToSingle(args["alpha"]);
				break;
		}
	}

	void Update()
	{
		if (delay > 0) { delay -= Time.deltaTime; if (delay <= 0) Begin(); return; }
		elapsed += Time.deltaTime;
		float p = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(p);
		if (p < 1f) return;
		if (loop == LoopType.none) Destroy(this);
		else
		{
			elapsed = 0;
			if (loop == LoopType.pingPong) { var v = fromVector; fromVector = toVector; toVector = v; var c = fromColor; fromColor = toColor; toColor = c; var a = fromAlpha; fromAlpha = toAlpha; toAlpha = a; }
			else Apply(0);
		}
		// Only oncomplete is sent. This stub ignores iTween's onstart and onupdate callbacks and
		// its "ignoretimescale" argument, all of which the plug-in honours.
		if (args.ContainsKey("oncomplete"))
		{
			var target = args["oncompletetarget"] as GameObject ?? gameObject;
			if (args.ContainsKey("oncompleteparams")) target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
			else target.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
		}
	}

	void Apply(float p)
	{
		switch (kind)
		{
			case "move": transform.position = Vector3.Lerp(fromVector, toVector, p); break;
			case "scale": transform.localScale = Vector3.Lerp(fromVector, toVector, p); break;
			case "color": SetColor(Color.Lerp(fromColor, toColor, p), false); break;
			case "fade": var c = GetColor(); c.a = Mathf.Lerp(fromAlpha, toAlpha, p); SetColor(c, true); break;
		}
	}

	// The colour a renderer's material would have: the sprite's, the text's or the image's.
	Color GetColor()
	{
		var s = GetComponent<SpriteRenderer>(); if (s != null) return s.color;
		var k = GetComponent<tk2dBaseSprite>(); if (k != null) return k.color;
		var m = GetComponent<TextMesh>(); if (m != null) return m.color;
		var g = GetComponent<UnityEngine.UI.Graphic>(); if (g != null) return g.color;
		var r = GetComponent<Renderer>(); return r != null ? r.material.color : Color.white;
	}

	void SetColor(Color c, bool alphaOnly)
	{
		foreach (var o in UnityEngine.Headless.Engine.Hierarchy(gameObject, true))
		{
			var s = o.GetComponent<SpriteRenderer>(); if (s != null) s.color = alphaOnly ? new Color(s.color.r, s.color.g, s.color.b, c.a) : c;
			var k = o.GetComponent<tk2dBaseSprite>(); if (k != null) k.color = alphaOnly ? new Color(k.color.r, k.color.g, k.color.b, c.a) : c;
			var m = o.GetComponent<TextMesh>(); if (m != null) m.color = alphaOnly ? new Color(m.color.r, m.color.g, m.color.b, c.a) : c;
			var g = o.GetComponent<UnityEngine.UI.Graphic>(); if (g != null) g.color = alphaOnly ? new Color(g.color.r, g.color.g, g.color.b, c.a) : c;
			var r = o.GetComponent<Renderer>(); if (r != null) r.material.color = alphaOnly ? new Color(r.material.color.r, r.material.color.g, r.material.color.b, c.a) : c;
		}
	}
}
