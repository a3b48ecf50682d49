// Stand-in for Unity's coroutine types: YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// WaitForFixedUpdate and Coroutine. A Coroutine steps its IEnumerator when what it yielded is over:
// null (next frame), WaitForSeconds (game time), WaitForEndOfFrame, WaitForFixedUpdate, a WWW (until
// isDone), a nested IEnumerator or another Coroutine (until that one ends).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, FixedUpdate, Child, Download }

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool finished;
		internal Wait wait;
		internal int readyFrame;
		internal double readyTime;
		internal Coroutine child;
		internal WWW download;
		readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			methodName = IteratorMethodName(routine);
		}

		// The C# compiler names an iterator method's class "<Method>d__N".
		static string IteratorMethodName(IEnumerator routine)
		{
			string typeName = routine.GetType().Name;
			int close = typeName.IndexOf('>');
			return typeName.StartsWith("<") && close > 1 ? typeName.Substring(1, close - 1) : typeName;
		}

		// Whether what the coroutine waits for is over (Wait.EndOfFrame and Wait.FixedUpdate are resumed
		// by their own pass of the frame loop).
		internal bool Ready()
		{
			switch (wait)
			{
				case Wait.NextFrame: return Engine.frameCount >= readyFrame;
				case Wait.Seconds: return Engine.frameCount >= readyFrame && Engine.gameTime >= readyTime - 1e-6;
				case Wait.Child: return child.finished;
				case Wait.Download: return download.isDone;
				default: return false;
			}
		}

		internal void Advance()
		{
			if (finished) return;
			if (owner.destroyed)
			{
				Stop();
				return;
			}
			object current;
			try
			{
				if (!routine.MoveNext())
				{
					End();
					return;
				}
				current = routine.Current;
			}
			catch (Exception e)
			{
				Engine.LogException(e);
				End();
				return;
			}
			WaitFor(current);
		}

		void WaitFor(object current)
		{
			child = null;
			download = null;
			readyFrame = Engine.frameCount + 1;
			if (current is WaitForSeconds)
			{
				wait = Wait.Seconds;
				readyTime = Engine.gameTime + ((WaitForSeconds)current).seconds;
			}
			else if (current is WaitForEndOfFrame) wait = Wait.EndOfFrame;
			else if (current is WaitForFixedUpdate) wait = Wait.FixedUpdate;
			else if (current is WWW)
			{
				wait = Wait.Download;
				download = (WWW)current;
			}
			else if (current is Coroutine || current is IEnumerator)
			{
				Coroutine awaited = current as Coroutine ?? Engine.StartCoroutine(owner, (IEnumerator)current);
				if (awaited == null || awaited.finished)
				{
					wait = Wait.NextFrame;
					return;
				}
				wait = Wait.Child;
				child = awaited;
				awaited.waiters.Add(this);
			}
			else wait = Wait.NextFrame;
		}

		void End()
		{
			Stop();
			foreach (Coroutine waiter in waiters.ToArray())
				if (!waiter.finished && waiter.wait == Wait.Child && waiter.child == this)
					waiter.Advance();
			waiters.Clear();
		}

		internal void Stop()
		{
			finished = true;
		}
	}
}
