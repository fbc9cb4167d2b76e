using UnityEngine;

/// <summary>
/// 클래스 정보를 담음.
/// </summary>
public class DataClassInfo
{
	/// <summary>
	/// The times are strings holding seconds, so they must be parsed before any arithmetic.
	/// </summary>
	public string name;

	/// <summary>
	/// 대기 시간. (초) 
	/// 드래곤 부화 시간 및 모험 휴식시간에 사용됨.
	/// </summary>
	public string canTime;

	/// <summary>
	/// 모험 시간. (초)
	/// </summary>
	public string adventureTime;

}
