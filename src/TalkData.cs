using UnityEngine;

/// <summary>
/// One dialogue step. It carries three speaker slots (left, center and right), each with its own
/// message and sprite, plus a system message.
/// </summary>
public class TalkData
{
    /// <summary>
    /// 태그
    /// </summary>
    public int tag;

    /// <summary>
    /// 타입
    /// </summary>
    public int type;

    /// <summary>
    /// 배경의 뒷편으로 빠질지, 각 캐릭터가 자신을 어두워지게 할지를 결정.
    /// 0: 배경 뒷쪽으로
    /// 1: 각 캐릭터 자신
    /// </summary>
    public int animation;

    /// <summary>
    ///배경음악
    /// </summary>
    public string bgm;

    /// <summary>
    /// 효과음
    /// </summary>
    public string sound;

    /// <summary>
    /// 배경이미지
    /// </summary>
    public string background;

    /// <summary>
    /// 이름
    /// </summary>
    public string name;

    /// <summary>
    /// 캐릭터 좌 말
    /// </summary>
    public string ch_left_message;

    /// <summary>
    /// 캐릭터 좌 이미지
    /// </summary>
    public string ch_left_sprite;

    /// <summary>
    /// 캐릭터 중 말
    /// </summary>
    public string ch_center_message;

    /// <summary>
    /// 캐릭터 중 이미지
    /// </summary>
    public string ch_center_sprite;

    /// <summary>
    /// 캐릭터 우 말
    /// </summary>
    public string ch_right_message;

    /// <summary>
    /// 캐릭터 우 이미지
    /// </summary>
    public string ch_right_sprite;

    /// <summary>
    /// 시스템 말
    /// </summary>
    public string message;

    /// <summary>
    /// 선택지 갯수 0~2
    /// </summary>
	public int select_count;

    /// <summary>
    /// 선택지 메시지
    /// </summary>
    public string select_message;


    /// <summary>
    /// Read alongside select_message and select_count, which says how many choices, from 0 to 2,
    /// are shown.
    /// </summary>
    public string select_tag;
}
