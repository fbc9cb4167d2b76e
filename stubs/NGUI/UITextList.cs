// Stand-in for NGUI's UITextList: keeps the lines added to it.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public List<string> lines = new List<string>();

	public void Add(string text)
	{
		lines.Add(text);
	}

	public void Clear()
	{
		lines.Clear();
	}
}
