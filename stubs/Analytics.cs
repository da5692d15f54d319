// Stand-ins for the Flurry, SessionM and DevToDev analytics SDKs, which cannot be had here: each
// event is logged and kept in a list that the host can read; nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAgent
{
	public static readonly FlurryAgent Instance = new FlurryAgent();

	/// <summary>Host-only: the events logged, as "name" or "name key=value ...".</summary>
	public readonly List<string> Events = new List<string>();

	public void logEvent(string eventName) => logEvent(eventName, new Dictionary<string, string>());

	public void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		string logged = string.Join(" ", parameters.Select(pair => pair.Key + "=" + pair.Value).Prepend(eventName));
		Debug.Log("Flurry event: " + logged);
		Events.Add(logged);
	}
}

public class SessionM
{
	private static readonly SessionM Instance = new SessionM();

	/// <summary>Host-only: the actions logged.</summary>
	public readonly List<string> Actions = new List<string>();

	public static SessionM GetInstance() => Instance;

	public void LogAction(string action)
	{
		Debug.Log("SessionM action: " + action);
		Actions.Add(action);
	}
}

namespace DevToDev
{
	// The scripts only import this namespace; a namespace reaches another assembly only through a type.
	internal static class Analytics
	{
	}
}
