// Stand-in for UnityEngine.MonoBehaviour: the base of the scripts. Messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnApplicationPause, OnApplicationQuit, ...) are found by name, private and inherited
// included, and sent by the frame loop (Player); coroutines and Invoke are run by it too.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mOnEnabled;
		internal bool mStarted;

		public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return World.StartCoroutine(this, methodName, null); }

		public void StopCoroutine(IEnumerator routine) { World.StopCoroutines(this, routine); }

		public void StopCoroutine(string methodName) { World.StopCoroutines(this, methodName); }

		public void StopAllCoroutines() { World.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { World.Invoke(this, methodName, time); }

		public void CancelInvoke(string methodName) { World.CancelInvoke(this, methodName); }
	}

	/// <summary>What StartCoroutine returns; yielding it waits until the coroutine ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal string mMethodName;
		internal readonly System.Collections.Generic.Stack<IEnumerator> mStack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object mWait;
		internal double mResumeAt;
		internal int mYieldFrame;
		internal bool mDone;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
