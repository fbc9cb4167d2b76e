// Stand-in for UnityEngine.AndroidJavaClass: no Java here; static calls are logged and recorded in
// AndroidJavaClass.Calls (not Unity API; cleared by Player.Start).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		/// <summary>"class.method(arg, ...)" for each CallStatic since Player.Start.</summary>
		public static readonly List<string> Calls = new List<string>();

		readonly string mClassName;

		public AndroidJavaClass(string className) { mClassName = className; }

		public void CallStatic(string methodName, params object[] args)
		{
			string call = mClassName + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")";
			Calls.Add(call);
			Debug.Log("AndroidJavaClass.CallStatic: " + call);
		}
	}
}
