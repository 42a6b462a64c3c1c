using UnityEngine;

/// <summary>
/// Reads the CSV documents under Resources/InfoDocs; the first line names the columns.
/// </summary>
public static class InfoDocs {
	
	public static InfoDoc GetInfoDoc(string name)
	{
		InfoDoc infoDoc = new InfoDoc();
		string[] lines = Resources.Load<TextAsset>("InfoDocs/" + name).text.Replace("\r", string.Empty).Split('\n');
		string[] columns = lines[0].Split(',');
		for (int i = 1; i < lines.Length; i++)
		{
			if (lines[i].Length > 0)
			{
				infoDoc.Add(new InfoDocRow(columns, lines[i].Split(',')));
			}
		}
		return infoDoc;
	}
}
