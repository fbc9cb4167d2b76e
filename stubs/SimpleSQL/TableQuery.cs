// Stand-in for SimpleSQL's TableQuery<T>: what SimpleSQLManager.Table<T>() returns. The scripts
// only enumerate it (`from ps in simpleSql.Table<T>() select ps`), so it reads every row of the
// table when enumerated.
using System.Collections;
using System.Collections.Generic;

namespace SimpleSQL
{
	public class TableQuery<T> : IEnumerable<T> where T : new()
	{
		private readonly SimpleSQLManager manager;

		internal TableQuery(SimpleSQLManager manager)
		{
			this.manager = manager;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return manager.Query<T>(string.Format("SELECT * FROM \"{0}\"", TableMapping.For(typeof(T)).TableName)).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
