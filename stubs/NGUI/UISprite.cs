// Stand-in for NGUI's UISprite (atlas sprite): keeps the sprite name.
public class UISprite : UIWidget
{
	public string spriteName = "";
}
