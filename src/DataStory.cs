using UnityEngine;

/// <summary>
/// 스토리.
/// </summary>
public class DataStory {

	/// <summary>
	/// Story entry holding a title and a description text.
	/// </summary>
	public string title;
	public string desc;
}
