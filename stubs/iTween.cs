// Small replacement for the iTween tween library: Hash and MoveTo along x only, with the ease and
// loop values the scripts use (easeInQuad, none), run by the engine's frame loop in game time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad }
	public enum LoopType { none }

	float from, to, length, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Slides target's x to args["x"] over args["time"] seconds; replaces a running move.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.from = target.transform.position.x;
		tween.to = Convert.ToSingle(args["x"]);
		tween.length = Convert.ToSingle(args["time"]);
		tween.elapsed = 0;
	}

	void Update()
	{
		elapsed = Math.Min(elapsed + Time.deltaTime, length);
		float p = elapsed / length;
		var position = transform.position;
		position.x = from + (to - from) * p * p;
		transform.position = position;
	}
}
