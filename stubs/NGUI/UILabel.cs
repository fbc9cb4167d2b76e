// Stand-in for NGUI's UILabel: keeps its text and font size. It also tells the engine stand-in's
// screen dump (Player.DescribeComponent) to show a label's text.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;

	// Runs before the first label exists, so every label in a dump is covered.
	static UILabel()
	{
		Func<Component, string> previous = Player.DescribeComponent;
		Player.DescribeComponent = c =>
		{
			UILabel label = c as UILabel;
			if (label != null) return label.text;
			return previous != null ? previous(c) : null;
		};
	}
}
