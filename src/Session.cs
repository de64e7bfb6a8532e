using System.Collections.Generic;

/// <summary>
/// Flags of one play session: items owned (by item tag) and events seen. Not saved.
/// </summary>
public static class Session
{
	private static Dictionary<string, bool> flags = new Dictionary<string, bool> ();

	public static bool GetBool (string key)
	{
		bool value;
		return flags.TryGetValue (key, out value) && value;
	}

	public static void SetBool (string key, bool value)
	{
		flags[key] = value;
	}

	public static void AllDelete ()
	{
		flags.Clear ();
	}
}
