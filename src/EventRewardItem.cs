/*
 * Holds the UI references that show one event reward row.
 */
using UnityEngine;

public class EventRewardItem : MonoBehaviour
{
    public UISprite SpriteIcon;
    public UILabel LabelTitle;
    public UILabel LabelDesc;
    public UILabel LabelPoint;
    public GameObject ObjectGet;
}
