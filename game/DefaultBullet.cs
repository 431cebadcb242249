/// <summary>
/// A projectile type that adds no setup of its own; its InitializeSpecific override has an empty
/// body.
/// </summary>
public class DefaultBullet : Projectile {

    protected override void InitializeSpecific() {

    }
}
