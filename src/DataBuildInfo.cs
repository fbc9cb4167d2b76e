using UnityEngine;

/// <summary>
/// Building master data. The price is read in the unit chosen by currency, so both fields must be
/// changed together.
/// </summary>
public class DataBuildInfo
{
	/// <summary>
	/// 건축물 이름.
	/// </summary>
	public string name;

	/// <summary>
	/// 건축물 이미지 (인큐베이터)
	/// </summary>
	public string image;

	/// <summary>
	/// 영상 아이콘 (업그레이드, 세레모니)
	/// </summary>
	public string icon;

	/// <summary>
	/// 건축물 등장 단계. 0부터 시작.
	/// </summary>
	public int appear;

	/// <summary>
	/// 퀘스트 아이디.
	/// </summary>
	public int quest_id;

	/// <summary>
	/// 가격
	/// </summary>
	public int price;

	/// <summary>
	/// 화폐 타입. 0: 골드, 1: 루비
	/// </summary>
	public int currency;

	/// <summary>
	/// 건축물 간단한 설명
	/// </summary>
	public string info;

}
