/*
 * Runs in edit mode too. When no EnemyController is assigned, it finds the one in its parents on
 * first access, and at start it moves its object onto layer 1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EnemyCivil : UpdateFromEx
{
    [SerializeField] EnemyController _EnemyController;
    [HideInInspector]
    public EnemyController EnemyControllerScript
    {
        get
        {
            if (!_EnemyController)
            {
                _EnemyController = GetComponentInParent<EnemyController>();
            }
            return _EnemyController;
        }
    }

    void Start()
    {
        gameObject.layer = 1;
    }
}
