using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Strings of the current language from the "Localization" info doc (a Key column and a column per
/// language), and the language's own font where one exists.
/// </summary>
public class LocalizationModel : Singleton<LocalizationModel> {
	
	public string language = "English";
	
	private Dictionary<string, string> localizedStrings;
	
	public string GetLocalizedString(string key)
	{
		if (localizedStrings == null)
		{
			localizedStrings = new Dictionary<string, string>();
			foreach (InfoDocRow infoDocRow in InfoDocs.GetInfoDoc("Localization"))
			{
				string rowKey, text;
				if (infoDocRow.TryGetCell("Key", out rowKey) && infoDocRow.TryGetCell(language, out text))
				{
					localizedStrings[rowKey] = text;
				}
			}
		}
		string localizedString;
		return localizedStrings.TryGetValue(key, out localizedString) ? localizedString : key;
	}
	
	public void SetFont(tk2dTextMesh textMesh)
	{
		tk2dFontData font = Resources.Load("Fonts/" + language) as tk2dFontData;
		if (font != null)
		{
			textMesh.font = font;
		}
	}
}
