// Stand-in for the i-mobile ads SDK: no ads; a started spot is ready at once and a shown spot closes right after.
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class IMobileSdkAdsUnityPlugin : MonoBehaviour
{
	static readonly List<string> observers = new List<string>();

	public static void registerFullScreen(string partnerid, string mediaid, string spotid) {}

	public static void addObserver(string gameObjectName)
	{
		if (!observers.Contains(gameObjectName))
			observers.Add(gameObjectName);
	}

	public static void start(string spotid)
	{
		Notify("imobileSdkAdsSpotIsReady", spotid);
	}

	// the ad closes once the code that showed it has run, as when the player closes it
	public static void show(string spotid)
	{
		Task.CompletedTask.ContinueWith(t => Notify("imobileSdkAdsSpotDidClose", spotid));
	}

	// the SDK answers each observer by name with {"spotid":"..."}
	static void Notify(string message, string spotid)
	{
		foreach (string name in observers.ToArray()) {
			GameObject go = GameObject.Find(name);
			if (go != null)
				go.SendMessage(message, "{\"spotid\":\"" + spotid + "\"}", SendMessageOptions.DontRequireReceiver);
		}
	}
}
