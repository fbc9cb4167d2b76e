using SimpleSQL;

/// <summary>
/// 일일 퀘스트 DB 저장.
/// </summary>
public class DBDailyQuest  {

    /// <summary>
    /// Primary key, so each daily quest has at most one stored progress row.
    /// </summary>
    [PrimaryKey]
    public int questIndex { get; set; }

    /// <summary>
    /// 현재 횟수 저장
    /// </summary>
    public int currentCount { get; set; }

    /// <summary>
    /// 완료 여부
    /// </summary>
    public bool isComplete { get; set; }

    /// <summary>
    /// 보상을 받았는지..
    /// </summary>
    public bool isReward { get; set; }
}
