// Stand-in for UnityEngine.Transform: the parent/child hierarchy of GameObjects with local and world
// position, rotation and scale, path lookup with Find, and the point and direction transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		Vector3 ownLocalPosition = Vector3.zero;
		Quaternion ownLocalRotation = Quaternion.identity;
		Vector3 ownLocalScale = Vector3.one;

		// ---- hierarchy ----

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		// Keeps the world position, rotation and scale, as Unity does.
		public void SetParent(Transform newParent)
		{
			if ((object)newParent == (object)parentTransform) return;
			for (Transform t = newParent; t != null; t = t.parentTransform)
				if (t == this)
				{
					Debug.LogError("Cannot make " + name + " a child of its own descendant " + newParent.name);
					return;
				}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;

			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);

			position = worldPosition;
			rotation = worldRotation;
			Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
			ownLocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			Engine.ActiveChanged(gameObject, wasActive);
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		/// <summary>
		/// Internal here, though Unity's Transform.root is public.
		/// </summary>
		internal Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		internal Transform[] ChildrenSnapshot()
		{
			return children.ToArray();
		}

		/// <summary>
		/// Walks a copy of the children made when enumeration starts, so children reparented inside
		/// a foreach are still all visited; Unity's enumerator reads the live child list by index
		/// instead.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return ChildrenSnapshot().GetEnumerator();
		}

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return ownLocalPosition; }
			set { ownLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return ownLocalRotation; }
			set { ownLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return ownLocalScale; }
			set { ownLocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return ownLocalRotation.eulerAngles; }
			set { ownLocalRotation = Quaternion.Euler(value); }
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return parentTransform == null ? ownLocalPosition : parentTransform.TransformPoint(ownLocalPosition); }
			set { ownLocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? ownLocalRotation : parentTransform.rotation * ownLocalRotation; }
			set { ownLocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Internal here, though Unity's lossyScale is a public read-only property.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? ownLocalScale : Vector3.Scale(parentTransform.lossyScale, ownLocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		/// <summary>
		/// Read-only here, while in Unity setting right also turns the rotation.
		/// </summary>
		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		// ---- point and direction transforms ----

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = ownLocalPosition + ownLocalRotation * Vector3.Scale(ownLocalScale, point);
			return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			Vector3 unrotated = Quaternion.Inverse(ownLocalRotation) * (inParent - ownLocalPosition);
			return new Vector3(Divide(unrotated.x, ownLocalScale.x), Divide(unrotated.y, ownLocalScale.y), Divide(unrotated.z, ownLocalScale.z));
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		// ---- movement ----

		public void Rotate(Vector3 eulerAngles)
		{
			ownLocalRotation = ownLocalRotation * Quaternion.Euler(eulerAngles);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude < 1e-12f) return;
			rotation = Quaternion.LookRotation(direction, Vector3.up);
		}
	}
}
