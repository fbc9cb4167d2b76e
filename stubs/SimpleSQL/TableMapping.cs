// Part of the SimpleSQL stand-in (not SimpleSQL API): how a class maps to a table, as SimpleSQL
// does it: table = class name, columns = public properties with get and set, in declaration
// order; bool is INTEGER 0/1, int/long INTEGER, float/double REAL, anything else TEXT; [PrimaryKey] and
// [AutoIncrement] from the attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace SimpleSQL
{
	internal sealed class TableMapping
	{
		private static readonly Dictionary<Type, TableMapping> cache = new Dictionary<Type, TableMapping>();

		public readonly string TableName;
		public readonly PropertyInfo[] Columns;
		public readonly PropertyInfo PrimaryKey;
		public readonly bool AutoIncrement;

		private TableMapping(Type type)
		{
			TableName = type.Name;
			List<PropertyInfo> columns = new List<PropertyInfo>();
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!p.CanRead || !p.CanWrite || p.GetIndexParameters().Length > 0)
				{
					continue;
				}
				columns.Add(p);
				if (p.IsDefined(typeof(PrimaryKeyAttribute), true))
				{
					PrimaryKey = p;
					AutoIncrement = p.IsDefined(typeof(AutoIncrementAttribute), true);
				}
			}
			Columns = columns.ToArray();
		}

		public static TableMapping For(Type type)
		{
			TableMapping mapping;
			if (!cache.TryGetValue(type, out mapping))
			{
				mapping = new TableMapping(type);
				cache[type] = mapping;
			}
			return mapping;
		}

		public string ColumnDeclaration(PropertyInfo p)
		{
			string decl = Quote(p.Name) + " " + SqlType(p.PropertyType);
			if (p == PrimaryKey)
			{
				decl += " PRIMARY KEY";
				if (AutoIncrement)
				{
					decl += " AUTOINCREMENT";
				}
				decl += " NOT NULL";
			}
			return decl;
		}

		public PropertyInfo FindColumn(string name)
		{
			foreach (PropertyInfo p in Columns)
			{
				if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return p;
				}
			}
			return null;
		}

		public static string Quote(string name)
		{
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		private static string SqlType(Type t)
		{
			if (t == typeof(bool) || t == typeof(int) || t == typeof(long))
			{
				return "INTEGER";
			}
			if (t == typeof(float) || t == typeof(double))
			{
				return "REAL";
			}
			return "TEXT";
		}

		/// <summary>The value as it is stored: bool as 0/1, null as DBNull.</summary>
		public static object ToDb(object value)
		{
			if (value == null)
			{
				return DBNull.Value;
			}
			if (value is bool)
			{
				return (bool)value ? 1L : 0L;
			}
			return value;
		}

		/// <summary>A stored value converted to the property's type (NULL gives the type's default).</summary>
		public static object FromDb(object value, Type type)
		{
			if (value == null || value is DBNull)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type == typeof(bool))
			{
				return Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
