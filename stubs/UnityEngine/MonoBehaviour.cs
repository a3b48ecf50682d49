// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts, with coroutines run by the
// frame loop (Engine).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		// Runs this behaviour's parameterless iterator method of that name as a coroutine.
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Engine.FindMessageMethod(GetType(), methodName, null);
			if (method == null || method.GetParameters().Length != 0 || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, Engine.InvokeMethod(this, method, null) as IEnumerator);
		}

		// Stops this behaviour's coroutines running the iterator method of that name.
		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, c => c.methodName == methodName);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this, c => true);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
