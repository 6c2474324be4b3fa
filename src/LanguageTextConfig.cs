using UnityEngine;

/// <summary>
/// One row of Data/Language, filled by LitJson by field name.
/// </summary>
public class LanguageTextConfig {
	public string key;
	public string text;
}
