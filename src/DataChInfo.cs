using SimpleSQL;

/// <summary>
/// 캐릭터 마스터 데이터.
/// 캐릭터에 대한 정적인 정보만 포함된다.
/// 특별한 상황이 아닌이상 변하지 않는 값.
/// </summary>
public class DataChInfo
{
	/// <summary>
	/// 캐릭터 인덱스
	/// </summary>
	[PrimaryKey]
	public int chIndex { get; set; }

	/// <summary>
	/// 캐릭터 명
	/// </summary>
	public string name { get; set; }

	/// <summary>
	/// 캐릭터 소속
	/// </summary>
	public string subname { get; set; }

	/// <summary>
	/// 작품명
	/// </summary>
	public string origin { get; set; }

	/// <summary>
	/// 캐릭터 활약을 보여주는 장소에 대한 설명. 
	/// 범주는 동영상 제목의 밑부분에 들어갈 내용 정도
	/// </summary>
	public string area { get; set; }

	/// <summary>
	/// 일러스트를 그린 사람
	/// </summary>
	public string illust { get; set; }

	/// <summary>
	/// 캐릭터 이미지 (히든 캐릭터는 회색등 다른이미지)
	/// </summary>
	public string info { get; set; }

	/// <summary>
	/// 캐릭터 클래스
	/// </summary>
	public int chclass { get; set; }

	/// <summary>
	/// 보상 재화. 0: 골드, 1: 루비
	/// </summary>
	public int reward { get; set; }

	/// <summary>
	/// 보유 포인트
	/// </summary>
	public int point { get; set; }

	/// <summary>
	/// 포인트 전환시 싱기루비 가격
	/// </summary>
	public int point_price { get; set; }

	/// <summary>
	/// 위젯증정 재화. 0: 골드, 1: 루비
	/// </summary>
	public int widget_currency { get; set; }

	/// <summary>
	/// 위젯증정가격
	/// </summary>
	public int widget_price { get; set; }

	/// <summary>
	/// 캐릭터 타입 0: adventure 캐릭. 1: 레어도가 높은 캐릭터
	/// </summary>
	public int ch_type { get; set; }

	/// <summary>
	/// 영상 묶음 주기
	/// </summary>
	public int group_id { get; set; }

    /// <summary>
    /// 포인트 조합 시 최대량 &lt; 0 무제한
    /// </summary>
    public int limit_point { get; set; }
}
