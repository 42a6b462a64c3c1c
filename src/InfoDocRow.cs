using System;
using System.Collections.Generic;
using System.Globalization;

public class InfoDocRow {
	
	private Dictionary<string, string> cells = new Dictionary<string, string>();
	
	public InfoDocRow(string[] columns, string[] values)
	{
		for (int i = 0; i < columns.Length && i < values.Length; i++)
		{
			cells[columns[i]] = values[i];
		}
	}
	
	/// <summary>
	/// False when the column is missing or its cell does not parse as T (an int, a string or an enum).
	/// </summary>
	public bool TryGetCell<T>(string column, out T value)
	{
		value = default(T);
		string cell;
		if (!cells.TryGetValue(column, out cell))
		{
			return false;
		}
		if (typeof(T).IsEnum)
		{
			object enumValue;
			if (!Enum.TryParse(typeof(T), cell, out enumValue) || !Enum.IsDefined(typeof(T), enumValue))
			{
				return false;
			}
			value = (T)enumValue;
			return true;
		}
		try
		{
			value = (T)Convert.ChangeType(cell, typeof(T), CultureInfo.InvariantCulture);
			return true;
		}
		catch (FormatException)
		{
			return false;
		}
	}
}
