/*
 * Follows m_target like a damped spring: each update adds the offset times m_speed to the
 * velocity, scales it by m_attenuation, then moves by it times deltaTime.
 */
using UnityEngine;

public class SmoothTracker : UpdateFromEx
{
    public float m_speed = 5.0f;
    public float m_attenuation = 0.5f;
    public Transform m_target = null;

    Vector3 m_velocity = Vector3.zero;

    public override void UpdateMe()
    {
        m_velocity += (m_target.position - transform.position) * m_speed;
        m_velocity *= m_attenuation;

        transform.position += m_velocity *= Time.deltaTime;
    }
}
