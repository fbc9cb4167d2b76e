// Stand-in for SimpleSQL's table attributes ([PrimaryKey], [AutoIncrement]) that the game's
// DB* classes put on their properties. SimpleSQLManager reads them to build the table.
using System;

namespace SimpleSQL
{
	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class AutoIncrementAttribute : Attribute
	{
	}
}
