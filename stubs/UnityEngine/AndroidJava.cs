// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJavaException. There is no
// Java here: calls on an object or class go to the handler registered for its Java class name with
// Engine.RegisterJava (the platform stand-ins in stubs/Platform); a class with no handler is missing,
// and creating it throws as the engine does when the Java class is not found.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject
	{
		internal static readonly Dictionary<string, Func<string, object[], object>> handlers = new Dictionary<string, Func<string, object[], object>>();

		readonly Func<string, object[], object> handler;

		public AndroidJavaObject(string className, params object[] args)
		{
			lock (handlers)
			{
				if (!handlers.TryGetValue(className, out handler))
					throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
		}

		public void Call(string methodName, params object[] args)
		{
			handler(methodName, args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			handler(methodName, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
