/// <summary>
/// 뽑기 URL JSON 표준 형식.
/// </summary>
public class CanArrayData                               //떨어지는 캐릭 데이터
{
    public string ch_name { get; set; }                 //캐릭터 이름
    public int ch_id { get; set; }                      //캐릭터 id -> 파일 명칭.
    public float ch_per { get; set; }                   //캐릭터 해당 확률
}

public class CanData                                    //Url로 받은 JSON 데이터에 받는 값.
{
    public string start_dt { get; set; }                //이벤트 시작 날짜.
    public string end_dt { get; set; }                  //이벤트 끝 날짜.
    public bool is_test { get; set; }                   //테스트를 위해서 사용하는 지.
    public int price_type { get; set; }                 //가격 타입
    public int price { get; set; }                      //가격
    public string subtitle_EN { get; set; }             //이벤트 제목. 영어
    public string subtitle_TW { get; set; }             //이벤트 제목. 번역판.
    public string message_EN { get; set; }              //이벤트 설명. 영어
    public string message_TW { get; set; }              //이벤트 설명. 번역판.
    public string image_url_EN { get; set; }            //이벤트 url 이미지 영문판.
    public string image_url_TW { get; set; }            //이벤트 url 이미지 번역판.
    /// <summary>
    /// Draw chance per class. arCanList maps a class key to the characters that can drop from it.
    /// </summary>
    public float[] class_percent { get; set; }          //클래스별 뽑기 확률.
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<CanArrayData>> arCanList { get; set; }      //클래스별 뽑기 캐릭터 리스트.
}
