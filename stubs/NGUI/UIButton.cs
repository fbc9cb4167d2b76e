// Stand-in for NGUI's UIButton: keeps its sprites and enabled state (clicks are wired in the
// inspector, so nothing here calls back).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public string normalSprite = "";
	public string pressedSprite = "";
	public Sprite normalSprite2D;
}
