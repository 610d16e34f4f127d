// Plain stand-in for the Unity engine: the yield instructions a coroutine can wait on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The yield instructions a coroutine can wait on; AsyncOperation here is empty, with no isDone
	/// or progress, unlike Unity's.
	/// </summary>
	public class YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object waitingOn;
		internal float resumeTime;
		internal int resumeFrame;
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction { }
}
