/*
 * Loads one language's XML from Resources into a two-level lookup: group name, then key, then
 * text. Elements named group or s are matched at any depth. When a group name or key repeats, the
 * one read last wins.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class XMLFileReader
{
	//0=En,1=Es,2=Fr,3=Pt,4=Pt-br,5=De,6=It (PopUpManager.DisplayChangeLanguagePopup, saved as int)
	public enum GameLanguages
	{
		EN,
		ES,
		FR,
		PT,
		PTBR,
		DE,
		IT
	}

	// Reads Resources/Languages/<lang> : <lang><group name="G"><s k="key">text</s></group></lang>
	public static Dictionary<string, Dictionary<string, string>> ReadLanguage(GameLanguages _lang)
	{
		Dictionary<string, Dictionary<string, string>> tTable = new Dictionary<string, Dictionary<string, string>>();
		// The resource name is the enum name, so the files must be named EN, ES, FR and so on.
		TextAsset tFile = Resources.Load<TextAsset>("Languages/" + _lang.ToString());

		XmlDocument tDoc = new XmlDocument();
		tDoc.LoadXml(tFile.text);

		foreach (XmlElement tGroup in tDoc.DocumentElement.GetElementsByTagName("group"))
		{
			Dictionary<string, string> tTexts = new Dictionary<string, string>();
			foreach (XmlElement tString in tGroup.GetElementsByTagName("s"))
			{
				tTexts[tString.GetAttribute("k")] = tString.InnerText;
			}
			tTable[tGroup.GetAttribute("name")] = tTexts;
		}
		return tTable;
	}
}
