/// <summary>
/// 패키지 URL JSON 표준 형식.
/// </summary>
public class PackageArrayData                               //패키지 데이터
{
    public bool open { get; set; }                      //클래스의 on, off
    public string image_url_EN { get; set; }            //이벤트 url 이미지 영문판.
    public string image_url_TW { get; set; }            //이벤트 url 이미지 번역판.
}

public class PackageData                                //Url로 받은 JSON 데이터에 받는 값.
{
    public int goods_version { get; set; }              //굿즈 버전. 
    public string start_dt { get; set; }                //이벤트 시작 날짜.
    public string end_dt { get; set; }                  //이벤트 끝 날짜.
    public bool is_test { get; set; }                   //테스트를 위해서 사용하는 지.
    /// <summary>
    /// One entry per package, each with an on/off flag and per-language images.
    /// </summary>
    public System.Collections.Generic.List<PackageArrayData> arPackageList { get; set; }           //각 클래스별 Data를 리턴함으로써 리스트로 정리함.
}
