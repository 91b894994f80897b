/*
 * Holds the texts of the chosen language as group-to-key lookups read through XMLFileReader; a
 * lookup made before any language is set loads the saved language first, and a missing text comes
 * back as a marker string.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageData : MonoBehaviour
{
	private static LanguageData _instance;
	public XMLFileReader.GameLanguages m_lang;
	private Dictionary<string, Dictionary<string, string>> m_Texts;

	public static LanguageData Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}

	public void SetLanguage(int _lang)
	{
		m_lang = (XMLFileReader.GameLanguages)_lang;
		m_Texts = XMLFileReader.ReadLanguage(m_lang);
	}

	public string GetInfo(string _group, string _key)
	{
		// a Start may ask before Conductor.Initialize sets the language
		if (m_Texts == null)
		{
			SetLanguage(SaveDataManager.Instance.GetLanguage());
		}
		Dictionary<string, string> tGroup;
		string tText;
		if (m_Texts.TryGetValue(_group, out tGroup) && tGroup.TryGetValue(_key, out tText))
		{
			return tText;
		}
		Debug.LogWarning("LanguageData: no text for " + _group + "/" + _key + " in " + m_lang);
		// For example, group "RelicsDesc" with key "3" gives "#RelicsDesc/3", so the gap shows on
		// screen instead of throwing.
		return "#" + _group + "/" + _key;
	}

	public static string GetLanguage(string _group, string _key)
	{
		return _instance.GetInfo(_group, _key);
	}

	public static string GetLanguage(string _group, int _index)
	{
		// Index keys are the number's plain text, so 3 looks up key "3".
		return _instance.GetInfo(_group, _index.ToString());
	}
}
