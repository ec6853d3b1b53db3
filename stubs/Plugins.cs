// Plain stand-ins for the engine's plug-ins that the scripts call: the Play Games platform,
// encrypted prefs and the tweening library. They are not those plug-ins.
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
	/// <summary>
	/// Stands in for the Play Games platform; sign-in and boards are the Social stand-in's.
	/// </summary>
	public static class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;

		public static void Activate()
		{
		}
	}
}

/// <summary>
/// Stands in for the encrypted prefs plug-in: it keeps the password and salt, and nothing else of
/// it is called.
/// </summary>
public static class ZPlayerPrefs
{
	static string password;
	static string salt;

	public static void Initialize(string newPassword, string newSalt)
	{
		password = newPassword;
		salt = newSalt;
	}
}

/// <summary>
/// Stands in for the tweening library: the tweens on each object (the scripts start none).
/// </summary>
public static class iTween
{
	static readonly Dictionary<GameObject, int> tweens = new Dictionary<GameObject, int>();

	public static int Count(GameObject target)
	{
		return tweens.GetValueOrDefault(target);
	}

	public static void Stop(GameObject target)
	{
		tweens.Remove(target);
	}
}
