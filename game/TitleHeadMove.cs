/*
 * Each frame pulls this object toward the mouse pointer projected z units in front of the camera,
 * with x added in screen pixels.
 */
using UnityEngine;
using DG.Tweening;
using LorleRel;

public class TitleHeadMove : MonoBehaviour {
    [SerializeField] private float z = 2;
    [SerializeField] private float x;
    public float m_speed = 5;
    private Vector3 position;
    private Vector3 screenToWorldPointPosition;
    Vector3 m_velocity;

    private Rigidbody rigidbody;
    private void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }
   

    void Update()
    {
        position = Input.mousePosition;
        position.z = z;
        position.x += x;
        screenToWorldPointPosition = Camera.main.ScreenToWorldPoint(position);
        m_velocity += (screenToWorldPointPosition - this.transform.position) * m_speed;
        // Velocity is replaced by itself times deltaTime before moving, so at 60 fps about 1.7%
        // carries into the next frame, damping it heavily.
        this.transform.position += m_velocity= m_velocity * Time.deltaTime;
       
    }
}
