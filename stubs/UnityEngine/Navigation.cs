// Stand-in for UnityEngine.NavMeshAgent, NavMeshObstacle and Terrain. There is no navigation mesh:
// an agent heads straight for its destination at its speed each frame, up to its stopping distance;
// the terrain is flat ground at its transform's height.
using System;

namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float acceleration = 8f;
		public float radius = 0.5f;
		public float stoppingDistance;
		// Whether the agent moves its transform (otherwise it only keeps its own simulated position).
		public bool updatePosition = true;

		Vector3 target;
		bool hasDestination;
		Vector3 simulatedPosition;
		bool simulatedSet;

		public Vector3 destination
		{
			get { return hasDestination ? target : Position(); }
			set
			{
				target = value;
				hasDestination = true;
			}
		}

		Vector3 Position()
		{
			if (updatePosition || !simulatedSet) return transform.position;
			return simulatedPosition;
		}

		// Called each frame by the engine.
		void Update()
		{
			Vector3 from = Position();
			if (hasDestination && Vector3.Distance(from, target) > stoppingDistance)
			{
				float step = speed * Time.deltaTime;
				float room = Vector3.Distance(from, target) - stoppingDistance;
				Vector3 to = Vector3.MoveTowards(from, target, Math.Min(step, room));
				from = to;
			}
			if (updatePosition)
			{
				transform.position = from;
				simulatedSet = false;
			}
			else
			{
				simulatedPosition = from;
				simulatedSet = true;
			}
		}
	}

	public class NavMeshObstacle : Behaviour
	{
		public float radius = 0.5f;
	}

	public class Terrain : Behaviour
	{
		// The terrain most recently enabled.
		public static Terrain activeTerrain
		{
			get
			{
				Terrain found = null;
				foreach (Object o in Object.FindObjectsOfType(typeof(Terrain)))
				{
					Terrain t = (Terrain)o;
					if (t.enabled) found = t;
				}
				return found;
			}
		}

		// Height of the ground under the point, in world units.
		public float SampleHeight(Vector3 worldPosition)
		{
			return transform.position.y;
		}
	}
}
