// Stands in for Unity's navigation: an agent walks straight to its destination at its speed, with no path finding.
using System.Linq;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public bool isStopped;
		public Vector3 destination;
		public Vector3 velocity { get; private set; }

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		internal static void StepAll()
		{
			foreach (NavMeshAgent a in Object.FindObjectsOfType<NavMeshAgent>().Where(a => a.enabled))
			{
				Vector3 to = a.destination - a.transform.position;
				to.y = 0;
				float step = a.speed * Time.deltaTime;
				if (a.isStopped || to.magnitude < 1e-4f || step <= 0)
				{
					a.velocity = Vector3.zero;
					continue;
				}
				Vector3 move = to.magnitude <= step ? to : to.normalized * step;
				a.transform.position += move;
				a.velocity = Time.deltaTime > 0 ? move / Time.deltaTime : Vector3.zero;
			}
		}
	}
}
