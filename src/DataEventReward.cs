using UnityEngine;

/// <summary>
/// One event reward tier. PopupEventReward checks ch_index and skin_index together to tell whether
/// the skin is already owned.
/// </summary>
public class DataEventReward
{
    /// <summary>
    /// 스킨인 경우 아이콘 이미지<br />
    /// 캐릭터인 경우 일러스트 이미지
    /// </summary>
    public string icon;

    /// <summary>
    /// 보상 타이틀
    /// </summary>
    public string title;

    /// <summary>
    /// 보상 설명
    /// </summary>
    public string desc;

    /// <summary>
    /// 필요한 이벤트 포인트 수
    /// </summary>
    public int need_point;

    /// <summary>
    /// 획득 캐릭터
    /// </summary>
    public int ch_index;

    /// <summary>
    /// 획득 스킨
    /// </summary>
    public int skin_index;
}
