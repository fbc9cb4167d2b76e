// Stand-in for NGUI's UILabel: keeps its text and font size. It also tells the engine stand-in's
// screen dump (Player.DescribeComponent) to show a label's text.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;

	[ModuleInitializer]
	internal static void HookDump()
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
