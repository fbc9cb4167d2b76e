using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

/// <summary>
/// Reads a talk script from Resources. The file holds one root element whose children are the
/// records; each child element of a record is named after a public field of T and holds its value,
/// for example &lt;data&gt;&lt;type&gt;0&lt;/type&gt;&lt;message&gt;Hi&lt;/message&gt;&lt;/data&gt;.
/// Fields with no element keep their default, so absent string fields stay null.
/// </summary>
public static class XmlParser
{
	/// <summary>
	/// resourcePath is a Resources path without extension, e.g. "Xml/EN/ch1_1". The callers pass
	/// false for both flags, whose meaning cannot be told from them; they are ignored.
	/// </summary>
	public static List<T> Read<T>(string resourcePath, bool flag1, bool flag2) where T : new()
	{
		TextAsset text = Resources.Load(resourcePath) as TextAsset;
		XDocument document = XDocument.Parse(text.text);

		List<T> list = new List<T>();
		foreach (XElement record in document.Root.Elements())
		{
			T item = new T();
			foreach (XElement element in record.Elements())
			{
				FieldInfo field = typeof(T).GetField(element.Name.LocalName, BindingFlags.Public | BindingFlags.Instance);
				if (field == null)
				{
					continue;
				}
				// Numbers are read the same way on every device language.
				field.SetValue(item, Convert.ChangeType(element.Value, field.FieldType, CultureInfo.InvariantCulture));
			}
			list.Add(item);
		}
		return list;
	}
}
