using UnityEngine;
using SimpleSQL;

/// <summary>
/// buildId is supplied by the caller rather than being auto-incremented, so inserting a duplicate
/// id conflicts with an existing row.
/// </summary>
public class DBBuildStory {	
	[PrimaryKey] // PrimaryKey attribute will make this field the primary key for the sqlite table
	public int buildId { get; set; }
	
	/// <summary>
	/// isNew drives the "new" badges on the town buttons and the build-story tabs.
	/// </summary>
	public bool isNew { get; set; }
	
	public bool isOpen { get; set; }
	
	public int buildIndex { get; set; }
	
	public int buildCategory { get; set; }
	
	public int chIndexOne { get; set; }
	
	public int chIndexTwo { get; set; }
	
	public string title { get; set; }
	
	public string filename { get; set; }
}
