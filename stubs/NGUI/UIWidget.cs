// Stand-in for NGUI's UIWidget: the common base of the widgets (UILabel, UISprite, UI2DSprite,
// UITexture). Keeps color, alpha, depth and size; draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public virtual void MakePixelPerfect() { }
}
