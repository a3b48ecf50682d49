// Stand-in for UnityEngine.GameObject: a named holder of components with active flags, layer and tag,
// AddComponent/GetComponent(s), SendMessage/BroadcastMessage through reflection and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keptOnLoad;
		internal bool isAsset;
		internal bool inScene;
		Transform ownTransform;

		/// <summary>
		/// Any int is stored here as the layer, while Unity accepts only layers 0 to 31 and logs an
		/// error for any other value.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.AttachTo(this);
			components.Add(ownTransform);
			inScene = true;
			Engine.allGameObjects.Add(this);
		}

		// Used by Instantiate: a bare object whose components are added by the copier.
		internal GameObject(string name, bool bare)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.AttachTo(this);
			components.Add(ownTransform);
		}

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return ownTransform; } }

		// The old shortcuts to the first component of a kind (null when there is none).
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// ---- active state ----

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelfFlag) return false;
				Transform p = ownTransform.parentTransform;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfFlag = value;
			Engine.ActiveChanged(this, wasActive);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = Engine.CreateComponent(componentType, this);
			Engine.ComponentAdded(c);
			return c;
		}

		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: no component class named " + className);
				return null;
			}
			return AddComponent(t);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public T GetComponentInParent<T>() where T : Component
		{
			return (T)GetComponentInParent(typeof(T));
		}

		Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, false, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<Component> found = new List<Component>();
			CollectInChildren(typeof(T), false, found);
			T[] result = new T[found.Count];
			for (int i = 0; i < found.Count; i++) result[i] = (T)found[i];
			return result;
		}

		internal void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform child in transform)
				child.gameObject.CollectInChildren(type, includeInactive, found);
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Engine.Deliver(this, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- find ----

		// The first active scene object with that name, or with that path of names (Parent/Child).
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.LiveSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i]) { t = t.parent; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
			}
			return null;
		}
	}
}
