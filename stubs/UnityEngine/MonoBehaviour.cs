// Stands in for Unity's MonoBehaviour and its coroutines (Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal EngineLoop.Hooks _hooks;
		internal bool _awoken;
		internal bool _started;
		internal bool _onEnabled;     // OnEnable called and no OnDisable since
		internal List<Coroutine> _coroutines;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine._done = true;
		}

		// As in Unity, only the enumerator that was started is stopped.
		public void StopCoroutine(IEnumerator routine)
		{
			if (_coroutines == null) return;
			foreach (Coroutine c in _coroutines)
				if (c._routine == routine) c._done = true;
		}

		public void StopAllCoroutines()
		{
			if (_coroutines == null) return;
			foreach (Coroutine c in _coroutines) c._done = true;
			_coroutines.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			MethodInfo m = null;
			for (System.Type t = GetType(); m == null && t != null; t = t.BaseType)
				m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m == null)
			{
				EngineLoop.Log?.Invoke("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			EngineLoop.AddInvoke(this, m, time);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal bool _done;
		internal int _resumeFrame;
		internal bool _endOfFrame;
		internal float _resumeTime;
		internal Coroutine _waitFor;
		internal EngineLoop.IWait _async;
		internal List<Coroutine> _waiters;
	}

	public sealed class WaitForSeconds
	{
		internal float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
		public WaitForEndOfFrame()
		{
		}
	}

	/// <summary>
	/// A bare AsyncOperation counts as finished at once here, and this stub has none of the public
	/// isDone or progress members that Unity's AsyncOperation has.
	/// </summary>
	public class AsyncOperation : EngineLoop.IWait
	{
		internal virtual bool Done { get { return true; } }

		bool EngineLoop.IWait.Done { get { return Done; } }
	}
}
