using SimpleSQL;

/// <summary>
/// 캐릭터 정보를 저장.
/// </summary>
public class DBCharecter
{
    /// <summary>
    /// Primary key, so at most one stored row exists for each character index.
    /// </summary>
    [PrimaryKey]
    public int chIndex { get; set; }

    /// <summary>
    /// 레벨 -1는 미보유를 나타냄.
    /// </summary>
    public int level { get; set;}

    public int chClass { get; set; }
    /// <summary>
    /// 획득후 열람을 했는지 존재여부를 결정.
    /// </summary>
    public bool isNew { get; set; }

    /// <summary>
    /// 트윗을 확인은 ... 획득하고 한번도 존재하지 않았다면 false
    /// </summary>
    public bool isTwitter { get; set; }

    /// <summary>
    /// 위젯을 보유했는지의 여부...
    /// </summary>
    public bool isWidget { get; set; }

    /// <summary>
    /// Adventure times are stored as strings so SimpleSQL can keep them as plain text columns.
    /// Callers parse them before doing any time arithmetic.
    /// </summary>
    public int status { get; set; }
    public string adventureTime { get; set; }
    public string adventureStartTime { get; set; }
    public string adventureEndTime { get; set; }
    public int adventureTicket { get; set; }
    public int adventureCan { get; set; }
    public int adventureGold { get; set; }
	public bool adventureBuff { get; set; }

}
