/*
 * A SimpleSQL row for one adventure log entry; the database assigns logIndex on insert.
 */
using UnityEngine;
using SimpleSQL;

public class DBAdventureLog {
	[PrimaryKey, AutoIncrement]         
	public int logIndex { get; set; }
	
	public int chIndex { get; set; }
	
	public int type { get; set; }
	
	public string time { get; set; }
	
	public string message { get; set; }
}
