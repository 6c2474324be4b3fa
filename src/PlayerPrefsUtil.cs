using UnityEngine;

public static class PlayerPrefsUtil {
	/// <summary>
	/// Returns defaultValue when the key was never saved; nothing is written.
	/// </summary>
	public static int GetIntFromPlayerPrefs(string key, int defaultValue) {
		if (PlayerPrefs.HasKey(key)) {
			return PlayerPrefs.GetInt(key);
		}
		return defaultValue;
	}
}
