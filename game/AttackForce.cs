/*
 * Pushes any rigidbody that enters this object's trigger away from it. The direction is the flat
 * horizontal line from this object to the other one, raised by _forceHeight, applied as an impulse
 * scaled by _forcePower, plus a torque of _torquePower about the world X axis.
 */
using UnityEngine;

public class AttackForce : UpdateFromEx
{
    public float _forceHeight;
    public float _forcePower;
    public float _torquePower;

    private void OnTriggerEnter(Collider _collider)
    {
        Rigidbody _rb = _collider.GetComponent<Rigidbody>();
        if(_rb != null)
        {
            Vector3 _angle = GetAngleVec(this.gameObject, _collider.gameObject);
            // Example: a flat direction of (1, 0, 0) with a height of 0.5 becomes (1, 0.5, 0)
            // before it is scaled, so the push goes both outward and upward.
            _angle += new Vector3(0.0f, _forceHeight, 0.0f);
            _rb.AddForce(_angle * this._forcePower, ForceMode.Impulse);
            _rb.AddTorque(Vector3.right * this._torquePower);
        }
    }

    private Vector3 GetAngleVec(GameObject _from, GameObject _to)
    {
        // Y is zeroed on both points so the direction stays horizontal; if both objects share X
        // and Z, Normalize gets a zero vector and returns zero, leaving only the height lift.
        Vector3 _from_norm = new Vector3(_from.transform.position.x, 0, _from.transform.position.z);
        Vector3 _to_norm = new Vector3(_to.transform.position.x, 0, _to.transform.position.z);

        return Vector3.Normalize(_to_norm - _from_norm);
    }
}
