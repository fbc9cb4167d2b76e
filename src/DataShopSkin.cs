using UnityEngine;

/// <summary>
/// 스킨 타입별 설명.
/// 
/// 1: 모험 골드획득량 증가
/// </summary>
public class DataShopSkin
{
    /// <summary>
    /// Skin type value for the adventure gold bonus, matching the type field of SkinInfo.
    /// </summary>
    public const int TYPE_ADVENTURE_GOLD_UP = 1;

    /// <summary>
    /// One skin variant. value is read according to type, and price according to currency.
    /// </summary>
    public class SkinInfo
    {
        public string skin_name;
        public string title; //지급중인 스킨명
        public string icon; //원본 스킨명
        public string desc;
        public bool isnew;
        public int type;
        public float value;

        /// <summary>
        /// 0: 골드. 1: 루비
        /// </summary>
        public int currency;

        public int price;

    }
    public bool visible;
    public bool buy;
    public SkinInfo[] infos;
}
