// Plain stand-in for the Unity engine: navigation. An agent walks straight toward its destination
// at its speed; the navmesh is everywhere.
namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public static class NavMesh
	{
		/// <summary>Answers the point given.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// Unity searches the navmesh within maxDistance and areaMask and can return false;
			// this stub always succeeds at the given point.
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		bool hasPath, stopped, placed;
		Vector3 target, simulated;

		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public int areaMask { get; set; } = -1;
		public Vector3 velocity { get; set; }
		public Vector3 desiredVelocity { get; private set; }
		/// <summary>
		/// Always false here; in Unity it is true while a path is still being computed.
		/// </summary>
		public bool pathPending { get { return false; } }

		Vector3 Here { get { return placed && !updatePosition ? simulated : transform.position; } }

		public Vector3 destination
		{
			get { return hasPath ? target : Here; }
			set { target = value; hasPath = true; }
		}

		public Vector3 pathEndPosition { get { return destination; } }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(Here, target) : 0; } }

		public void Stop() { stopped = true; velocity = Vector3.zero; desiredVelocity = Vector3.zero; }
		public void Resume() { stopped = false; }
		public void ResetPath() { hasPath = false; }

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			simulated = newPosition;
			placed = true;
			hasPath = false;
			return true;
		}

		internal static void Tick(float dt)
		{
			foreach (NavMeshAgent a in Host.Live<NavMeshAgent>())
				if (a.enabled && !a.destroyed) a.Walk(dt);
		}

		void Walk(float dt)
		{
			Vector3 here = Here;
			simulated = here;
			placed = true;
			Vector3 to = target - here;
			if (!hasPath || stopped || to.magnitude <= stoppingDistance || dt <= 0)
			{
				desiredVelocity = Vector3.zero;
				velocity = Vector3.zero;
				return;
			}
			float step = System.Math.Min(speed * dt, to.magnitude);
			desiredVelocity = to.normalized * speed;
			velocity = to.normalized * (step / dt);
			simulated = here + to.normalized * step;
			if (updatePosition) transform.position = simulated;
			Vector3 flat = new Vector3(to.x, 0, to.z);
			if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}
