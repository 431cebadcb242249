// Stand-in for part of the Unity engine: Joint, HingeJoint, SpringJoint (settings held only; they do not pull).
namespace UnityEngine
{
    public partial class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 connectedAnchor { get; set; }
    }

    public partial class HingeJoint : Joint
    {
    }

    public partial class SpringJoint : Joint
    {
        public float spring { get; set; } = 10f;
    }
}
