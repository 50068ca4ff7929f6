// Stand-in for Unbiased Time: the process's start time plus the engine's simulated clock.
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour
{
	static readonly DateTime start = DateTime.Now;

	static UnbiasedTime instance;
	public static UnbiasedTime Instance
	{
		get
		{
			if (instance == null) {
				GameObject go = new GameObject("UnbiasedTimeSingleton");
				instance = go.AddComponent<UnbiasedTime>();
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}

	public DateTime Now()
	{
		// Unlike the plugin, this follows only the simulated frame clock.
		return start.AddSeconds(Time.time);
	}
}
