// Stand-in for UnityEngine.Object: the base of every engine object (name, instance id, the "destroyed
// means null" comparison), Instantiate as a deep copy, Destroy at the end of the frame, DontDestroyOnLoad
// and FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags
	{
		None = 0,
		HideAndDontSave = 13
	}

	public class Object
	{
		static int nextInstanceID = 1;

		int instanceID;
		string objectName;
		internal bool destroyed;

		public HideFlags hideFlags { get; set; }

		public Object()
		{
			instanceID = nextInstanceID++;
		}

		// A member-by-member copy with its own instance id (Instantiate of an object that is not a GameObject).
		internal Object CopyOf()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceID = nextInstanceID++;
			return copy;
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceID;
		}

		public override string ToString()
		{
			return (name ?? "") + " (" + GetType().FullName + ")";
		}

		public override int GetHashCode()
		{
			return instanceID;
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null) return false;
			return this == o;
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, true, position, rotation);
		}


		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			// Only scene objects are unloaded by a level load; other objects stay anyway.
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		// The live objects of that type on active scene objects.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.LiveSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
