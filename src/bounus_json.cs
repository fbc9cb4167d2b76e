/// <summary>
/// 무료 보너스 URL JSON 표준 형식.
/// </summary>
public class BounusArrayData
{
    public bool open { get; set; } // 클래스의 on, off
    public int class_flag { get; set; } // 클래스 플랙
    public int type { get; set; }   //저택 보상 타입 (프론트에서 사용하지 않으므로 보관)
    public int value { get; set; }  //저택 보상 값
    /// <summary>
    /// Kept as a string, not a number, in the JSON.
    /// </summary>
    public string percent { get; set; } // pollun = 10000원당 뽑기 획률 , beginner = 1회 뽑기 획률
}

public class BounusData                                 //Url로 받은 JSON 데이터에 받는 값.
{
    public string start_dt { get; set; }                //이벤트 시작 날짜.
    public string end_dt { get; set; }                  //이벤트 끝 날짜.
    public string image_url_EN { get; set; }            //이벤트 url 이미지 영문판.
    public string image_url_TW { get; set; }            //이벤트 url 이미지 번역판.
    public bool is_test { get; set; }                   //테스트를 위해서 사용하는 지.
    public System.Collections.Generic.List<BounusArrayData> arBounusList { get; set; }           //각 클래스별 Data를 리턴함으로써 리스트로 정리함.
}
