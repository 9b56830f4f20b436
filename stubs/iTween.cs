// Replacement for iTween, the outside tweening library: MoveTo, Stop and Hash as the game calls
// them, run as a component on the moved object so the frame loop drives it.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutSine, easeInBack, spring }
	public enum LoopType { none, loop, pingPong }

	Vector3 from, to;
	float duration, elapsed;
	EaseType ease;
	LoopType loop;
	string onComplete;
	GameObject onCompleteTarget;

	/// <summary>
	/// The arguments as name and value pairs, in the order given.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>
	/// Moves the object to "position" over "time" seconds. A tween that does not loop ends by sending
	/// "oncomplete" to "oncompletetarget".
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = (Vector3)args["position"];
		tween.duration = Convert.ToSingle(args["time"]);
		tween.ease = args["easetype"] is EaseType e ? e : EaseType.linear;
		tween.loop = args["loopType"] is LoopType l ? l : LoopType.none;
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.components.OfType<iTween>().ToList())
			Destroy(tween);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = Math.Min(elapsed / duration, 1);
		if (loop == LoopType.pingPong && elapsed >= duration)
			t = 1 - Math.Min((elapsed - duration) / duration, 1);
		transform.position = from + (to - from) * Ease(t);
		if (loop == LoopType.none && elapsed >= duration)
		{
			Destroy(this);
			if (onComplete != null)
				onCompleteTarget.SendMessage(onComplete);
		}
		else if (elapsed >= (loop == LoopType.pingPong ? 2 * duration : duration))
			elapsed = 0;
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.easeInOutSine:
				return (float)(1 - Math.Cos(Math.PI * t)) / 2;
			case EaseType.easeInBack:
				return t * t * (2.70158f * t - 1.70158f);
			case EaseType.spring:
				return 1 - (float)Math.Cos(t * Math.PI * 2.5) * (1 - t) * (1 - t);
			default:
				return t;
		}
	}
}
