// Stand-in for iTween, the tweening plug-in: with no renderer, a punch is only recorded as running
// on its object until Stop.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum LoopType
	{
		loop
	}

	public static readonly Dictionary<GameObject, Hashtable> running = new ();

	public static Hashtable Hash (params object[] args)
	{
		var hash = new Hashtable ();
		for (int i = 0; i < args.Length; i += 2)
		{
			hash [args [i]] = args [i + 1];
		}
		return hash;
	}

	public static void PunchScale (GameObject target, Hashtable args)
	{
		running [target] = args;
	}

	public static void PunchPosition (GameObject target, Hashtable args)
	{
		running [target] = args;
	}

	public static void Stop (GameObject target)
	{
		running.Remove (target);
	}
}
