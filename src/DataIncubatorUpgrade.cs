using UnityEngine;

/// <summary>
/// 인큐베이터 업그레이드에 대한 데이터를 정의함.
/// </summary>
public class DataIncubatorUpgrade
{
	/// <summary>
	/// 업그레이드 이름
	/// </summary>
	public string name;

	/// <summary>
	/// 업그레이드 설명
	/// </summary>
	public string desc;

	/// <summary>
	/// 아이콘 정보 텍스쳐아틀라스 타입 
	/// </summary>
	public string icon;

	/// <summary>
	/// 파일 정보.
	/// </summary>
	public string filename;

	/// <summary>
	/// 퀘스트 아이디
	/// </summary>
	public int quest_id;

	/// <summary>
	/// 가격
	/// </summary>
	public int price;

	/// <summary>
	/// 통화. 0: 골드, 1: 루비
	/// </summary>
	public int currency;

	/// <summary>
	/// 효과 밸류. 건축물 마다 다르게 출력 됨.
	/// (예: 인큐베이터 증가량 0.1은 증가량 10%)를 의미
	/// </summary>
	public float value;
}
