// Stand-in for NGUI's UI2DSprite (Unity Sprite widget): keeps the sprite.
using UnityEngine;

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}
