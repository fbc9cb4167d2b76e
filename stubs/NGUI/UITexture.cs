// Stand-in for NGUI's UITexture: keeps the texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
