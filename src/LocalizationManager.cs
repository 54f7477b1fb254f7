using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static state holding the active language, its optional custom font and that font's scale.
/// </summary>
public class LocalizationManager
{
	/// <summary>
	/// Languages that we want on the box. These are the 'goals' for now, but we haven't decided which ones will make it.
	/// Try to think about which to cut from the start so scope doesn't creep too much by the end.
	/// 10: English, 14: French, 15: German, 21: Italian, 28: Portuguese, 34: Spanish
	/// 30: Russian, 22: Japanese, 23: Korean, 6: Chinese
	/// </summary>
	public static List<SystemLanguage> supportedLanguages = new List<SystemLanguage>()
	{
		SystemLanguage.English,
		SystemLanguage.French,
		SystemLanguage.German,
		SystemLanguage.Italian,
		SystemLanguage.Portuguese,
		SystemLanguage.Spanish,
		SystemLanguage.Russian,
		SystemLanguage.Japanese,
		SystemLanguage.Korean,
		SystemLanguage.Chinese
	};

	/// <summary>
	/// The IETF language tag of the supported languages.
	/// Used by tools
	/// </summary>
	public static List<string> supportedLanguageCodes = new List<string>()
	{
		"en",
		"es",
		"fr",
		"de",
		"pt",
		"it",
		"ru",
		"ja",
		"ko",
		"zh_CN"
	};


	/// <summary>
	/// Used whenever an unsupported language is set.
	/// </summary>
	private const SystemLanguage DEFAULT_LANGUAGE = SystemLanguage.English;

	/// <summary>
	/// Values are Resources paths to prefabs that carry a tk2dFontData component.
	/// </summary>
	public static Dictionary<SystemLanguage, string> customFontLanguages = new Dictionary<SystemLanguage, string>()
	{
		{ SystemLanguage.Russian, "RussianFont data" },
		{ SystemLanguage.Japanese, "JapaneseFont data" },
		{ SystemLanguage.Korean, "KoreanFont data" },
		{ SystemLanguage.Chinese, "ChineseFont data" }
	};

	/// <summary>
	/// Languages with a custom font but no entry here use a scale of 1.
	/// </summary>
	public static Dictionary<SystemLanguage, float> customFontScale = new Dictionary<SystemLanguage, float>()
	{
		{ SystemLanguage.Japanese, 1.15f },
		{ SystemLanguage.Korean, 1.15f },
		{ SystemLanguage.Chinese, 1.15f }
	};

	static SystemLanguage currentLanguage = DEFAULT_LANGUAGE;
	static tk2dFontData _customFont;
	static float _customFontScale = 1.0f;
	static LocalizationLibrary _library;

	public static LocalizationLibrary Library 
	{
		get 
		{
			if (_library == null) 
			{
				// Loaded lazily on first use from a Resources asset named LocalizationLibrary.
				_library = Resources.Load("LocalizationLibrary") as LocalizationLibrary;
			}
			return _library;
		}
	}

	public static string GetValue (string key)
	{
		return Library.GetValue(key, currentLanguage);
	}

	public static SystemLanguage CurrentLanguage
	{
		get 
		{ 
			return currentLanguage;
		}
		set
		{
			// Unsupported languages fall back to English rather than keeping the previous
			// language.
			if (supportedLanguages.Contains(value))
			{
				currentLanguage = value;
			}
			else
			{
				Debug.LogWarning("language '" + value + "' not supported. falling back to english.");
				currentLanguage = DEFAULT_LANGUAGE;
			}

			//if we have a custom font for this language, load it
			if (customFontLanguages.ContainsKey(currentLanguage)) 
			{
				// If the prefab fails to load, _customFont and _customFontScale keep their values
				// from the previous language.
				GameObject fontObj = Resources.Load(customFontLanguages[currentLanguage]) as GameObject;
				if (fontObj != null) 
				{
					_customFont = fontObj.GetComponent<tk2dFontData>();
					Debug.Log("Loaded custom font: " + _customFont);
					//try and set the scale
					if (customFontScale.ContainsKey(currentLanguage))
					{
						_customFontScale = customFontScale[currentLanguage];
						Debug.Log("Using custom font scale: " + _customFontScale );
					}
					else
					{
						_customFontScale = 1.0f;
					}
				}

				// Only logs; callers must handle a null CustomFont.
				if (_customFont == null) 
				{
					Debug.LogError("Failed to load custom font");
				}
				
			}
			else 
			{
				// Languages without a custom font clear any font loaded earlier.
				_customFont = null;
				_customFontScale = 1.0f;
			}
		}
	}

	public static tk2dFontData CustomFont
	{
		get 
		{ 
			return _customFont;
		}
	}


	public static float CustomFontScale
	{
		get 
		{ 
			return _customFontScale;
		}
	}
}
