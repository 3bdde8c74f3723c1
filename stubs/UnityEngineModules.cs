// Part of the plain stand-in for the Unity engine: the UI slider and the navigation agent.
namespace UnityEngine.UI {
    public class Slider : Behaviour {
        public float value;
    }
}

namespace UnityEngine.AI {
    public class NavMeshAgent : Behaviour {
        public float speed = 3.5f;
    }
}
