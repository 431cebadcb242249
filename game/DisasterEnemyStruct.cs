/// <summary>
/// Key of the saved enemy-count overrides; as a struct it is equal, and hashes alike, when both
/// fields match.
/// </summary>
public struct DisasterEnemyStruct
{
    public DisasterLevel disasterLevel;
    public EnemyType enemyType;
}
