// Stand-in for the Unity engine, which is not rebuilt here: a navigation agent that walks
// straight toward its destination, with only the members the scripts call.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        private Vector3 destination;

        public bool pathPending { get { return false; } }
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        private void Update()
        {
            if (!hasPath) return;
            Vector3 way = destination - transform.position;
            float step = speed * Time.deltaTime;
            if (way.magnitude <= stoppingDistance || way.magnitude <= step)
            {
                if (way.magnitude <= step) transform.position = destination;
                hasPath = false;
                velocity = Vector3.zero;
                return;
            }
            velocity = way / way.magnitude * speed;
            transform.position = transform.position + velocity * Time.deltaTime;
        }
    }
}
