// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject, forwarding the
// GameObject's lookups and messages; Behaviour adds the enabled flag with OnEnable/OnDisable.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;

		internal void AttachTo(GameObject go)
		{
			owner = go;
		}

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner == null ? null : owner.transform; } }

		public override string name
		{
			get { return owner == null ? base.name : owner.name; }
			set { if (owner == null) base.name = value; else owner.name = value; }
		}

		// The old shortcuts to the object's first component of a kind (null when it has none).
		public Collider collider { get { return owner.GetComponent<Collider>(); } }
		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public Camera camera { get { return owner.GetComponent<Camera>(); } }
		public Animation animation { get { return owner.GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return owner.GetComponent<Rigidbody>(); } }

		/// <summary>
		/// T must be a Component in this stub; Unity's GetComponent&lt;T&gt; takes any type, so
		/// interface lookups work there but not here.
		/// </summary>
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInParent<T>() where T : Component { return owner.GetComponentInParent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool started;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				Engine.EnabledChanged(this);
			}
		}
	}
}
