/*
 * A SimpleSQL row for one can, keyed by an auto-incremented canID, with its times stored as
 * strings.
 */
using UnityEngine;
using SimpleSQL;

public class DBCan {
	[PrimaryKey, AutoIncrement]         
	public int canID { get; set; }
	
	public string createTime { get; set; }

	public string endTime { get; set; }

	public float touchSec { get; set; }
	
	public int canClass { get; set; }

	public bool isEnd { get; set; }

	public int groupId { get; set; }
}
