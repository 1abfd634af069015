// Stand-in for Unity's Joint, HingeJoint and ConstantForce: joint settings (towing done by PhysicsWorld); forces are held only.
namespace UnityEngine
{
    public class Joint : Component
    {
        [SerializeField] private Rigidbody m_ConnectedBody;
        [SerializeField] private Vector3 m_Anchor;
        [SerializeField] private Vector3 m_ConnectedAnchor;
        [System.NonSerialized] internal Rigidbody hitchedBody;
        [System.NonSerialized] internal Vector3 hitchLocal;

        public Rigidbody connectedBody { get { return m_ConnectedBody; } set { m_ConnectedBody = value; } }
        public Vector3 anchor { get { return m_Anchor; } set { m_Anchor = value; } }
        public Vector3 connectedAnchor { get { return m_ConnectedAnchor; } set { m_ConnectedAnchor = value; } }
    }

    /// <summary>
    /// Unlike Unity's HingeJoint, it has no axis, motor, limits or spring.
    /// </summary>
    public class HingeJoint : Joint
    {
    }

    public class ConstantForce : Behaviour
    {
        [SerializeField] private Vector3 m_Force;

        public Vector3 force { get { return m_Force; } set { m_Force = value; } }
    }
}
