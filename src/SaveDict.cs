using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Saved values by key; a value stored as text (a long, int or bool) loads as the type asked for.
/// </summary>
public class SaveDict : Dictionary<string, object> {
	
	public T GetValueOrDefault<T>(string key, T defaultValue)
	{
		object value;
		if (!TryGetValue(key, out value) || value == null)
		{
			return defaultValue;
		}
		return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
	}
}
