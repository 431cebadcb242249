using UnityEngine;

/// <summary>
/// Pooled projectile: flies from its start to its end point, and the first solid collider it
/// reaches on the way takes the shooter's damage, is pushed, and gets the impact effect.
/// </summary>
public class Projectile : MonoBehaviour
{
    [SerializeField] private float speed = 200f;
    [SerializeField] private float force = 1f;
    [SerializeField] private ImpactData impact = new ImpactData();

    private string prefab;
    private Vector3 startPosition;
    private Vector3 endPosition;

    private bool isDeers;
    private DAttackType dAttackType;
    private EnemyAttack enemyAttack;

    public void Initialize(string aPrefab, DAttackType aDAttackType, Vector3 start, Vector3 end)
    {
        isDeers = true;
        dAttackType = aDAttackType;
        Initialize(aPrefab, start, end);
    }

    public void Initialize(string aPrefab, EnemyAttack aEnemyAttack, Vector3 start, Vector3 end)
    {
        isDeers = false;
        enemyAttack = aEnemyAttack;
        Initialize(aPrefab, start, end);
    }

    private void Initialize(string aPrefab, Vector3 start, Vector3 end)
    {
        prefab = aPrefab;
        startPosition = start;
        endPosition = end;
        transform.position = start;
        InitializeSpecific();
    }

    /// <summary>
    /// Set-up of a kind of projectile, run on every launch after its path is set.
    /// </summary>
    protected virtual void InitializeSpecific()
    {

    }

    void Update()
    {
        Vector3 toEnd = endPosition - transform.position;
        float remaining = toEnd.magnitude;
        Vector3 direction = toEnd.normalized;
        float step = speed * Time.deltaTime;
        bool arrives = step >= remaining;

        // On the last step the ray reaches a little past the end, so the surface the shot was
        // aimed at is hit.
        HitData hitData = Cast(transform.position, direction, arrives ? remaining + 0.1f : step);
        if (hitData.result)
        {
            Hit(hitData);
            return;
        }

        if (arrives)
        {
            PoolManager.ReturnObjectToPool(prefab, gameObject);
            return;
        }
        transform.position += direction * step;
    }

    /// <summary>
    /// Trigger volumes are passed through: the cast starts again just inside each one.
    /// </summary>
    private HitData Cast(Vector3 origin, Vector3 direction, float length)
    {
        HitData hitData = new HitData();
        RaycastHit hit;
        Vector3 from = origin;
        while (Physics.Raycast(from, direction, out hit, length))
        {
            if (!hit.collider.isTrigger)
            {
                hitData.result = true;
                hitData.position = hit.point;
                hitData.direction = hit.normal;
                hitData.distance = Vector3.Distance(origin, hit.point);
                hitData.collider = hit.collider;
                hitData.gameObject = hit.collider.gameObject;
                break;
            }
            length -= hit.distance + 0.01f;
            from = hit.point + direction * 0.01f;
        }
        return hitData;
    }

    private void Hit(HitData hitData)
    {
        if (isDeers)
        {
            DamageManager.DamageFromDeer(hitData.collider, dAttackType, hitData.position);
        }
        else
        {
            DamageManager.DamageFromEnemy(hitData.collider, enemyAttack, startPosition);
        }
        DamageManager.BlowOff(hitData, force);
        ImpactManager.SpawnImpact(impact, hitData);
        PoolManager.ReturnObjectToPool(prefab, gameObject);
    }
}
