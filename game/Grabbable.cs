/*
 * Marks an object that can be grabbed, and passes grab start and finish on to an optional enemy
 * controller.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class Grabbable: MonoBehaviour {
    [SerializeField]
    [BoxGroup("無くても可")]
    EnemyController _enemyController;
    [SerializeField]
    public GrabType GrabType;
    [SerializeField, Sirenix.OdinInspector.LabelText("掴む位置調整")]
    public Vector3 Buffer = Vector3.zero;

    public bool CanGrab()
    {
        // Grabbing is allowed when there is no controller, when the controller's HP is zero or
        // below, or when it is not already grabbed; only a live enemy that is already grabbed is
        // refused.
        if ((!_enemyController) || _enemyController.HP <= 0 || _enemyController.Grabbed != true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public virtual void GrabbedStart()
    {
        if (_enemyController)
        {
            _enemyController.GrabbedStart();
        }
    }

    public virtual void GrabbedFinish()
    {
        if (_enemyController)
        {
            _enemyController.GrabbedFinish();
        }
    }
}
