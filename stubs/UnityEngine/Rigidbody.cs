// Stand-in for part of the Unity engine: Rigidbody and ForceMode (integrated by Physics.Simulate each fixed step).
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public partial class Rigidbody : Component
    {
        private Vector3 m_Velocity;
        private Vector3 m_AngularVelocity;
        private Vector3 m_Acceleration;
        private Vector3 m_VelocityChange;
        private Vector3 m_AngularAcceleration;
        private Vector3 m_AngularVelocityChange;
        private bool m_Sleeping;

        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 centerOfMass { get; set; }

        public Vector3 velocity { get => m_Velocity; set { m_Velocity = value; m_Sleeping = false; } }
        public Vector3 angularVelocity => m_AngularVelocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            Accumulate(force, mode, ref m_Acceleration, ref m_VelocityChange);
        }

        public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);

        // The inertia is taken as the mass about every axis.
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic) return;
            Accumulate(torque, mode, ref m_AngularAcceleration, ref m_AngularVelocityChange);
        }

        private void Accumulate(Vector3 value, ForceMode mode, ref Vector3 acceleration, ref Vector3 velocityChange)
        {
            m_Sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: acceleration += value / mass; break;
                case ForceMode.Acceleration: acceleration += value; break;
                case ForceMode.Impulse: velocityChange += value / mass; break;
                default: velocityChange += value; break;
            }
        }

        public void Sleep()
        {
            m_Sleeping = true;
            m_Velocity = m_AngularVelocity = Vector3.zero;
            m_Acceleration = m_VelocityChange = m_AngularAcceleration = m_AngularVelocityChange = Vector3.zero;
        }

        public bool IsSleeping() => m_Sleeping;

        // One fixed step: gravity and the accumulated forces into the velocity, then the velocity into the transform.
        internal void Integrate(float dt)
        {
            if (isKinematic || m_Sleeping)
            {
                m_Acceleration = m_VelocityChange = m_AngularAcceleration = m_AngularVelocityChange = Vector3.zero;
                return;
            }
            Vector3 acceleration = m_Acceleration + (useGravity ? Physics.gravity : Vector3.zero);
            m_Velocity = (m_Velocity + m_VelocityChange + acceleration * dt) * Math.Max(0f, 1f - drag * dt);
            m_AngularVelocity = (m_AngularVelocity + m_AngularVelocityChange + m_AngularAcceleration * dt) * Math.Max(0f, 1f - angularDrag * dt);
            m_Acceleration = m_VelocityChange = m_AngularAcceleration = m_AngularVelocityChange = Vector3.zero;

            transform.position += m_Velocity * dt;
            float angle = m_AngularVelocity.magnitude * dt * Mathf.Rad2Deg;
            // The turn is about the transform's origin and ignores centerOfMass, whereas Unity
            // turns a body about its centre of mass.
            if (angle > 0f) transform.rotation = Quaternion.AngleAxis(angle, m_AngularVelocity) * transform.rotation;
        }
    }
}
