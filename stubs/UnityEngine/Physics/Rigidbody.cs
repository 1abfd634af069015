// Stand-in for Unity's Rigidbody: velocity and angular velocity move it each frame unless kinematic or sleeping.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [System.NonSerialized] private Vector3 m_Velocity;
        [System.NonSerialized] private Vector3 m_AngularVelocity;
        /// <summary>
        /// Set only by Sleep and cleared by velocity writes; unlike Unity, bodies never fall asleep
        /// on their own.
        /// </summary>
        [System.NonSerialized] private bool m_Sleeping;

        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; m_Sleeping = false; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; m_Sleeping = false; } }

        public void Sleep()
        {
            m_Velocity = Vector3.zero;
            m_AngularVelocity = Vector3.zero;
            m_Sleeping = true;
        }

        public bool IsSleeping()
        {
            return m_Sleeping;
        }
    }
}
